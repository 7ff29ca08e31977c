using System.Drawing;

namespace galreNo
{
    /// <summary>
    /// 控件皮肤颜色
    /// </summary>
    public static class SkinHelp
    {
        /// <summary>
        /// 默认边框颜色
        /// </summary>
        public static Color DefalutBorderColor = Color.FromArgb(213, 216, 223);
        /// <summary>
        /// 按钮背景颜色
        /// </summary>
        public static Color ButtonColor = Color.FromArgb(43, 141, 225);
        /// <summary>
        /// 按钮文字颜色
        /// </summary>
        public static Color ButtonForeColor = Color.White;
        /// <summary>
        /// 鼠标经过按钮时的颜色
        /// </summary>
        public static Color ButtonMouseOverColor = Color.FromArgb(80, 165, 235);
        /// <summary>
        /// 所有按钮使用全局皮肤
        /// </summary>
        public static bool UseGlobalSkin = false;
    }
}
