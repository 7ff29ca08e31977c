/*
 * Starts files and URLs through the shell after replacing <app> with the program folder; on Unix a
 * failed start is retried with xdg-open and the quoted path, without the arguments, and any other
 * failure returns false.
 */
using System;
using System.Diagnostics;

namespace quadaDex
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public class RyFiles
    {
        /// <summary>
        /// 把路径中的&lt;app&gt;换成程序所在文件夹
        /// </summary>
        public static string GetRealPath(string path)
        {
            // Trailing separators are trimmed so a base of C:\Prog\ and a path of <app>\a.txt give
            // C:\Prog\a.txt instead of a doubled separator.
            string app = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            return path.Replace("<app>", app);
        }
        /// <summary>
        /// 运行文件,成功返回true。Windows以外只能直接启动可执行文件,文档和网址交给桌面的xdg-open打开
        /// </summary>
        public static bool RunFile(string file, string pram)
        {
            try
            {
                Process.Start(new ProcessStartInfo(GetRealPath(file), pram) { UseShellExecute = true });
                return true;
            }
            catch when (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                try
                {
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + GetRealPath(file) + "\"") { UseShellExecute = false });
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 用默认浏览器打开网址
        /// </summary>
        public static bool OpenUrl(string url)
        {
            return RunFile(url, "");
        }
    }
}
