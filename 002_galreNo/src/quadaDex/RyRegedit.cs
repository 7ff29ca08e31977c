/*
 * Reads and writes the Windows registry through static helpers. Each general helper opens a base
 * key for the hive and view it is given, opens a subkey, acts on it and closes both, and it turns
 * any exception into false or the caller's default. The startup and browser-emulation helpers
 * share the public RegRoot and UseSystemBit fields, so changing those fields moves where every
 * later call of theirs reads and writes. Startup entries are strings under the Run key; each holds
 * a command made of the quoted program path plus an argument, and the checks rebuild that same
 * text to compare against. File association writes go to HKEY_CLASSES_ROOT: an extension key names
 * a type key whose shell verbs launch the program with the file path. Before that, the current
 * user's UserChoice key for the extension is removed, and afterwards the shell is notified so it
 * reloads associations.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace quadaDex
{
    /// <summary>
    /// 注册表操作类。主要用于操作注册表，修改文件关联，启动属性等。
    /// 规则介绍：
    /// 路径字符串以"SOFTWARE\"代表"HKEY_LOCAL_MACHINE\SOFTWARE\"
    /// </summary>
    public class RyRegedit
    {
        /// <summary>
        /// 所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。
        /// </summary>
        public static RegistryView UseSystemBit = RegistryView.Default;

        /// <summary>
        /// 要操作的注册表分支
        /// </summary>
        public static RegistryHive RegRoot = RegistryHive.LocalMachine;

        /// <summary>
        /// IE模式
        /// </summary>
        public enum IeMode : int
        {
            /// <summary>
            /// IE7兼容视图
            /// </summary>
            IE7CompatibleView = 7000,
            /// <summary>
            /// IE8标准模式
            /// </summary>
            IE8StandardMode = 8000,
            /// <summary>
            /// 强制IE8模式
            /// </summary>
            IE8Forced = 8888,
            /// <summary>
            /// IE9标准模式
            /// </summary>
            IE9StandardMode = 9000,
            /// <summary>
            /// 强制IE9模式
            /// </summary>
            IE9Forced = 9999,
            /// <summary>
            /// IE10标准模式
            /// </summary>
            IE10StandardMode = 10000,
            /// <summary>
            /// 强制IE10模式
            /// </summary>
            IE10Forced = 10001,
        }

        #region 更新资源管理器的图标缓存
        /// <summary>
        /// Callers here pass one fixed event code with zero flags and two null item pointers, so no
        /// particular item is named in the notification.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        private static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);
        #endregion 更新文件关联的图标

        #region 操作注册表


        /// <summary>
        /// 判断该Key是否存在，存在返回true，不存在则返回false。
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">所判断的Key名称</param>
        /// <returns></returns>
        public static bool ExistKey(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path)
        {
            // Starts false, so any failure before the subkey is found reports the key as absent.
            bool result = false;
            try
            {
                // With RegistryView.Default the view follows the bitness of the running process;
                // Registry32 or Registry64 pins the 32-bit or 64-bit part of the registry
                // regardless of process.
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                if (rk == null)
                {
                    return false;
                }

                // Opened read-only because only its existence matters; a null result means the
                // path is missing or cannot be opened.
                RegistryKey sk = rk.OpenSubKey(Path, false);
                if (sk != null)
                {
                    result = true;
                    sk.Close();
                }
                rk.Close();
                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 删除指定的子key
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">要删除的子key所在路径</param>
        /// <param name="KeyName">要删除的子key名称</param>
        /// <returns></returns>
        public static bool DelKey(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string KeyName)
        {
            // Becomes true only after the delete call returns, so an exception anywhere keeps it
            // false.
            bool result = false;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                // The subkey must be opened writable, or deleting a child below it fails.
                RegistryKey sk = rk.OpenSubKey(Path, true);
                if (sk != null)
                {
                    // Removes KeyName together with all of its descendants; the false flag makes a
                    // missing KeyName no error, so an existing Path with no such child still
                    // yields true.
                    sk.DeleteSubKeyTree(KeyName, false);
                    result = true;
                }
                sk.Close();
                rk.Close();

                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 删除value
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">要删除的value所在key的路径</param>
        /// <param name="ValueName">要删除的value名</param>
        /// <returns></returns>
        public static bool DelValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName)
        {
            // The result tells a deleted value (true) apart from one that was not there (false).
            bool result = false;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey sk = rk.OpenSubKey(Path, true);
                if (sk != null)
                {
                    // GetValue gives null for a missing value, so this check decides the result
                    // before anything is deleted.
                    if (sk.GetValue(ValueName) != null)
                    {
                        sk.DeleteValue(ValueName, false);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                sk.Close();
                rk.Close();

                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 获取value
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">value所在key的路径</param>
        /// <param name="ValueName">要获取的value名</param>
        /// <param name="defValue">当获取失败时的默认值</param>
        /// <returns></returns>
        public static string GetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, string defValue)
        {
            // The caller's default covers every case without a value: missing key, missing value
            // or an exception.
            string result = defValue;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                // Read-only access is enough for reading values.
                RegistryKey sk = rk.OpenSubKey(Path, false);
                if (sk != null)
                {
                    object val = sk.GetValue(ValueName);
                    if (val == null)
                    {
                        result = defValue;
                    }
                    else
                    {
                        // ToString turns any value kind into text, e.g. a DWORD holding 10001
                        // becomes "10001"; a multi-string value yields the array's type name
                        // rather than its items.
                        result = val.ToString();
                    }
                }
                else
                {
                    result = defValue;
                }
                sk.Close();
                rk.Close();
                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 设置Value
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">所设置的value所在key的路径</param>
        /// <param name="ValueName">所设置的value名</param>
        /// <param name="Value">所设置的value值</param>
        /// <returns></returns>
        public static bool SetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, string Value)
        {
            // The result stays false unless the write call returns.
            bool result = false;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                // OpenSubKey does not create anything, so a Path that does not exist leaves the
                // value unwritten and the result false.
                RegistryKey sk = rk.OpenSubKey(Path, true);
                if (sk != null)
                {
                    // A string argument with no kind given is stored as a plain string value
                    // (REG_SZ), replacing any value of the same name.
                    sk.SetValue(ValueName, Value);
                    result = true;
                }
                else
                {
                    result = false;
                }
                sk.Close();
                rk.Close();

                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// 设置DWORD的Value
        /// </summary>
        /// <param name="_RegRoot">要操作的注册表分支</param>
        /// <param name="_UseSystemBit">所使用的注册表接口，读写32位和64位的系统都使用注册表的这部分。</param>
        /// <param name="Path">所设置的value所在key的路径</param>
        /// <param name="ValueName">所设置的value名</param>
        /// <param name="Value">所设置的value值</param>
        /// <returns></returns>
        public static bool SetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, uint Value)
        {
            // Same flow as the string overload, but the value is written with an explicit 32-bit
            // kind.
            bool result = false;
            try
            {
                RegistryKey rk = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                // As with the string overload, the key at Path must already exist.
                RegistryKey sk = rk.OpenSubKey(Path, true);
                if (sk != null)
                {
                    // The explicit DWord kind keeps the value a 32-bit REG_DWORD. Values above
                    // int.MaxValue, such as 4000000000, are stored by their 32 bits.
                    sk.SetValue(ValueName, unchecked((int)Value), RegistryValueKind.DWord);
                    result = true;
                }
                else
                {
                    result = false;
                }
                sk.Close();
                rk.Close();

                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// 设开机启动
        /// </summary>
        /// <param name="AutoRun">开启开机启动？</param>
        /// <param name="StartName">开机启动项名，自己随便写</param>
        /// <param name="StartCommand">启动的命令，如果不设置，默认启动本程序。</param>
        /// <returns></returns>
        public static bool SetAutoRun(bool AutoRun, string StartName, string StartCommand)
        {
            try
            {
                // Uses the shared RegRoot and UseSystemBit fields, so the entry lands in whichever
                // hive and view they currently select.
                RegistryKey reg = RegistryKey.OpenBaseKey(RegRoot, UseSystemBit);
                // If the Run key cannot be opened writable, Run is null and the next access
                // throws, which the catch reports as false.
                RegistryKey Run = reg.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

                // Enabling overwrites any existing entry of the same name. Disabling deletes only
                // when the entry exists, because DeleteValue without its flag throws on a missing
                // name.
                if (AutoRun)
                    Run.SetValue(StartName, StartCommand, RegistryValueKind.String);
                else
                    if (Run.GetValue(StartName) != null)
                    Run.DeleteValue(StartName);

                Run.Close();
                reg.Close();

                // True means both steps finished without an exception, not that anything changed;
                // disabling an absent entry also returns true.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设开机启动
        /// </summary>
        /// <param name="AutoRun">开启开机启动？</param>
        /// <param name="StartName">开机启动项名，自己随便写</param>
        /// <returns></returns>
        public static bool SetAutoRun(bool AutoRun, string StartName)
        {
            // The default command is the quoted path of this executable followed by the argument
            // q, e.g. "C:\App\a.exe" q; IsAutoRunByMe builds the same text to match it.
            return SetAutoRun(AutoRun, StartName, "\"" + Application.ExecutablePath + "\" q");
        }
        /// <summary>
        /// 设开机启动
        /// </summary>
        /// <param name="AutoRun">开启开机启动？</param>
        /// <param name="StartName">开机启动项名，自己随便写</param>
        /// <param name="Path">自己要启动的程序的路径</param>
        /// <returns></returns>
        public static bool SetAutoRunByPath(bool AutoRun, string StartName, string Path)
        {
            // Builds the same command format for another program, so IsAutoRunByPath with the same
            // path finds it.
            return SetAutoRun(AutoRun, StartName, "\"" + Path + "\" q");
        }

        /// <summary>
        /// 判断是否授权开机启动
        /// </summary>
        /// <param name="StartName">开机启动项名</param>
        /// <param name="StartCommand">启动的命令</param>
        /// <returns></returns>
        public static bool IsAutoRun(string StartName, string StartCommand)
        {
            try
            {
                bool result = false;
                // The comparison is exact, including the quotes and trailing argument, so a
                // command stored with other spacing or arguments counts as absent. A missing entry
                // reads as "", which matches only an empty StartCommand.
                if (GetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", StartName, "") == StartCommand)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否授权开机启动
        /// </summary>
        /// <param name="StartName">开机启动项名</param>
        /// <returns></returns>
        public static bool IsAutoRun(string StartName)
        {
            try
            {
                bool result = false;
                // Any non-empty stored value counts as enabled, whatever command it holds.
                if (GetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", StartName, "") != "")
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否授权开机启动
        /// </summary>
        /// <param name="StartName">开机启动项名</param>
        /// <param name="Path">该项启动的路径</param>
        /// <returns></returns>
        public static bool IsAutoRunByPath(string StartName, string Path)
        {
            // Rebuilds the command exactly as SetAutoRunByPath writes it.
            return IsAutoRun(StartName, "\"" + Path + "\" q");
        }
        /// <summary>
        /// 判断是否授权本程序开机启动
        /// </summary>
        /// <param name="StartName">开机启动项名</param>
        /// <returns></returns>
        public static bool IsAutoRunByMe(string StartName)
        {
            // Rebuilds the command exactly as the two-argument SetAutoRun writes it.
            return IsAutoRun(StartName, "\"" + Application.ExecutablePath + "\" q");
        }
        /// <summary>
        /// 判断是否授权本程序开机启动
        /// </summary>
        /// <param name="StartName">开机启动项名</param>
        /// <param name="Cmd">启动时的命令</param>
        /// <returns></returns>
        public static bool IsAutoRunByMe(string StartName, string Cmd)
        {
            // Lets the caller choose the arguments; passing "q" gives the same check as the
            // one-argument overload.
            return IsAutoRun(StartName, "\"" + Application.ExecutablePath + "\" " + Cmd);
        }

        /// <summary>
        /// 设置本程序执行的模式(详见本类的IeMode枚举)
        /// </summary>
        /// <param name="IEMode">IE模式</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(string filename, uint IEMode)
        {
            try
            {
                // The value name is the executable's file name and the data is the mode as a
                // DWORD. The FeatureControl key must already exist, since SetValue opens it rather
                // than creating it.
                return SetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", filename, IEMode);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设置本程序执行的模式(详见本类的IeMode枚举)
        /// </summary>
        /// <param name="IEMode">IE模式</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(uint IEMode)
        {
            // Only the file name is used, without its folder, e.g. a program at C:\Tools\app.exe
            // is registered as app.exe.
            return SetIE_EMULATION(System.IO.Path.GetFileName(Application.ExecutablePath), IEMode);
        }

        /// <summary>
        /// 设置指定程序执行的模式
        /// </summary>
        /// <param name="filename">程序文件名</param>
        /// <param name="IEMode">IE模式</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(string filename, IeMode IEMode)
        {
            try
            {
                // The enum is cast to uint so the stored DWORD equals the member
                // value, e.g. IE10Forced gives 10001.
                return SetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", filename, (uint)IEMode);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设置本程序执行的模式
        /// </summary>
        /// <param name="IEMode">IE模式</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(IeMode IEMode)
        {
            // Uses the same file-name-only value name as the uint overload.
            return SetIE_EMULATION(System.IO.Path.GetFileName(Application.ExecutablePath), IEMode);
        }

        #endregion 操作注册表

        #region 修改文件关联的属性

        /// <summary>
        /// 设置文件关联
        /// </summary>
        /// <param name="Ext">要关联的 按文件扩展名 例如 .txt</param>
        /// <param name="filePath">指定打开的程序 如 C:\notepad.exe</param>
        /// <param name="iconPath">图标路径 如 C:\256.ico或 C:\notepad.exe,0 </param>
        public static void SetFileAssociation(string Ext, string filePath, string iconPath = "")
        {

            // Accepts the extension with or without its dot. ".txt" and "txt" both produce
            // extension ".txt", type "txtfile", verb "txtopen" and an empty verb description.
            if (Ext.StartsWith("."))
            {
                SetFileAssociation(Ext, Ext.Substring(1) + "file", Ext.Substring(1) + "open", "", filePath, iconPath);
            }
            else
            {
                SetFileAssociation("." + Ext, Ext + "file", Ext + "open", "", filePath, iconPath);
            }

        }

        /// <summary>
        /// 设置文件关联
        /// </summary>
        /// <param name="Ext">要关联的 按文件扩展名 例如 .txt</param>
        /// <param name="ExtName">类型名 如.txt file 这个名得唯一 不然就覆盖了已经关联的扩展名了</param>
        /// <param name="sName">要关联的动作名 如 open scan等</param>
        /// <param name="AssDes">关联动作的描述 在右键菜单中显示的 一般 为 open scan等内容 要跟sName一致</param>
        /// <param name="filePath">指定打开的程序 如 C:\notepad.exe</param>
        /// <param name="iconPath">图标路径 如 C:\256.ico或 C:\notepad.exe,0 </param>
        public static void SetFileAssociation(string Ext, string ExtName, string sName, string AssDes, string filePath, string iconPath = "")
        {
            // HKEY_CLASSES_ROOT\.ry\Ryfile
            // HKEY_CLASSES_ROOT\Ryfile\Shell\"Ryopen" and "(Default)"
            // HKEY_CLASSES_ROOT\Ryfile\Shell\"Ryopen\command" and "(Default)"
            // HKEY_CLASSES_ROOT\Ryfile\DefaultIcon and "(Default)"

            // 清除UserChoice
            ClearUserChoice(Ext);

            // Both the extension key written here and the type keys written by the five-argument
            // overload go through HKEY_CLASSES_ROOT.
            RegistryKey LRoot = Registry.ClassesRoot;

            try
            {
                // 设置扩展名关联
                RegistryKey CU = LRoot.CreateSubKey(Ext);
                // The extension key's default value names the type key, which links the extension
                // to the verbs and icon written next.
                CU.SetValue("", ExtName);
                CU.Close();

            }
            catch { }

            LRoot.Close();

            // Five arguments select the five-parameter overload, not this one, because a candidate
            // that needs no default argument is preferred.
            SetFileAssociation(ExtName, sName, AssDes, filePath, iconPath);

            // Sent after both the extension mapping and the type keys are written, so the shell
            // reloads a complete association.
            SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// 更新右键菜单
        /// </summary>
        public static void UpdateSetNotify()
        {
            // 通知资源管理器重新加载文件关联
            SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// 清除用户对指定文件扩展名的选择 （配合修改关联使用，否则没有作用）
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        static bool ClearUserChoice(string extension)
        {
            // Normalizes to a leading dot, e.g. "txt" becomes ".txt", to match the per-extension
            // key name.
            if (!extension.StartsWith(".")) extension = "." + extension;
            try
            {
                // Per-user Explorer data for the extension lives here; UserChoice below it holds
                // the user's chosen handler.
                string progID = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + extension;
                // Up to ten attempts, sleeping 100 ms before each after the first, so at most 900
                // ms of waiting. The loop ends as soon as UserChoice can no longer be opened.
                for (int i = 0; i < 10; i++)
                {
                    if (i > 0)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // A read-only probe; when UserChoice is absent there is nothing left to
                    // remove.
                    using (RegistryKey userChoice = Registry.CurrentUser.OpenSubKey(progID + "\\UserChoice"))
                    {
                        if (userChoice == null)
                        {
                            break;
                        }
                    }
                    // The steps below run in order and any exception ends the current attempt
                    // silently, so the next pass checks again whether UserChoice remains.
                    try
                    {
                        Registry.CurrentUser.DeleteSubKeyTree(progID + "\\UserChoice", false);
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(progID, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.Delete))
                        {
                            if (key != null)
                            {
                                RegistrySecurity regSecurity = key.GetAccessControl();
                                // Makes the current user's SID the owner of the extension key
                                // before deleting UserChoice through that key.
                                regSecurity.SetOwner(new SecurityIdentifier(WindowsIdentity.GetCurrent().User.Value));
                                key.SetAccessControl(regSecurity);
                                key.DeleteSubKey("UserChoice");
                            }
                        }
                        Registry.CurrentUser.DeleteSubKeyTree(progID + "\\UserChoice", false);
                        // Notifies the shell after each attempt that got this far.
                        SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reached after the loop whether or not UserChoice is gone, so true does not prove
                // removal. Only exceptions outside the inner try reach the catch below.
                return true;
            }
            catch (Exception e)
            {
                // Writes the exception type and message to the console; the caller of
                // SetFileAssociation ignores the returned false.
                Console.WriteLine($"清除 UserChoice 失败: {e.GetType().Name} - {e.Message}");

                if (e.InnerException != null)
                {
                    Console.WriteLine($"Inner Exception: {e.InnerException.Message}");
                }

                return false;
            }
        }

        /// <summary>
        /// 设置文件关联
        /// </summary>
        /// <param name="ExtName">类型名必须唯一 如 myfile（要关联的文件的统一类型名）</param>
        /// <param name="sName">要关联的动作名 如 open scan等</param>
        /// <param name="AssDes">关联动作的描述 在右键菜单中显示的 一般 为 open scan等内容 要跟sName一致</param>
        /// <param name="filePath">指定打开的程序 如 C:\notepad.exe</param>
        /// <param name="iconPath">图标路径 如 C:\256.ico或 C:\notepad.exe,0 </param>
        public static void SetFileAssociation(string ExtName, string sName, string AssDes, string filePath, string iconPath)
        {
            RegistryKey LRoot = Registry.ClassesRoot;
            // Writes one verb: its key's default value is the menu text, and its command runs the
            // quoted program with the quoted file placeholder, e.g. C:\notepad.exe gives
            // "C:\notepad.exe" "%1".
            void SetReg(string key)
            {
                //2.注册文件创建的菜单
                RegistryKey cm = LRoot.CreateSubKey(ExtName + @"\shell\" + key);
                cm.SetValue("", AssDes);//文件夹中的显示名
                cm.Close();

                //2.2 为文件"添加"命令
                RegistryKey cmdKey = LRoot.CreateSubKey(ExtName + @"\shell\" + key + @"\command");
                cmdKey.SetValue("", "\"" + filePath + "\" \"%1\"");//关联程序
                cmdKey.Close();
            }
            try
            {

                // The verb is written under sName and again under "open" with the same text and
                // command; when sName is "open" the same keys are simply written twice.
                SetReg(sName);
                SetReg("open");

                RegistryKey attr = LRoot.CreateSubKey(ExtName + @"\DefaultIcon");
                // An empty iconPath falls back to the program's first icon, e.g.
                // "C:\notepad.exe,0". An exception in any step skips the remaining steps without a
                // report.
                attr.SetValue("", iconPath.Length == 0 ? filePath + ",0" : iconPath);//默认图标
                attr.Close();

            }
            catch { }

            LRoot.Close();
        }

        /// <summary>
        /// 设置文件关联（没有open时这种）
        /// </summary>
        /// <param name="Ext">要关联的 按文件扩展名 例如 .txt</param>
        /// <param name="sName">要关联的动作名 如 open scan等</param>
        /// <param name="AssDes">关联动作的描述 在右键菜单中显示的 一般 为 open scan等内容 要跟sName一致</param>
        /// <param name="filePath">指定打开的程序 如 C:\notepad.exe</param>
        public static void SetFileAssociationOpenAs(string Ext, string sName, string AssDes, string filePath)
        {

            // Writes the verb directly under Ext\shell rather than under a type name. It leaves
            // the extension's default value, the icon and UserChoice untouched and sends no shell
            // notification.
            RegistryKey LRoot = Registry.ClassesRoot;
            void SetReg(string key)
            {
                //2.注册文件创建的菜单
                RegistryKey cm = LRoot.CreateSubKey(Ext + @"\shell\" + key);
                cm.SetValue("", AssDes);//文件夹中的显示名
                cm.Close();

                //2.2 为文件"添加"命令
                RegistryKey cmdKey = LRoot.CreateSubKey(Ext + @"\shell\" + key + @"\command");
                cmdKey.SetValue("", "\"" + filePath + "\" \"%1\"");//关联程序
                cmdKey.Close();

            }
            try
            {
                SetReg(sName);
            }
            catch { }

            LRoot.Close();
        }

        /// <summary>
        /// 彻底清除文件关联
        /// </summary>
        /// <param name="ExtName">类型名必须唯一 如 myfile（要关联的文件的统一类型名）</param>
        /// <param name="sName">要关联的动作名 如 open scan等</param>
        public static void DelFileAssociation(string ExtName, string sName)
        {

            RegistryKey LRoot = Registry.ClassesRoot;
            try
            {
                // Only the sName verb is removed. The extension mapping, DefaultIcon and the extra
                // "open" verb written by SetFileAssociation stay in place.
                RegistryKey Shell = LRoot.OpenSubKey(ExtName + @"\shell", true);
                if (Shell != null)
                {
                    // A missing sName is no error, so Shell is closed either way.
                    Shell.DeleteSubKeyTree(sName, false);
                    Shell.Close();
                }

            }
            catch { }

            LRoot.Close();
        }

        /// <summary>
        /// 判断文件关联是否存在
        /// </summary>
        /// <param name="ExtName">类型名必须唯一 如 myfile（要关联的文件的统一类型名）</param>
        /// <param name="sName">要关联的动作名 如 open scan等</param>
        public static bool GetFileAssociation(string ExtName, string sName)
        {
            // Stays false when the verb key is missing or opening it throws.
            bool result = false;
            RegistryKey LRoot = Registry.ClassesRoot;
            try
            {
                // Only the verb key's existence is checked; its command text is not compared with
                // any program path.
                RegistryKey Key = LRoot.OpenSubKey(ExtName + @"\shell\" + sName);
                if (Key != null)
                {
                    Key.Close();
                    result = true;
                }
            }
            catch { }

            LRoot.Close();

            return result;
        }

        #endregion 修改文件关联的属性
    }
}
