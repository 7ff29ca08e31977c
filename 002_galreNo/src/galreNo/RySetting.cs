/*
 * Binds Windows Forms controls to named entries of a settings store and copies values between them
 * in either direction. Callers register entries with the Add overloads, which record the id, the
 * control, a value mode and a default in a list. Read then pushes stored values into the controls,
 * and Save pulls the controls' values back into the store. The store is XML, INI or JSON depending
 * on FileType. It comes from FilePath, or, for XML and JSON, from the SettingContent text when
 * FilePath is empty. ReadToMem and the GetFromMem overloads are a separate path: they load the XML
 * or JSON store once and fetch typed values by name, without controls.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using static quadaDex.Pram;

namespace galreNo
{
    /// <summary>
    /// 和控件绑定的读写设置
    /// </summary>
    public class RySetting
    {
        /// <summary>
        /// Chooses the branch in Read, Save and ReadToMem. A value other than XML, Ini or Json
        /// makes Read and Save do nothing, and ReadToMem acts only on XML and Json.
        /// </summary>
        public Pram.SettingType FileType = Pram.SettingType.XML;
        /// <summary>设定文件路径</summary>
        public string FilePath { get; set; } = "";
        /// <summary>
        /// 设定文件存储内容
        /// XML或Json格式文本
        /// </summary>
        public string SettingContent { get; set; } = "";
        /// <summary>INI格式段名称</summary>
        string Section = "Setting";
        /// <summary>
        /// Registered entries, in the order they were added; Read and Save walk them in this order.
        /// Nothing stops the same id from being added twice, and in the JSON branch of Save a
        /// repeated id ends with the value of its last entry.
        /// </summary>
        List<Control_Info> list = new List<Control_Info>();

        /// <summary>初始化RySetting<br />默认Xml文件类型</summary>
        public RySetting() { }

        /// <summary>初始化RySetting<br />默认Xml文件类型</summary>
        public RySetting(string _FilePath)
        {
            // An empty path, as with the parameterless constructor, makes the XML and JSON
            // branches read and write SettingContent instead of a file. The INI branch passes the
            // path to Ini whatever it holds.
            FilePath = _FilePath;
        }


        /// <summary>
        /// Both accessors forward to SettingContent, so the two properties always hold the same
        /// text, even when that text is JSON.
        /// </summary>
        [Obsolete("当前属性已过期,请使用SettingContent代替")]
        public string SettingXML
        {
            get => SettingContent;
            set => SettingContent = value;
        }

        /// <summary>
        /// 添加控件
        /// </summary>
        /// <param name="_id">存储的标识符</param>
        /// <param name="ctl">控件</param>
        /// <returns>状态值</returns>
        public int Add(string _id, Control ctl)
        {
            // For a ComboBox this leaves value type Default, which none of the ComboBox branches
            // in Read or Save act on, so such a combo is neither loaded nor stored. NumericUpDown
            // and DateTimePicker need their typed overloads, because Read casts their default to
            // decimal or DateTime and the empty string passed here is neither.
            return Add(_id, ctl, CValueType.Default, "");
        }

        /// <summary>
        /// 添加控件
        /// </summary>
        /// <param name="_id">存储的标识符</param>
        /// <param name="value">项的值</param>
        /// <returns>状态值</returns>
        public int Add(string _id, string value)
        {
            // Registers an entry with no control. Read passes over it, because every branch tests
            // the control's type or that it is non-null. Save writes the given value under the id
            // each time, so it acts as a fixed value in the store. A null value throws when Save
            // calls ToString on it.
            return Add(_id, null, CValueType.Default, value);
        }

        /// <summary>
        /// 添加控件
        /// </summary>
        /// <param name="_id">存储的标识符</param>
        /// <param name="ctl">控件</param>
        /// <param name="valuetype">控件写入或读取到XML的形式</param>
        /// <param name="_defValue">默认值</param>
        /// <returns>状态值</returns>
        public int Add(string _id, Control ctl, CValueType valuetype, object _defValue)
        {
            // The id is compared with Section ignoring case, so "setting" or "SETTING" is rejected
            // with -1 and nothing is added. A null id throws from ToLower. No other check is made,
            // so empty or repeated ids are accepted.
            if (_id.ToLower() == Section.ToLower()) return -1;
            // The default is boxed as given, and Read later converts or casts it according to the
            // control's type, so its runtime type has to suit that control.
            list.Add(new Control_Info { id = _id, control = ctl, value_type = valuetype, defValue = _defValue });
            // 1 means the entry was appended.
            return 1;
        }

        /// <summary>添加控件</summary>
        /// <param name="_id">存储的标识符</param>
        /// <param name="ctl">控件</param>
        /// <param name="_defValue">默认值</param>
        public int Add(string _id, NumericUpDown ctl, decimal _defValue)
        {
            // Keeps the default boxed as decimal, which Read relies on when it casts defValue to
            // decimal for the NumericUpDown fallback.
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, DateTimePicker ctl, DateTime _defValue)
        {
            // Keeps the default boxed as DateTime. Read casts it both to build the Unix-time
            // default text and to fall back on when reading the date fails.
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, CheckBox ctl, bool _defValue)
        {
            // The bool default is turned back into a bool with ToBool in Read.
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, TextBoxEx2 ctl, string _defValue)
        {
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, DoubleText ctl, string _defValue)
        {
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, HotkeyTextBox ctl, string _defValue)
        {
            return Add(_id, ctl, CValueType.Default, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, ComboBox ctl, int _defValue)
        {
            // An int default selects this overload and index mode. Save stores SelectedIndex, and
            // Read restores it under the bounds rule shown there. For example, Add("x", combo, 2)
            // selects item 2 when no valid index is stored.
            return Add(_id, ctl, CValueType.ItemIndex, _defValue);
        }
        /// <summary>添加控件</summary>
        public int Add(string _id, ComboBox ctl, string _defValue)
        {
            // A string default selects text mode, which stores and restores the combo's Text
            // rather than its position among the items.
            return Add(_id, ctl, CValueType.ItemText, _defValue);
        }

        public int Add(string _id, TextBox ctl, string _defValue)
        {
            return Add(_id, ctl, CValueType.Default, _defValue);
        }


        /// <summary>读取设置文件</summary>
        public void Read()
        {
            // FilePath is copied once, so the source chosen here is used for the whole call even
            // if the property changes meanwhile.
            string _filePath = FilePath;
            if (FileType == Pram.SettingType.XML)
            {
                Storage xmlFile = new Storage();
                // With an empty path the XML comes from SettingContent, which the XML branch of
                // Save refreshes on every call.
                if (_filePath == "")
                {
                    xmlFile.LoadFromXMLText(SettingContent);
                }
                else
                {
                    xmlFile.LoadFromFile(_filePath);
                }

                // The node whose id is Section is selected before the loop, because each
                // GetAttrValue call below names only the entry id, not a node.
                xmlFile.SelectNode2("id", Section);
                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];

                    // The first type test that matches decides the branch, so the order of these
                    // tests matters for a control that passes more than one of them. Each branch
                    // passes the entry's default converted to the type that branch reads.
                    if (iteam.control is CheckBox)
                    {
                        (iteam.control as CheckBox).Checked = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToBool());
                    }
                    else if (iteam.control is TextBox)
                    {
                        (iteam.control as TextBox).Text = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        (iteam.control as TextBoxEx2).Text = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        (iteam.control as HotkeyTextBox).HotKey = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is DoubleText)
                    {
                        (iteam.control as DoubleText).selectId = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        NumericUpDown up = iteam.control as NumericUpDown;
                        // The stored value goes through ToDecimal along with the control's
                        // Minimum, Maximum and the entry default. The (decimal) cast needs
                        // defValue to be a boxed decimal, which is how the NumericUpDown overload
                        // of Add stores it.
                        up.Value = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToDecimal()).ToDecimal(up.Minimum, up.Maximum, (decimal)iteam.defValue);
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        // The default is turned into Unix-time text, so a stored value and the
                        // default take the same conversion path back to DateTime. Any exception
                        // from reading, converting or assigning the value leads to the default
                        // date being assigned instead.
                        try
                        {
                            (iteam.control as DateTimePicker).Value = RyDate.UnixTimeToDateTime(xmlFile.GetAttrValue(iteam.id, RyDate.DateTimeToUnixTime((DateTime)iteam.defValue).ToString()));
                        }
                        catch
                        {
                            ((DateTimePicker)iteam.control).Value = (DateTime)iteam.defValue;
                        }
                    }
                    else if (iteam.control is ComboBox)
                    {

                        // In index mode, the stored index is used only when it lies in 0..Count-1.
                        // Otherwise the default index is used if it is in range, and failing both,
                        // index 0 if the list has items. For example, with 3 items, a stored 5 and
                        // a default of 1, index 1 is selected.
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            // defIndex is the second choice in the bounds rule above. ToInt gets 0
                            // as its fallback argument.
                            int defIndex = iteam.defValue.ToInt(0);
                            // A -1 stored by Save when nothing was selected fails the >= 0 test
                            // below, so the default index is used instead.
                            int selectIndex = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToInt(0));

                            // With an empty item list none of the three branches runs, and the
                            // current selection is left as it was.
                            if (((ComboBox)iteam.control).Items.Count > selectIndex && selectIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = selectIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > defIndex && defIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = defIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            // Any exception while reading the value or setting Text leads to the
                            // default text being assigned instead.
                            try
                            {
                                ((ComboBox)iteam.control).Text = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                            }
                            catch
                            {
                                ((ComboBox)iteam.control).Text = iteam.defValue.ToString();
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            // The stored value is compared with the Id of each item. Entries that
                            // are not ObjectItem fail the null test and are skipped.
                            var ls = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                            bool IsSelected = false;
                            // The loop does not stop at a match. With item Ids a, b, a and a
                            // stored a, index 0 is selected first and then index 2, which is the
                            // one that stays.
                            for (int n = 0; n < ((ComboBox)iteam.control).Items.Count; n++)
                            {
                                ObjectItem o = ((ComboBox)iteam.control).Items[n] as ObjectItem;
                                if (o != null && o.Id == ls)
                                {
                                    ((ComboBox)iteam.control).SelectedIndex = n;
                                    IsSelected = true;
                                }
                            }
                            // When no item matches, the first entry, if any, is selected instead,
                            // whatever the stored or default value was.
                            if (!IsSelected && ((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                    }
                    else if (iteam.control != null)
                    {
                        // Any other non-null control gets the value in its Text property. Entries
                        // added without a control reach none of these branches and are only
                        // written by Save.
                        iteam.control.Text = xmlFile.GetAttrValue(iteam.id, iteam.defValue.ToString());
                    }

                }
            }
            else if (FileType == Pram.SettingType.Ini)
            {
                // The INI branch uses the path as it is, even when it is empty, and never reads
                // SettingContent.
                Ini ini = new Ini(_filePath);
                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];

                    if (iteam.control is CheckBox)
                    {
                        (iteam.control as CheckBox).Checked = ini.ReadIni(Section, iteam.id, iteam.defValue.ToBool());
                    }
                    else if (iteam.control is TextBox)
                    {
                        (iteam.control as TextBox).Text = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        (iteam.control as TextBoxEx2).Text = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        (iteam.control as HotkeyTextBox).HotKey = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is DoubleText)
                    {
                        (iteam.control as DoubleText).selectId = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        NumericUpDown up = iteam.control as NumericUpDown;
                        // Unlike the XML and JSON branches, the default reaches ReadIni as text.
                        // The result still goes through the same ToDecimal call with the control's
                        // limits and the decimal default.
                        up.Value = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString()).ToDecimal(up.Minimum, up.Maximum, (decimal)iteam.defValue);
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        // Same Unix-time round trip and fallback to the default date as in the XML
                        // branch.
                        try
                        {
                            (iteam.control as DateTimePicker).Value = RyDate.UnixTimeToDateTime(ini.ReadIni(Section, iteam.id, RyDate.DateTimeToUnixTime((DateTime)iteam.defValue).ToString()));
                        }
                        catch
                        {
                            ((DateTimePicker)iteam.control).Value = (DateTime)iteam.defValue;
                        }
                    }
                    else if (iteam.control is ComboBox)
                    {
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            int defIndex = iteam.defValue.ToInt(0);
                            // Same bounds rule as the XML branch: stored index, then default
                            // index, then 0 if the list has items.
                            int selectIndex = ini.ReadIni(Section, iteam.id, iteam.defValue.ToInt(0));

                            if (((ComboBox)iteam.control).Items.Count > selectIndex && selectIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = selectIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > defIndex && defIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = defIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            try
                            {
                                ((ComboBox)iteam.control).Text = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                            }
                            catch
                            {
                                ((ComboBox)iteam.control).Text = iteam.defValue.ToString();
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            // Same matching rule as the XML branch: the last matching Id wins, and
                            // index 0, if any, is used when nothing matches.
                            var ls = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                            bool IsSelected = false;
                            for (int n = 0; n < ((ComboBox)iteam.control).Items.Count; n++)
                            {
                                ObjectItem o = ((ComboBox)iteam.control).Items[n] as ObjectItem;
                                if (o != null && o.Id == ls)
                                {
                                    ((ComboBox)iteam.control).SelectedIndex = n;
                                    IsSelected = true;
                                }
                            }
                            if (!IsSelected && ((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                    }
                    else if (iteam.control != null)
                    {
                        iteam.control.Text = ini.ReadIni(Section, iteam.id, iteam.defValue.ToString());
                    }

                }
            }
            else if (FileType == Pram.SettingType.Json)
            {
                // Starts from an empty object. If reading or parsing throws, the catch below
                // discards the exception and the loop runs against this empty object, so Read
                // still completes.
                JObject jObject = new JObject();
                try
                {
                    if (_filePath == "")
                    {
                        // With no path, the JSON comes from SettingContent, which the JSON branch
                        // of Save fills.
                        jObject = JObject.Parse(SettingContent);
                    }
                    else
                    {
                        jObject = JObject.Parse(RyFiles.ReadAllText(_filePath));
                    }
                }
                catch { }

                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];

                    if (iteam.control is CheckBox)
                    {
                        (iteam.control as CheckBox).Checked = jObject.GetJsonValue(iteam.id, iteam.defValue.ToBool());
                    }
                    else if (iteam.control is TextBox)
                    {
                        (iteam.control as TextBox).Text = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        (iteam.control as TextBoxEx2).Text = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        (iteam.control as HotkeyTextBox).HotKey = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is DoubleText)
                    {
                        (iteam.control as DoubleText).selectId = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        NumericUpDown up = iteam.control as NumericUpDown;
                        up.Value = jObject.GetJsonValue(iteam.id, iteam.defValue.ToDecimal()).ToDecimal(up.Minimum, up.Maximum, (decimal)iteam.defValue);
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        try
                        {
                            (iteam.control as DateTimePicker).Value = RyDate.UnixTimeToDateTime(jObject.GetJsonValue(iteam.id, RyDate.DateTimeToUnixTime((DateTime)iteam.defValue).ToString()));
                        }
                        catch
                        {
                            ((DateTimePicker)iteam.control).Value = (DateTime)iteam.defValue;
                        }
                    }
                    else if (iteam.control is ComboBox)
                    {
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            int defIndex = iteam.defValue.ToInt(0);
                            int selectIndex = jObject.GetJsonValue(iteam.id, iteam.defValue.ToInt(0));

                            if (((ComboBox)iteam.control).Items.Count > selectIndex && selectIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = selectIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > defIndex && defIndex >= 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = defIndex;
                            }
                            else if (((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            try
                            {
                                ((ComboBox)iteam.control).Text = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                            }
                            catch
                            {
                                ((ComboBox)iteam.control).Text = iteam.defValue.ToString();
                            }
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            // The last matching Id wins, and index 0, if any, is used when nothing
                            // matches.
                            var ls = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                            bool IsSelected = false;
                            for (int n = 0; n < ((ComboBox)iteam.control).Items.Count; n++)
                            {
                                ObjectItem o = ((ComboBox)iteam.control).Items[n] as ObjectItem;
                                if (o != null && o.Id == ls)
                                {
                                    ((ComboBox)iteam.control).SelectedIndex = n;
                                    IsSelected = true;
                                }
                            }
                            if (!IsSelected && ((ComboBox)iteam.control).Items.Count > 0)
                            {
                                ((ComboBox)iteam.control).SelectedIndex = 0;
                            }
                        }
                    }
                    else if (iteam.control != null)
                    {
                        iteam.control.Text = jObject.GetJsonValue(iteam.id, iteam.defValue.ToString());
                    }

                }
            }
        }

        /// <summary>
        /// 将控件中的设置立刻写到XML内存并保存是否写入文件
        /// </summary>
        public void Save()
        {
            // The same captured path decides both where the XML is loaded from and whether it is
            // written back at the end.
            string _filePath = FilePath;
            if (FileType == Pram.SettingType.XML)
            {
                Storage xmlFile = new Storage();

                if (_filePath == "")
                {
                    // The current XML is loaded first and the registered values are set into it,
                    // so Save updates the existing store rather than building a new one.
                    xmlFile.LoadFromXMLText(SettingContent);
                }
                else
                {
                    xmlFile.LoadFromFile(_filePath);
                }
                // Same node selection as in Read. It has to come before the SetAttrValue calls,
                // which pass only the entry id.
                xmlFile.SelectNode2("id", Section);

                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];
                    // The type tests mirror those in Read and come in the same order, so each
                    // control is written in the form that Read expects to get back.
                    if (iteam.control is CheckBox)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((CheckBox)iteam.control).Checked);
                    }
                    else if (iteam.control is TextBox)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((TextBox)iteam.control).Text);
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((TextBoxEx2)iteam.control).Text);
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((HotkeyTextBox)iteam.control).HotKey);
                    }
                    else if (iteam.control is DoubleText)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((DoubleText)iteam.control).selectId);
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        xmlFile.SetAttrValue(iteam.id, ((NumericUpDown)iteam.control).Value);
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        // Dates are stored as Unix-time text, the form that Read turns back into a
                        // DateTime with UnixTimeToDateTime.
                        xmlFile.SetAttrValue(iteam.id, RyDate.DateTimeToUnixTime(((DateTimePicker)iteam.control).Value).ToString());
                    }
                    else if (iteam.control is ComboBox)
                    {
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            // ContentIndex is saved the same way as ItemIndex, as the selected
                            // position. That position is -1 when nothing is selected, and the -1
                            // is stored as it is.
                            xmlFile.SetAttrValue(iteam.id, ((ComboBox)iteam.control).SelectedIndex);
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            xmlFile.SetAttrValue(iteam.id, ((ComboBox)iteam.control).Text);
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            ObjectItem o = ((ComboBox)iteam.control).SelectedItem as ObjectItem;
                            // When the selected item is not an ObjectItem, or nothing is selected,
                            // the entry is skipped. The id then keeps whatever value the loaded
                            // XML already held for it.
                            if (o == null) continue;
                            xmlFile.SetAttrValue(iteam.id, o.Id);
                        }
                    }
                    else
                    {
                        // Entries without a control store the fixed value given to Add. Any other
                        // control type stores its Text.
                        if (iteam.control == null)
                            xmlFile.SetAttrValue(iteam.id, iteam.defValue.ToString());
                        else
                            xmlFile.SetAttrValue(iteam.id, iteam.control.Text);
                    }
                }

                // SettingContent is refreshed on every XML save, even with no path, so a later
                // Read with an empty path sees these values.
                SettingContent = xmlFile.XMLText;
                // The file is written only when a path is set; otherwise the refreshed
                // SettingContent is the only result.
                if (_filePath.Length > 0) xmlFile.SaveToFile(_filePath);
            }
            else if (FileType == Pram.SettingType.Ini)
            {
                // Each value goes through WriteIni with Section as the section name. This branch
                // leaves SettingContent untouched, and no save call follows the loop.
                Ini ini = new Ini(_filePath);
                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];
                    if (iteam.control is CheckBox)
                    {
                        ini.WriteIni(Section, iteam.id, ((CheckBox)iteam.control).Checked);
                    }
                    else if (iteam.control is TextBox)
                    {
                        ini.WriteIni(Section, iteam.id, ((TextBox)iteam.control).Text);
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        ini.WriteIni(Section, iteam.id, ((TextBoxEx2)iteam.control).Text);
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        ini.WriteIni(Section, iteam.id, ((HotkeyTextBox)iteam.control).HotKey);
                    }
                    else if (iteam.control is DoubleText)
                    {
                        ini.WriteIni(Section, iteam.id, ((DoubleText)iteam.control).selectId);
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        ini.WriteIni(Section, iteam.id, ((NumericUpDown)iteam.control).Value);
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        ini.WriteIni(Section, iteam.id, RyDate.DateTimeToUnixTime(((DateTimePicker)iteam.control).Value).ToString());
                    }
                    else if (iteam.control is ComboBox)
                    {
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            ini.WriteIni(Section, iteam.id, ((ComboBox)iteam.control).SelectedIndex);
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            ini.WriteIni(Section, iteam.id, ((ComboBox)iteam.control).Text);
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            ObjectItem o = ((ComboBox)iteam.control).SelectedItem as ObjectItem;
                            // As in the XML branch, an entry with no ObjectItem selected is not
                            // written at all.
                            if (o == null) continue;
                            ini.WriteIni(Section, iteam.id, o.Id);
                        }
                    }
                    else
                    {
                        if (iteam.control == null)
                            ini.WriteIni(Section, iteam.id, iteam.defValue.ToString());
                        else
                            ini.WriteIni(Section, iteam.id, iteam.control.Text);
                    }
                }
            }
            else if (FileType == Pram.SettingType.Json)
            {
                // Starting from the existing JSON keeps keys that no entry names. If reading or
                // parsing throws, the empty object is kept, and the saved text then holds only the
                // registered ids.
                JObject jObject = new JObject();
                try
                {
                    if (_filePath == "")
                    {
                        jObject = JObject.Parse(SettingContent);
                    }
                    else
                    {
                        jObject = JObject.Parse(RyFiles.ReadAllText(_filePath));
                    }
                }
                catch
                {
                }

                for (int i = 0; i < list.Count; i++)
                {
                    Control_Info iteam = list[i];
                    if (iteam.control is CheckBox)
                    {
                        // Indexer assignment adds the key or replaces it, so a repeated id ends
                        // with the value of its last entry.
                        jObject[iteam.id] = ((CheckBox)iteam.control).Checked;
                    }
                    else if (iteam.control is TextBox)
                    {
                        jObject[iteam.id] = ((TextBox)iteam.control).Text;
                    }
                    else if (iteam.control is TextBoxEx2)
                    {
                        jObject[iteam.id] = ((TextBoxEx2)iteam.control).Text;
                    }
                    else if (iteam.control is HotkeyTextBox)
                    {
                        jObject[iteam.id] = ((HotkeyTextBox)iteam.control).HotKey;
                    }
                    else if (iteam.control is DoubleText)
                    {
                        jObject[iteam.id] = ((DoubleText)iteam.control).selectId;
                    }
                    else if (iteam.control is NumericUpDown)
                    {
                        // The decimal Value is stored as a JSON number, while the date below is
                        // stored as a string of Unix time.
                        jObject[iteam.id] = ((NumericUpDown)iteam.control).Value;
                    }
                    else if (iteam.control is DateTimePicker)
                    {
                        jObject[iteam.id] = RyDate.DateTimeToUnixTime(((DateTimePicker)iteam.control).Value).ToString();
                    }
                    else if (iteam.control is ComboBox)
                    {
                        if (iteam.value_type == Pram.CValueType.ItemIndex || iteam.value_type == Pram.CValueType.ContentIndex)
                        {
                            jObject[iteam.id] = ((ComboBox)iteam.control).SelectedIndex;
                        }
                        else if (iteam.value_type == Pram.CValueType.ItemText)
                        {
                            jObject[iteam.id] = ((ComboBox)iteam.control).Text;
                        }
                        else if (iteam.value_type == Pram.CValueType.ObjectItem)
                        {
                            ObjectItem o = ((ComboBox)iteam.control).SelectedItem as ObjectItem;
                            // With no ObjectItem selected, the key is left as it was parsed, or
                            // stays absent if the source had none.
                            if (o == null) continue;
                            jObject[iteam.id] = o.Id;
                        }
                    }
                    else
                    {
                        if (iteam.control == null)
                            jObject[iteam.id] = iteam.defValue.ToString();
                        else
                            jObject[iteam.id] = iteam.control.Text;
                    }
                }

                // SettingContent gets the text of the whole object, so a later Read with an empty
                // path parses exactly what was saved.
                SettingContent = jObject.ToString();
                // The file receives the same text as SettingContent and is written only when a
                // path is set.
                if (_filePath.Length > 0) RyFiles.WriteAllText(_filePath, jObject.ToString());
            }
        }

        #region 读取为具体数据
        /// <summary>
        /// 读取的内存
        /// </summary>
        object MemObject { get; set; }

        /// <summary>读取设置文件到内存</summary>
        public void ReadToMem()
        {
            string _filePath = FilePath;
            // Only XML and JSON are loaded. With FileType Ini, MemObject is left as it was, which
            // is null before any load, so GetFromMem then returns its defaults.
            if (FileType == Pram.SettingType.XML)
            {
                Storage xmlFile = new Storage();
                if (_filePath.Length == 0)
                {
                    xmlFile.LoadFromXMLText(SettingContent);
                }
                else
                {
                    xmlFile.LoadFromFile(_filePath);
                }

                xmlFile.SelectNode2("id", Section);
                // The Storage is kept with the Section node already selected, so GetFromMem can
                // call GetAttrValue with only a name.
                MemObject = xmlFile;
            }
            else if (FileType == Pram.SettingType.Json)
            {
                // Unlike Read and Save, this starts from null. A failed read or parse therefore
                // stores null, and every GetFromMem call then returns its default.
                JObject jObject = null;
                try
                {
                    if (_filePath == "")
                    {
                        jObject = JObject.Parse(SettingContent);
                    }
                    else
                    {
                        jObject = JObject.Parse(RyFiles.ReadAllText(_filePath));
                    }
                }
                catch { }
                MemObject = jObject;
            }
        }


        /// <summary>
        /// Fetches a value from the store that ReadToMem loaded. The switch matches the store by
        /// its runtime type, and null or any other object matches no case, so the default is
        /// returned. ReadToMem must have run first for any stored value to be seen.
        /// </summary>
        public int GetFromMem(string name, int defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        /// <summary>
        /// Same dispatch as the int overload, with a long default.
        /// </summary>
        public long GetFromMem(string name, long defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        /// <summary>
        /// Same dispatch, with a bool default.
        /// </summary>
        public bool GetFromMem(string name, bool defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        public double GetFromMem(string name, double defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        public decimal GetFromMem(string name, decimal defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        public string GetFromMem(string name, string defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, defValue);
            }
            return defValue;
        }
        /// <summary>
        /// Passes the empty string as the default to the string overload.
        /// </summary>
        public string GetFromMem(string name)
        {
            return GetFromMem(name, "");
        }
        /// <summary>
        /// Passes min and max on to the store's own lookup. With no loaded store the default is
        /// returned as it is, without any check against min and max. For example, GetFromMem("n",
        /// 1, 10, 50) returns 50 before ReadToMem has run.
        /// </summary>
        public int GetFromMem(string name, int min, int max, int defValue)
        {
            switch (MemObject)
            {
                case Storage xml:
                    return xml.GetAttrValue(name, min, max, defValue);
                case JObject jObject:
                    return jObject.GetJsonValue(name, min, max, defValue);
            }
            return defValue;
        }
        #endregion
    }
}
