/*
 * Provides a clickable color swatch whose BackColor holds the chosen color, and HtmlColor reports
 * it as a hex string. A left click opens a ColorDialog seeded with the current color. Ctrl plus a
 * left click opens a conversion form instead. A right click opens a screen picker whose
 * OnColorChanged event sets the color as it arrives.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using GetColor;
namespace galreNo
{
    [DefaultEvent("BackColorChanged")]
    [Description("超级颜色选择控件")]
    public class SuperColor : UserControl
    {
        private IContainer components;
        private ColorDialog colorDialog1;
        private ToolTip toolTip1;

        [DllImport("user32.dll")]
        public static extern int GetKeyState(int nVirtKey);

        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        public const int KEYEVENTF_KEYUP = 2;

        public string HtmlColor
        {
            get
            {
                // Alpha is dropped. For example, R=155, G=208, B=40 gives "#9BD028".
                return string.Format("#{0:X2}{1:X2}{2:X2}", BackColor.R, BackColor.G, BackColor.B);
            }
        }
        bool GetKeyState(Keys keys)
        {
            // The high-order bit of GetKeyState marks a key that is currently held down.
            return (GetKeyState((int)keys) & 0x8000) != 0;
        }
        public SuperColor()
        {
            InitializeComponent();
            // ToOle gives the integer form that ColorDialog.CustomColors stores, which pre-fills
            // three custom color slots.
            int[] colors = {
                ColorTranslator.ToOle(ColorTranslator.FromHtml("#9bd028")),
                ColorTranslator.ToOle(ColorTranslator.FromHtml("#6a96e6")),
                ColorTranslator.ToOle(ColorTranslator.FromHtml("#ffa519"))
            };
            colorDialog1.CustomColors = colors;
        }

        void GetColors_OnColorChanged(object sender, Point MousePosition, Color e)
        {
            BackColor = e;
        }
        private void SuperColor_MouseClick(object sender, MouseEventArgs e)
        {
            //左键弹出选色器，ctrl+左键转换颜色格式
            if (e.Button == MouseButtons.Left)
            {
                //ctrl+左键转换颜色格式
                if (GetKeyState(Keys.LControlKey) || GetKeyState(Keys.RControlKey))
                {
                    FrmColorConvert frm = new FrmColorConvert();
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        BackColor = frm.LblColor.BackColor;
                    }
                    // A form shown with ShowDialog is not disposed on close, so it is disposed
                    // here.
                    frm.Dispose();
                }
                //左键弹出选色器
                else
                {
                    colorDialog1.Color = BackColor;
                    // FindForm supplies the owning window for the dialog.
                    if (colorDialog1.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        BackColor = colorDialog1.Color;
                    }
                }
            }
            //右击则弹出屏幕颜色取色器
            else if (e.Button == MouseButtons.Right)
            {
                GetColors getColors = new GetColors();
                getColors.start_color = BackColor;
                getColors.OnColorChanged += GetColors_OnColorChanged;
                getColors.Tag = this;
                getColors.ShowDialog();
                // The handler is detached once the modal picker closes, before the picker is
                // disposed.
                getColors.OnColorChanged -= GetColors_OnColorChanged;
                getColors.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            colorDialog1 = new ColorDialog();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            colorDialog1.AnyColor = true;
            colorDialog1.FullOpen = true;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Cursor = Cursors.Hand;
            Name = "SuperColor";
            Size = new Size(73, 22);
            toolTip1.SetToolTip(this, "鼠标左键单击则弹出颜色选择框\r\n\r\nCtrl+左键单击则转换颜色格式。\r\n\r\n鼠标右击则弹出屏幕颜色取色器\r\n");
            MouseClick += new MouseEventHandler(SuperColor_MouseClick);
            ResumeLayout(false);
        }
    }
}
