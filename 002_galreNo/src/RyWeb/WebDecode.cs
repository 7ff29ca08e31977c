using System;

namespace RyWeb
{
    /// <summary>
    /// 网址编码
    /// </summary>
    public static class WebDecode
    {
        /// <summary>
        /// 按 UTF-8 对网址参数进行编码
        /// </summary>
        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text);
        }
    }
}
