/*
 * Queries Windows Management Instrumentation for memory modules, video controllers, disk drives,
 * the baseboard, processors and monitors, and turns each result set into a short readable string.
 * Each query method opens its own searcher, collection and enumerator with using declarations, so
 * no state is shared between calls. The one exception is the manufacturer-name lookup, which reads
 * an optional INI file under the startup folder before falling back to a built-in table.
 * GetMainHardware collects monitors first, then calls the baseboard, CPU, video, memory and disk
 * methods in that order, and joins the results as text lines or as XML nodes.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WelveVio
{
    /// <summary>
    /// 硬件相关
    /// </summary>
    public class HardWare
    {
        /// <summary>
        /// WMI名字空间
        /// https://learn.microsoft.com/zh-cn/windows/win32/wmisdk/creating-a-wmi-script
        /// </summary>
        public string GetWMI(string sql)
        {
            //such as sql="select * from Win32_Product"
            using System.Management.ManagementObjectSearcher query1 = new System.Management.ManagementObjectSearcher(sql);
            using System.Management.ManagementObjectCollection queryCollection1 = query1.Get();
            using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection1.GetEnumerator();
            // Each property is written on its own line as "Name=>value". A string-array property
            // becomes one line per element, tagged with the element's index. Null properties are
            // left out entirely.
            string str = "";
            while (it.MoveNext())
            {
                foreach (PropertyData item in (it.Current as ManagementObject).Properties)
                {
                    if (item.Value != null)
                    {
                        if (item.Value is string[])
                        {
                            string[] ss = (string[])item.Value;
                            for (int b = 0; b < ss.Length; b++)
                            {
                                str += "\r\n" + item.Name + "=>数组" + b + "=>" + ss[b];
                            }
                        }
                        else
                        {
                            str += "\r\n" + item.Name + "=>" + item.Value.ToString();
                        }
                    }
                }
                // An extra line break after each object leaves a blank line between objects. The
                // final Trim removes the leading break from the first property and the trailing
                // break after the last object.
                str += "\r\n";
            }
            return str.Trim();
        }

        /// <summary>
        /// 按名字获取WMI
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetWMIByName(string name)
        {
            // The class name is pasted straight into the query text, so the argument must be a
            // valid WMI class name.
            return GetWMI("select * from " + name);
        }

        /// <summary>
        /// 内存说明
        /// </summary>
        public static string GetMemoryInfo()
        {
            // Each module is reduced to a label of capacity, manufacturer, memory type and speed.
            // Identical labels are counted, then joined with "/" and given a "*count" suffix when
            // the count is 2 or more.
            string ret2 = "";
            using ManagementObjectSearcher query2 = new System.Management.ManagementObjectSearcher("select * from Win32_PhysicalMemory");
            using ManagementObjectCollection queryCollection2 = query2.Get();
            using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection2.GetEnumerator();
            // allGB is the sum of whole gibibytes across all modules. num counts modules, not
            // distinct labels.
            long allGB = 0;
            int num = 0;
            Dictionary<string, int> di = new Dictionary<string, int>();
            while (it.MoveNext())
            {
                num++;
                ManagementObject mo = it.Current as ManagementObject;
                PropertyDataCollection props = mo.Properties;

                // Integer division truncates the capacity. For example, 8589934592 bytes gives 8,
                // while a module under 1 GiB contributes 0.
                long GB = props["Capacity"].Value.ToInt64() / 1024 / 1024 / 1024; //内存容量
                allGB += GB;
                string manufacturer = ObjToStr(props["Manufacturer"].Value);
                int clockspeed = props["Speed"].Value.ToInt();
                string ddr = ObjToStr(props["PartNumber"].Value);
                // The memory type comes from the part-number text, tried in this order: explicit
                // DDR3/DDR4 text, then the one manufacturer whose part numbers carry a clock
                // between "GD" and "C" and a type prefix, then the shorter D4/D3 markers.
                if (ddr.IndexOfEx("DDR3") >= 0) { ddr = "DDR3"; }
                else if (ddr.IndexOfEx("DDR4") >= 0) { ddr = "DDR4"; }
                else if (manufacturer == "Corsair")
                {
                    // When the text between those markers parses as an integer, it replaces the
                    // Speed property reported by WMI.
                    string clock = ddr.GetStr("GD", "C");
                    if (clock.IsInt()) { clockspeed = clock.ToInt(); }

                    if (ddr.StartsWith("CM5")) { ddr = "DDR5"; }
                    else if (ddr.StartsWith("CM4")) { ddr = "DDR4"; }
                    else if (ddr.StartsWith("CM3")) { ddr = "DDR3"; }
                }
                else if (ddr.IndexOfEx("D4") >= 0) { ddr = "DDR4"; }
                else if (ddr.IndexOfEx("D3") >= 0) { ddr = "DDR3"; }
                // The recognized labels above are four characters long. A part number that was not
                // recognized stays in ddr as-is, and it reaches the clock-speed table below only
                // when its own length fails the same IsInRange check.
                if (!ddr.Length.IsInRange(3, 4))
                {
                    switch (clockspeed)
                    {
                        case 266:
                        case 333:
                        case 400: ddr = "DDR"; break;

                        case 533:
                        case 667:
                        case 800: ddr = "DDR2"; break;

                        case 1066:
                        case 1333:
                        case 1600: ddr = "DDR3"; break;

                        case 2400:
                        case 2133:
                        case 2666:
                        case 2667:
                        case 3200: ddr = "DDR4"; break;

                        default:
                            // Speeds not listed fall back to a threshold: 4000 MHz or more is
                            // treated as DDR5, and anything lower is marked unknown.
                            if (clockspeed >= 4000) { ddr = "DDR5"; } else { ddr = "未知"; }
                            break;
                    }
                }

                // Two manufacturer strings are mapped to fixed localized names here. All others go
                // through GetManufacturer, which checks the INI file and then the built-in table.
                if (manufacturer == "Kingston")
                {
                    manufacturer = "金士顿";
                }
                else if (manufacturer == "A-DATA Technology")
                {
                    manufacturer = "威刚";
                }
                else
                {
                    manufacturer = GetManufacturer(manufacturer);
                }
                string name = GB.ToString() + "GB " + manufacturer + " " + ddr + " " + clockspeed.ToString() + "MHz";
                // The label is the counting key, so modules match only when capacity,
                // manufacturer, type and speed are all the same.
                if (di.ContainsKey(name))
                {
                    di[name]++;
                }
                else
                {
                    di[name] = 1;
                }
            }
            foreach (KeyValuePair<string, int> pair in di)
            {
                if (ret2.Length > 0) { ret2 += "/"; }
                if (pair.Value >= 2)
                {
                    ret2 += pair.Key + "*" + pair.Value;
                }
                else
                {
                    ret2 += pair.Key;
                }
            }
            // The total prefix is added whenever there are two or more modules, even if they share
            // one label. For example, two identical 8 GB modules give "16GB(8GB ... 3200MHz*2)".
            if (num >= 2) { ret2 = allGB.ToString() + "GB(" + ret2 + ")"; }
            return ret2;
        }

        /// <summary>
        /// 显卡搜索
        /// </summary>
        public static string GetVideoInfo()
        {
            // Video controllers are joined with "/" as "Caption(memory)". The result is an empty
            // string when no controller passes the filter.
            string ret2 = "";
            using ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_VideoController");
            using ManagementObjectCollection queryCollection = query.Get();
            using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection.GetEnumerator();
            while (it.MoveNext())
            {
                PropertyDataCollection props = (it.Current as ManagementObject).Properties;

                // Only controllers whose Availability value reads "3" are reported; every other
                // controller is skipped.
                if (ObjToStr(props["Availability"].Value) != "3") continue;

                //获得图形卡描述信息
                string mName = ObjToStr(props["Caption"].Value);
                //获取显存  
                string memory;
                // AdapterRAM is converted from bytes to whole MiB. At 1024 MiB or more it is shown
                // as GiB with two decimals, so 4294967296 bytes gives 4096 MiB and then "4.00GB".
                long ram = ObjToStr(props["AdapterRAM"].Value).ToInt64() / 1024 / 1024;
                if (ram >= 1024) { memory = (ram / 1024m).ToNString("0.00") + "GB"; } else { memory = ram.ToString() + "MB"; }

                if (ret2.Length > 0) { ret2 += "/"; }
                ret2 += mName + "(" + memory + ")";
            }
            return ret2;
        }

        /// <summary>
        /// 读取硬盘信息,最大硬盘在前面,一行一个硬盘
        /// </summary>
        /// <returns></returns>
        public static string GetDiskInfo()
        {
            // The order of GetDiskListInfo is kept, joined with "/".
            List<string> list = GetDiskListInfo();
            string ret2 = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (ret2.Length > 0) { ret2 += "/"; }
                ret2 += list[i];
            }
            return ret2;
        }

        /// <summary>
        /// 磁盘列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetDiskListInfo()
        {
            // Builds one entry per fixed disk: vendor-style size, actual size in brackets, then a
            // localized vendor name and the model. SCSI disks are placed at the front.
            List<string> ret = new();
            using ManagementObjectSearcher query = new System.Management.ManagementObjectSearcher("select * from Win32_DiskDrive");
            using ManagementObjectCollection queryCollection = query.Get();
            List<ManagementObject> list = queryCollection.OfType<ManagementObject>().ToList();
            for (int i = 0; i < list.Count; i++)
            {
                PropertyDataCollection pds = list[i].Properties;

                // Binary gibibytes of the reported Size, truncated by integer division.
                long allGB = ObjToStr(pds["Size"].Value).ToInt64() / 1024 / 1024 / 1024; //实际磁盘容量,有些技巧可设置磁盘比实际磁盘小

                // The same size in decimal gigabytes, which is how drive labels are usually given.
                // For 1000204886016 bytes, m1000 is 1000, so size becomes "1TB", and allGB is 931,
                // which adds "[实际931GB]".
                long m1000 = ObjToStr(pds["Size"].Value).ToInt64() / 1000 / 1000 / 1000; //磁盘厂商使用1000换算
                string size;
                // The TB figure also uses integer division, so 1500 GB shows as "1TB". The
                // bracketed actual size keeps two decimals instead.
                if (m1000 >= 1000) { size = (m1000 / 1000).ToString() + "TB"; } else { size = m1000.ToString() + "GB"; }
                if (allGB >= 1024) { size += "[实际" + ((double)allGB / 1024).ToNString("0.00") + "TB]"; } else { size += "[实际" + allGB.ToString() + "GB]"; }

                string model = ObjToStr(pds["Caption"].Value);
                string mediaType = ObjToStr(pds["MediaType"].Value);
                // External and removable media are skipped only after their sizes are computed, so
                // they never appear in the list.
                if (mediaType == "External hard disk media" || mediaType == "Removable Media") continue;

                string item = model;
                if (model.StartsWith("TOSHIBA", StringComparison.OrdinalIgnoreCase))
                { item = size + " 东芝 " + model; }
                else if (model.StartsWith("ST", StringComparison.OrdinalIgnoreCase))
                { item = size + " 希捷 " + model; }
                else if (model.StartsWith("WD", StringComparison.OrdinalIgnoreCase))
                { item = size + " 西数 " + model; }
                else if (model.StartsWith("Fanxiang", StringComparison.OrdinalIgnoreCase))
                { item = size + " 梵想 " + model; }
                else
                {
                    // For models without a known prefix, the text before the first space is
                    // treated as the manufacturer and mapped through GetManufacturer. With no
                    // space, or a space at index 0, the whole model is kept after the size.
                    int index = model.IndexOfEx(" ");
                    if (index <= 0)
                    { item = size + " " + model; }
                    else
                    { item = size + " " + GetManufacturer(model.Substring(0, index)) + " " + model.Substring(index + 1); }
                }

                // Each SCSI disk is inserted at index 0, so several SCSI disks end up in reverse
                // enumeration order ahead of all the other disks, which are appended in order.
                if (ObjToStr(pds["InterfaceType"].Value) == "SCSI")
                {
                    ret.Insert(0, item);
                }
                else
                {
                    ret.Add(item);
                }
            }
            return ret;
        }


        /// <summary>
        /// 硬盘信息,一行一个
        /// </summary>
        /// <returns></returns>
        public static string GetDiskMultiInfo()
        {
            // The first disk is labelled as the main disk; later disks are numbered from 2, one
            // per line.
            List<string> list = GetDiskListInfo();
            string ret2 = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (ret2.Length > 0) { ret2 += "\r\n"; }
                ret2 += i == 0 ? "主硬盘:" : "硬盘" + (i + 1).ToString() + ":";
                ret2 += list[i];
            }
            return ret2;
        }

        /// <summary>
        /// 主板信息
        /// </summary>
        /// <param name="showChsName">是否使用中文名字</param>
        /// <returns></returns>
        public static string GetBaseBoardInfo(bool showChsName = true)
        {
            // Each baseboard is shown as "[manufacturer]product" and joined with "/". With
            // showChsName set, the manufacturer goes through GetManufacturer; otherwise the raw
            // WMI value is used.
            string ret2 = "";
            using ManagementObjectSearcher query = new ManagementObjectSearcher("select * from WIN32_BaseBoard");
            using ManagementObjectCollection queryCollection = query.Get();
            using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection.GetEnumerator();
            while (it.MoveNext())
            {
                PropertyDataCollection pds = (it.Current as ManagementObject).Properties;
                string corporation = ObjToStr(pds["Manufacturer"].Value);    //公司
                string deviceName = ObjToStr(pds["Product"].Value);   //模式              
                if (ret2.Length > 0) { ret2 += "/"; }
                ret2 += "[" + (showChsName ? GetManufacturer(corporation) : corporation) + "]" + deviceName;
            }
            return ret2;
        }

        /// <summary>
        /// Turns a byte array into text, dropping NUL padding and surrounding whitespace. A null
        /// array or a decoding exception gives an empty string.
        /// </summary>
        private static string BytesToString(byte[] bytes)
        {
            if (bytes == null) { return ""; }
            try
            {
                // Decoded as UTF-8. The bytes come from narrowed UInt16 arrays in GetWMI, so for
                // ASCII text each byte is one character.
                string str = Encoding.UTF8.GetString(bytes);
                return str.Replace("\0", "").Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns one dictionary per WMI object. An empty scope uses the searcher's default
        /// namespace. Any exception, including one partway through enumeration, is swallowed, and
        /// the objects collected so far are returned.
        /// </summary>
        public static List<Dictionary<string, string>> GetWMI(string scope, string sql)
        {
            List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();
            try
            {
                using System.Management.ManagementObjectSearcher query1 = scope.Length == 0 ? new System.Management.ManagementObjectSearcher(sql) : new System.Management.ManagementObjectSearcher(scope, sql);
                using System.Management.ManagementObjectCollection queryCollection1 = query1.Get();
                using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection1.GetEnumerator();
                while (it.MoveNext())
                {
                    Dictionary<string, string> map = new Dictionary<string, string>();
                    foreach (PropertyData item in (it.Current as ManagementObject).Properties)
                    {
                        if (item.Value != null)
                        {
                            if (item.Value is string[])
                            {
                                string[] ss = (string[])item.Value;
                                for (int b = 0; b < ss.Length; b++)
                                {
                                    // Each string-array element gets its own key with an index
                                    // suffix, for example "Name_0" and "Name_1".
                                    map[item.Name + "_" + b] = ss[b];
                                }
                            }
                            else if (item.Value is UInt16[])
                            {
                                // UInt16 arrays are cast element by element to bytes, which keeps
                                // only the low byte, and then decoded as text. This is how the
                                // numeric name fields of WmiMonitorID become readable strings.
                                UInt16[] ss = (UInt16[])item.Value;
                                byte[] bss = new byte[ss.Length];
                                for (int b = 0; b < ss.Length; b++)
                                {
                                    bss[b] = (byte)ss[b];
                                }
                                map[item.Name] = BytesToString(bss);
                            }
                            else
                            {
                                map[item.Name] = item.Value.ToString();
                            }
                        }
                    }
                    ret.Add(map);
                }
            }
            catch { }
            return ret;
        }
        /// <summary>
        /// 厂商中文名字
        /// </summary>
        /// <param name="Manufacturer"></param>
        /// <returns></returns>
        private static string GetManufacturer(string Manufacturer)
        {
            // An entry in the INI file, read with the manufacturer as the section and "name" as
            // the key, overrides the built-in table. If the file is missing or has no entry, the
            // switch is used.
            string fileName = Application.StartupPath + "\\UserDb\\Manufacturer.ini";
            string name = "";
            if (File.Exists(fileName))
            {
                Ini ini = new(fileName);
                name = ini.ReadIni(Manufacturer, "name", "");
            }

            if (name.Length == 0)
            {
                // Matching is exact and case-sensitive, so a variant spelling or suffix falls
                // through unchanged.
                switch (Manufacturer)
                {
                    case "SOYO":
                        return "梅捷";

                    case "BIOSTAR":
                    case "BIOSTAR Group":
                        return "映泰";

                    case "Gigabyte Technology Co., Ltd.":
                        return "技嘉";

                    case "ASUSTeK COMPUTER INC.":
                        return "华硕";

                    case "Micro-Star International Co., Ltd.":
                        return "微星";

                    case "ONDA":
                        return "昂达";

                    case "Shenzhen Jinge Information Co Ltd":
                        return "亿储";

                    case "SUPoX COMPUTER CO.,LTD":
                        return "磐正";

                    case "Colorful Technology And Development Co.,LTD":
                        return "七彩虹";

                    case "Galaxy Microsystems Ltd":
                        return "影驰科技";

                    case "Samsung":
                        return "三星";

                    case "ADATA":
                        return "威刚";

                    case "SanDisk":
                        return "闪迪";

                    case "Macmemory":
                        return "王储";

                    case "KINGSTON":
                        return "金士顿";

                    case "G Skill":
                        return "芝奇";

                    case "GALAX":
                        return "影驰";

                    case "Corsair":
                        return "海盗船";

                    case "INTEL":
                        return "英特尔";

                    case "Micron":
                        return "镁光";

                    case "Hitachi":
                        return "日立";
                }
            }
            // Unknown manufacturers are returned exactly as given.
            if (name.Length == 0) { name = Manufacturer; }
            return name;
        }
        /// <summary>  
        /// 获取cpuID  
        /// </summary>  
        /// <returns></returns>  
        public static string GetCpuId()
        {
            //获取CPU序列号代码  
            string cpuInfo = "";//cpu序列号  
            // Only the first processor's ProcessorId is read. No processors gives an empty string.
            // A query failure, or a null ProcessorId (whose ToString throws), is caught and also
            // gives an empty string.
            try
            {
                using ManagementObjectSearcher cimobject = new System.Management.ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");
                using ManagementObjectCollection moc = cimobject.Get();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    cpuInfo = mo["ProcessorId"].ToString();
                    break;
                }
            }
            catch
            {
                return "";
            }
            return cpuInfo;
        }

        /// <summary>  
        /// 获取cpu型号  
        /// </summary>  
        /// <returns></returns>  
        public static string GetCPU()
        {
            // Asks only for the Name property of each processor.
            using var query1 = new ManagementObjectSearcher();    //用于查询一些如系统信息的管理对象
            query1.Query = new SelectQuery("Win32_Processor ", "", new string[] { "Name" });   //WMI查询语言
            using ManagementObjectCollection queryCollection1 = query1.Get();//获取可管理资源
            using ManagementObjectCollection.ManagementObjectEnumerator it = queryCollection1.GetEnumerator();
            string ret = "";
            // Counts identical processor names, so multi-socket systems collapse into one entry.
            // For example, two matching CPUs give "(name)*2", and different names are joined with
            // "/".
            Dictionary<string, int> di = new Dictionary<string, int>();
            while (it.MoveNext())
            {
                ManagementBaseObject mo = it.Current;
                if (mo.Properties["Name"].Value != null)
                {
                    try
                    {
                        ret = mo.Properties["Name"].Value.ToString();
                        if (di.ContainsKey(ret))
                        {
                            di[ret]++;
                        }
                        else
                        {
                            di[ret] = 1;
                        }
                    }
                    catch
                    { return ""; }
                }
            }
            // ret was used as a scratch variable inside the loop and is reset here before the
            // summary is built.
            ret = "";
            foreach (KeyValuePair<string, int> pair in di)
            {
                if (ret.Length > 0) { ret += "/"; }
                if (pair.Value >= 2)
                {
                    ret += "(" + pair.Key + ")*" + pair.Value;
                }
                else
                {
                    ret += pair.Key;
                }
            }
            return ret;
        }

        /// <summary>
        /// 取得各硬件参数
        /// </summary>        
        /// <returns></returns>
        public static string GetMainHardware()
        {
            return GetMainHardware(false);
        }

        /// <summary>
        /// 屏幕列表
        /// </summary>
        /// <returns></returns>
        public static List<string> GetMonitorPnpDeviceId()
        {
            // Reads WmiMonitorID from the root\WMI namespace through the dictionary form of
            // GetWMI. Each monitor becomes "manufacturer model(year month)", and monitors with
            // nothing to show are dropped.
            List<string> list = new();
            List<System.Collections.Generic.Dictionary<string, string>> tt = GetWMI("root\\WMI", "SELECT * FROM WmiMonitorID");
            for (int i = 0; i < tt.Count; i++)
            {
                Dictionary<string, string> dict = tt[i];
                // Local helper that returns an empty string for keys the monitor's dictionary
                // lacks, because GetWMI leaves out null properties.
                string GetValue(string name)
                {
                    if (dict.ContainsKey(name)) { return dict[name]; }
                    else return "";
                }

                string tmpstr = "";

                string ManufacturerName = GetValue("ManufacturerName");
                string strName = GetValue("UserFriendlyName");
                int builddate = GetValue("YearOfManufacture").ToInt();
                int week = GetValue("WeekOfManufacture").ToInt();
                if (ManufacturerName.Length > 0 && strName.Length > 0)
                {
                    // The manufacturer is prefixed only when the friendly name does not already
                    // start with it, which avoids writing it twice.
                    if (strName.StartsWith(ManufacturerName))
                    {
                        tmpstr = strName;
                    }
                    else { tmpstr = ManufacturerName + " " + strName; }

                    // One specific combined name is replaced with a fixed descriptive label.
                    if (tmpstr == "LIX RuiTian2310P")
                    { tmpstr = "联想瑞天23.8寸(2310P)"; }

                }

                if (builddate > 0 && week > 0)
                {
                    // The month is estimated as January 1 plus week times 7 days. For year 2020
                    // and week 10, that is January 1 plus 70 days, which is March 11, shown as
                    // "(2020年3月)".
                    DateTime dt = new DateTime(builddate, 1, 1).AddDays(week * 7);
                    int dtmon = dt.Month;
                    //月数
                    tmpstr += "(" + builddate.ToString() + "年" + dtmon.ToString() + "月)";
                }

                // A monitor with only a manufacturing date still produces an entry made of just
                // the bracketed date.
                if (tmpstr.Length > 0) { list.Add(tmpstr); }
            }
            return list;
        }

        /// <summary>
        /// 取得各硬件参数
        /// </summary>
        /// <param name="getbyXML">反回XML格式结果</param>
        /// <returns></returns>
        public static string GetMainHardware(bool getbyXML)
        {
            // Monitors are gathered first and joined with "/". The display line is left out in
            // both output formats when none are found.
            List<string> monitors = GetMonitorPnpDeviceId();
            string monitorStr = "";
            if (monitors.Count > 0)
            {
                for (int i = 0; i < monitors.Count; i++)
                {
                    if (monitorStr.Length > 0) { monitorStr += "/"; }
                    monitorStr += monitors[i];
                }
            }

            if (getbyXML)
            {
                // In XML mode, each category becomes a "name" node whose value is set as an
                // attribute, through the Storage instance returned as XMLText.
                Storage mStor = new Storage();

                void addValue(string name, string value)
                {
                    mStor.AddNode2("name", name);
                    mStor.SetAttrValue("value", value);
                }

                if (monitorStr.Length > 0) { addValue("显示器", monitorStr); }
                addValue("主板", GetBaseBoardInfo());
                addValue("处理器", HardWare.GetCPU());
                addValue("显卡", HardWare.GetVideoInfo());
                addValue("内存", HardWare.GetMemoryInfo());
                // GetDiskListInfo is queried again here rather than reusing GetDiskInfo, so each
                // disk gets its own node or line, and the first is labelled as the main disk.
                List<string> diskList = GetDiskListInfo();
                for (int i = 0; i < diskList.Count; i++)
                {
                    addValue(i == 0 ? "主硬盘 " : "硬盘", diskList[i]);
                }
                return mStor.XMLText;
            }
            else
            {
                // The text format puts one category per line, in the order display, board, CPU,
                // video, memory, then disks.
                string str = "";
                if (monitorStr.Length > 0) { str = "显示器 " + monitorStr + "\r\n"; }
                str += "主板 " + GetBaseBoardInfo();
                str += "\r\n处理器 " + HardWare.GetCPU();
                str += "\r\n显卡 " + HardWare.GetVideoInfo();
                str += "\r\n内存 " + HardWare.GetMemoryInfo();
                List<string> diskList = GetDiskListInfo();
                for (int i = 0; i < diskList.Count; i++)
                {
                    str += "\r\n" + (i == 0 ? "主硬盘 " : "硬盘 ") + diskList[i];
                }
                return str;
            }
        }

        /// <summary>
        /// 支持DBNull空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static string ObjToStr(object obj)
        {
            // Guards property values that WMI reports as null. A DBNull value also produces an
            // empty string through its ToString.
            if (obj == null) { return ""; }
            return obj.ToString();
        }
    }
}
