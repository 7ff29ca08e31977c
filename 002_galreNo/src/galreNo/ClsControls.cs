/*
 * Defines Windows Forms pieces: a tab page with a title, an icon and a close-button flag; two item
 * classes whose ToString gives the text a list shows; and an owner-drawn, list-only combo box. The
 * combo box paints each row itself. A selected row gets a gradient highlight, clsCbbItem and
 * ComboPopupItem entries can show a 16x16 icon, and the item text is drawn last. After the base
 * window handles a paint message, the box draws a solid border over it. AddItem wraps entries in
 * clsCbbItem so the drawing handler can find their image.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

namespace galreNo
{
    /// <summary>
    /// A tab page whose visible title is the text passed to its constructor; the close-button flag
    /// starts as true.
    /// </summary>
    public class ChromeTabPage :TabPage
    {
        [Description("是否显示关闭按钮"), ]
        public bool CloseButtomVisible
        {
            get;

            set;

        } = true;

        public ChromeTabPage(string title)
        {
            this.Text = title;
        }
        [Description("显示Tab图标")]
        public Image Icon
        {
            get;

            set;
        }
    };

    /// <summary>
    /// Pairs display text with a tag and an optional image; ToString returns the text, so both the
    /// list and OnDrawItem show it.
    /// </summary>
    class clsCbbItem
    {
        readonly string Text, Tag;

        public Image Img;

        public clsCbbItem(string text, string tag, Image img)
        {
            Text = text;

            Img = img;

            Tag = tag;
        }

        public override string ToString() => Text;
    };

    /// <summary>
    /// Holds keys, a password and a user for one entry; only Keys is used as its display text.
    /// </summary>
    public class NodeItem
    {
        public string Keys = "";
        public string Pwd = "";
        public string AuthUser = "";
        public NodeItem(string keys, string pwd, string user)
        {
            Keys = keys;
            Pwd = pwd;
            AuthUser = user;
        }
        public override string ToString()
        {
            return Keys;
        }
    }
	
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ComboBox))]
    public class ComboBoxEx : ComboBox
    {
        [DllImport("user32.dll ", EntryPoint = "GetWindowDC")]
        static extern IntPtr GetWindowDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll ", EntryPoint = "ReleaseDC")]
        static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        /// <summary>
        /// With owner-draw fixed mode, OnDrawItem paints every row, and DropDownList allows
        /// choosing only from the items.
        /// </summary>
        public ComboBoxEx() : base()
        {
            DoubleBuffered = true;

            base.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;

            DrawItem += OnDrawItem;
        }

        void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is negative when there is no item to paint, for example in an empty list, so
            // nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }
            Rectangle r;
            if ((e.State & DrawItemState.Selected) != 0)
            {
                var brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.FromArgb(255, 251, 237), Color.FromArgb(255, 236, 181), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                // The highlight starts 2 px from the left and is shrunk by 5 px in width and 1 px
                // in height, so the 1 px outline drawn next stays inside the row.
                Rectangle rect = new Rectangle(2, e.Bounds.Y, e.Bounds.Width - 5, e.Bounds.Height - 1);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();

                var pen = new Pen(Color.FromArgb(229, 195, 101));
                e.Graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }
            else
            {
                var brush = new SolidBrush(Color.FromArgb(255, 255, 255));
                e.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();
            }

            // Default text area for items without an image: 2 px from the left and 1 px below the
            // row top.
            r = new Rectangle(2, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 2);
            if (Items[e.Index] is clsCbbItem item)
            {
                var img = item.Img;
                if (img != null)
                {
                    // The icon box is fixed at x=6, 3 px below the row top, and is 16x16.
                    Rectangle rect = new Rectangle(6, e.Bounds.Y + 3, 16, 16);
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                    e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    e.Graphics.DrawImage(img, rect);

                    // The text starts 2 px right of the icon; the icon ends at x=22, so the text
                    // starts at x=24.
                    r = new Rectangle(rect.Right + 2, rect.Y, e.Bounds.Width - rect.Width, e.Bounds.Height - 2);
                }
            }
            else if (Items[e.Index] is ComboPopupItem itemEx)
            {
                var img = itemEx.Image;
                if (img != null)
                {
                    Rectangle rect = new Rectangle(6, e.Bounds.Y + 3, 16, 16);
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                    e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    e.Graphics.DrawImage(img, rect);

                    r = new Rectangle(rect.Right + 2, rect.Y, e.Bounds.Width - rect.Width, e.Bounds.Height - 2);
                }
                else
                {
                    // A ComboPopupItem with no image moves its text down 3 px instead of 1.
                    r = new Rectangle(2, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height - 2);
                }
            }

            string text = Items[e.Index].ToString();
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            // The text uses a font one point smaller than the control's font; this font and the
            // format are made for each row and disposed after drawing.
            Font font = new Font(this.Font.FontFamily, this.Font.Size - 1);
            e.Graphics.DrawString(text, font, Brushes.Black, r, sf);
            font.Dispose();
            sf.Dispose();
        }

        public void AddItem(string text, string tag, Image ico)
        {
            this.Items.Add(new clsCbbItem(text, tag, ico));
        }

        public void AddItem(string text, string tag, string ImagePath)
        {
            // The image loaded from the file stays with the item so it can be drawn later.
            var img = Image.FromFile(ImagePath);
            this.Items.Add(new clsCbbItem(text, tag, img));
        }
		
        protected override void WndProc(ref Message m)
        {
            // The base painting runs first, so the border drawn below ends up on top of it.
            base.WndProc(ref m);   //调用基类函数

            if (m.Msg == WinConst.WM_PAINT || m.Msg == WinConst.WM_CTLCOLOREDIT)  //重绘控件边框的消息
            {
                // The window DC covers the whole control, so the border runs from (0,0) to the
                // control's full width and height.
                IntPtr hdc = GetWindowDC(m.HWnd);  //获得该控件的hdc
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    ControlPaint.DrawBorder(g,
                        new Rectangle(0, 0, this.Width, this.Height), SkinHelp.DefalutBorderColor, ButtonBorderStyle.Solid);
                }
                // The DC is released after drawing; the early return above happens only when no DC
                // was obtained.
                ReleaseDC(m.HWnd, hdc); //释放资源
            }
        }
    }
}
