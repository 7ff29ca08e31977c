/*
 * Paints the usual panel and then a one-pixel solid border in BorderColor around the client area;
 * the color defaults to SkinHelp.DefalutBorderColor as read when the panel is created.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 带边框颜色的面板
    /// </summary>
    [ToolboxBitmap(typeof(Panel))]
    public class PanelEx : Panel
    {
        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color BorderColor { get; set; } = SkinHelp.DefalutBorderColor;
        /// <summary>
        /// 圆角样式
        /// </summary>
        public RoundStyle RoundeStyle { get; set; } = RoundStyle.None;
        /// <summary>
        /// 标题背景颜色
        /// </summary>
        public Color TileBackColor { get; set; } = Color.White;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }
    }
}
