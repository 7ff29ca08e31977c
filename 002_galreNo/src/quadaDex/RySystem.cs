/*
 * Provides user idle time from GetLastInputInfo, a Windows name for the running version, and
 * screen gamma and brightness control. SetGamma and SetBrightness store their inputs in the shared
 * static _gammas and _brightness, then rebuild one ramp from both and apply it. A later call of
 * either therefore keeps the other's last setting.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace quadaDex
{
    /// <summary>
    /// 这是别人的类，我只是摘取出我需要的内容而已。
    /// 设置伽玛值，调节亮度的类
    /// </summary>
    public class RySystem
    {

        /// <summary>
        /// 获取当前键盘/鼠标空闲时长(单位：毫秒) 使用的win32api  GetLastInputInfo
        /// </summary>
        /// <returns></returns>
        public static long GetLastInputTime()
        {
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            // GetLastInputInfo requires cbSize to hold the structure's size before the call.
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);
            // Failure gives 0. Both tick counts are unsigned 32-bit and subtracted unchecked, so a
            // counter wrap still gives the right gap, e.g. last input at 4294967000 and now 200
            // yields 496 ms.
            if (!GetLastInputInfo(ref vLastInputInfo))
                return 0;
            else
                return unchecked((uint)Environment.TickCount - vLastInputInfo.dwTime);
        }

        /// <summary>
        /// 获取系统版本
        /// </summary>
        /// <returns>XP/Win7/Win8.1/Win10</returns>
        public static string GetOSystemVer()
        {
            // The key is major.minor, e.g. 6.1 gives "Windows7". Unlisted pairs fall to the
            // default branch.
            string osv = Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor;
            switch (osv)
            {
                case "5.0":
                    return "Windows2000";
                case "5.1":
                    return "WindowsXP";
                case "5.2":
                    return "Windows2003";
                case "6.0":
                    return "Windows2008";
                case "6.1":
                    return "Windows7";
                case "6.2":
                    return "Windows8 Or Windows8.1";
                case "6.3":
                    return "Windows8.1";
                case "10.0":
                    // Version 10.0 is split by build number: 22000 or later is reported as
                    // Windows11.
                    return Environment.OSVersion.Version.Build < 22000 ? "Windows10" : "Windows11";
                default:
                    return "未知";
            }
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
        /// <summary>
        /// Field order and 32-bit widths mirror the Win32 LASTINPUTINFO layout; dwTime holds the
        /// tick count at the last input event.
        /// </summary>
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cbSize;

            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;
        }

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool GetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        /// <summary>
        /// Each channel is marshalled inline as exactly 256 16-bit entries, the three-by-256 table
        /// the gamma ramp functions read.
        /// </summary>
        public struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Red;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Green;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Blue;
        }

        /// <summary>
        /// Identity gammas and full brightness, so a first call of either setter builds a
        /// near-linear ramp for the parameters it does not set.
        /// </summary>
        private static readonly double[] _gammas = { 1.0, 1.0, 1.0 };
        private static short _brightness = 100;

        /// <summary>
        /// 修改系统Gamma(RGB：指红绿蓝通道)信息。
        /// </summary>
        /// <param name="gammaRed">红色通道，推荐 0.50 (0.10到3.00)</param>
        /// <param name="gammaGreen">绿色通道，推荐 0.50 (0.10到3.00)</param>
        /// <param name="gammaBlue">蓝色通道，推荐 0.30 (0.10到3.00)(该参数值会影响色温)</param>
        /// <returns>true代表成功，否则失败。</returns>
        public static bool SetGamma(double gammaRed, double gammaGreen, double gammaBlue)
        {
            _gammas[0] = gammaRed;
            _gammas[1] = gammaGreen;
            _gammas[2] = gammaBlue;
            return UpdateRamps();
        }
        /// <summary>
        /// 设置屏幕亮度
        /// </summary>
        /// <param name="brightness">范围[0,100]</param>
        /// <returns>true代表成功，否则失败。</returns>
        public static bool SetBrightness(short brightness)
        {
            // Clamps to 0..100, e.g. 150 becomes 100 and -5 becomes 0.
            if (brightness > 100)
                brightness = 100;
            if (brightness < 0)
                brightness = 0;
            _brightness = brightness;
            return UpdateRamps();
        }

        private static bool UpdateRamps()
        {
            // Brightness becomes a factor from 0.0 to 1.0 that scales every ramp entry.
            double brightness = _brightness / 100.0;
            RAMP ramp = new RAMP
            {
                Red = new ushort[256],
                Green = new ushort[256],
                Blue = new ushort[256]
            };
            for (int i = 0; i < 256; i++)
            {
                ramp.Red[i] = (ushort)GetGamma(_gammas[0]);
                ramp.Green[i] = (ushort)GetGamma(_gammas[1]);
                ramp.Blue[i] = (ushort)GetGamma(_gammas[2]);
                double GetGamma(double gamma)
                {
                    // Entry i is (i/256) raised to 1/gamma, scaled to 65535 and scaled by
                    // brightness. For i=128, gamma 1.0 and brightness 100 this gives 32768, and
                    // brightness 50 gives 16384. With gamma 1.0 the top entry is about 65279,
                    // because the divisor is 256.
                    double g = Math.Pow(i / 256.0, 1.0 / gamma) * 65535 + 0.5;
                    g = g * brightness;
                    if (g > 65535)
                        g = 65535;
                    if (g < 0)
                        g = 0;
                    return g;
                }
            }

            // A Graphics from a zero window handle gives a device context for the whole screen.
            // The context is released before the API's success flag is returned.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr hdc = graphics.GetHdc();
                bool result = SetDeviceGammaRamp(hdc, ref ramp);
                graphics.ReleaseHdc(hdc);
                return result;
            }
        }

    }
}
