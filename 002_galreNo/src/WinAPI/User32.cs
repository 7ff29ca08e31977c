/*
 * Calls into user32 to find the foreground window and read its outer bounds in screen coordinates;
 * the public GetWindowRect overload wraps the private native one and converts its RECT into a
 * Rectangle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WinAPI
{
    /// <summary>
    /// User32 API说明类
    /// </summary>
    public class User32
    {
        /// <summary>
        /// 获取当前活动(前台)窗口的句柄
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Win32 RECT: the window's edges in screen coordinates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// 获取窗口区域(屏幕坐标)，Rect的Left/Top/Right/Bottom即窗口的四条边
        /// </summary>
        public static bool GetWindowRect(IntPtr hWnd, out Rectangle Rect)
        {
            bool result = GetWindowRect(hWnd, out RECT rect);
            // FromLTRB turns edges into a size, e.g. Left 10 and Right 110 give Width 100; the
            // Rectangle is built even when the native call fails, so check the returned bool.
            Rect = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            return result;
        }
    }
}
