using System;
using System.Runtime.InteropServices;

namespace WinAPI
{
    /// <summary>
    /// Gdi32 API说明类      
    /// MS Doc:https://msdn.microsoft.com/en-us/library/windows/desktop/ff548014.aspx
    /// </summary>
    public class GDI32
    {
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="hObject"></param>

        /// <returns></returns>      
        [DllImport("gdi32", EntryPoint = "DeleteObject")]       //删除对象的返回值类型为布尔型,参数类型为GDI对象handle 
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>   
        /// 此函数选择一个对象进入制定设备环境（DC）。
        /// 新对象替代DC中同一类的前一个对象
        /// 此函数返回先前的对象（同一类型）
        /// </summary>
        /// <param name="hdc">device context (DC)设备环境
        ///                  要选定新对象的设备环境			
        /// </param>
        ///  <param name="hgdiobj">新对象</param>            
        /// <returns>函数执行成功，返回值为先前对象的handle</returns>
        [DllImport("gdi32", EntryPoint = "SelectObject")]     //返回类型为GDI对象handle，第一个参数类型为DC的handle,参数2的类型为GDI的handle
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// 创建与指定设备兼容的内存DC(设备环境)
        /// 返回值为环境句柄，Null表示错误
        /// </summary>
        /// <param name="hdc">有设备环境句柄</param>
        /// <returns>函数执行成功有返回值</returns>
        [DllImport("gdi32", EntryPoint = "CreateCompatibleDC", SetLastError = true)]        //第一个参数类型为DC的handle，使用SetLastError来设置在API函数调用没有成功时，记录Win32错误码
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        //创建DC的函数
        [DllImport("gdi32", EntryPoint = "CreateDC")]
        public static extern IntPtr CreateDC(string driverName, string deviceName, string output, IntPtr lpInitData);
        //删除DC的函数
        [DllImport("gdi32", EntryPoint = "DeleteDC")]
        public static extern bool DeleteDC(IntPtr dc);
    }
}
