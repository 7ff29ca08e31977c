/*
 * Declares the user32 calls the controls use; a device context from GetWindowDC covers the whole
 * window, frame included, and must be returned with ReleaseDC for the same window.
 */
using System;
using System.Runtime.InteropServices;

namespace galreNo
{
    /// <summary>
    /// 控件用到的 user32 API
    /// </summary>
    public static class Win32
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}
