/*
 * A flat button whose border, hover, back and text colors are copied from SkinHelp when it is
 * constructed; later changes to SkinHelp don't reach existing buttons.
 */
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 使用皮肤颜色的按钮
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(Button))]
    public class ButtonEx : Button
    {
        public ButtonEx()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderColor = SkinHelp.ButtonColor;
            FlatAppearance.MouseOverBackColor = SkinHelp.ButtonMouseOverColor;
            BackColor = SkinHelp.ButtonColor;
            ForeColor = SkinHelp.ButtonForeColor;
        }
    }
}
