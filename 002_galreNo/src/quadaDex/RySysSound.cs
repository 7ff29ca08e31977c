/*
 * Reports whether system audio is muted: on Windows versions before 6.1 (major below 6, or 6.0) it
 * answers false, and otherwise it asks SoundControl.IsMuted about the controls from
 * SoundControl.GetMixerControls.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 这个类是采集网上的代码写的，只兼容了部分系统，不知道有多少问题。
    /// </summary>
    public class RySysSound
    {
        /// <summary>
        /// 判断系统音量是否静音
        /// </summary>
        /// <returns></returns>
        public static bool IsMute()
        {
            OperatingSystem OSInfo = Environment.OSVersion;

            if (OSInfo.Version.Major < 6) return false;
            if (OSInfo.Version.Major == 6 && OSInfo.Version.Minor == 0) return false;

            return SoundControl.IsMuted(SoundControl.GetMixerControls());

        }
    }
}
