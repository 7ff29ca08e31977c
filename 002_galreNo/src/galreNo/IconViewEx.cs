/*
 * Extends ListView into an owner-drawn tile view where each tile shows a scaled icon, an optional
 * corner badge and a bottom text band. IconSize and TextHeight together fix TileSize, and DrawIcon
 * and DrawText lay out inside that square using the same two values. OnDrawItem paints each item
 * by running DrawSelectedBackground, then DrawIcon with the item's IItemInfo image or the default
 * Icon, then DrawText. Selection colours are held in fields that the drawing code reads directly.
 * WndProc also raises HScroll and VScroll events when the list scrolls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 扩展的IconView
    /// </summary>
    public class IconViewEx : ListView
    {
        #region Static Fields

        private const int LVM_FIRST = 0x1000;

        /// <summary>
        /// List-view message for setting icon spacing: 0x1000 + 53 = 0x1035.
        /// </summary>
        private const int LVM_SETICONSPACING = LVM_FIRST + 53;

        #endregion


        #region 显示图标和大小

        /// <summary>
        /// Defaults give a tile side of 64 + 20 + 16 = 100, matching the TileSize set in the
        /// constructor.
        /// </summary>
        private int iconsize = 64;
        private int textheight = 20;

        /// <summary>
        /// 是否显示图标
        /// </summary>
        [Description("是否显示图标")]
        public bool IsDrawIcon { get; set; } = true;

      

        /// <summary>
        /// 标签图标列表
        /// </summary>
        public List<Image> BadgeListImage { get; set; }=new List<Image>();
        #endregion

        #region 选择项

        /// <summary>
        /// Selected tiles get a vertical gradient from the start colour to the end colour, outlined
        /// in the border colour.
        /// </summary>
        private Color _SelectedStartBackColor = Color.FromArgb(255, 251, 237);
        private Color _SelectedEndBackColor = Color.FromArgb(255, 236, 181);
        private Color _SelectedBorderColor = Color.FromArgb(229, 195, 101);
        private Color _SelectedForeColor = Color.Black;

        #endregion


        #region 构造和基本方法

        /// <summary>
        /// 设置图标间隔
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetInterval(int x, int y)
        {
            // Packs x into the low 16 bits and y into the high 16 bits, so SetInterval(5, 5) sends
            // 327685. Reading Handle creates the window if it does not exist yet.
            SendMessage(Handle, LVM_SETICONSPACING, 0, y * 65536 + x);
            Refresh();
        }
        
        #endregion

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        #region 构造和基本方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public IconViewEx()
        {
            // OwnerDraw routes every item through OnDrawItem; double buffering reduces flicker
            // during repaints.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            OwnerDraw = true;
            TileSize = new Size(100, 100);
            View = View.Tile;
            MultiSelect = false;
            SetInterval(5, 5);
        }

        /// <summary>
        /// 图标大小
        /// </summary>
        [Description("图标大小")]
        public int IconSize
        {
            get { return iconsize; }
            set
            {
                if (value == iconsize) return;
                // Valid range is 15 to 512; anything else falls back to 64, so 10 or 600 both give
                // 64.
                if (value > 14 && value <= 512)
                    iconsize = value;
                else
                    iconsize = 64;

                // The tile stays square. For example, IconSize 128 with TextHeight 20 gives a
                // 164x164 tile.
                TileSize = new Size(iconsize + textheight + 16, iconsize + textheight + 16);
            }
        }

        /// <summary>
        /// 文本显示高度(从底部算起)
        /// </summary>
        [Description("文本显示高度(从底部算起)")]
        public int TextHeight
        {
            get { return textheight; }
            set
            {
                if (value == textheight) return;
                // Valid range is 6 to 100; anything else falls back to 20.
                if (value > 5 && value <= 100)
                    textheight = value;
                else
                    textheight = 20;

                TileSize = new Size(iconsize + textheight + 16, iconsize + textheight + 16);
            }
        }

        /// <summary>
        /// 默认图标
        /// </summary>
        [Description("默认图标")]
        public Image Icon { get; set; }

        /// <summary>
        /// 是否显示网格线
        /// </summary>
        [Description("是否显示网格线")]
        public bool IsDrawGridLines { get; set; }

        /// <summary>
        /// 自绘控件项
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // The tile is TileSize from the item's corner. Mono's tile bounds cover only the label,
            // so e.Bounds.Size is not used.
            Rectangle tempRect = new Rectangle(e.Bounds.Location, TileSize);
            Graphics g = e.Graphics;

            //绘制选择框
            DrawSelectedBackground(e, g, tempRect);

            int iconHeight = 0;
            // Items whose Tag is not an IItemInfo, or has no image, use the shared Icon with badge
            // index -1, which draws no badge.
            if (IsDrawIcon)
            {
                //绘制图标
                var tag = e.Item.Tag as Interface.IItemInfo;
                if (tag == null || tag.Image == null)
                    iconHeight = DrawIcon(g, tempRect, Icon,e.Item.BackColor,-1).Height;
                else
                    iconHeight = DrawIcon(g, tempRect, tag.Image, e.Item.BackColor, tag.BadgeImageIndex).Height;
            }

            //绘制文本
            if (!string.IsNullOrEmpty(e.Item.Text))
            {
                DrawText(e, g, tempRect, iconHeight);
            }
        }

        /// <summary>
        /// 选择项的背景开始颜色
        /// </summary>
        [Description("选择项的背景开始颜色")]
        public Color SelectedStartBackColor
        {
            get { return _SelectedStartBackColor; }
            set
            {
                _SelectedStartBackColor = value;
                // Refresh repaints at once, so a colour change shows without waiting for the next
                // paint.
                Refresh();
            }
        }

        /// <summary>
        /// 选择项的背景结束颜色
        /// </summary>
        [Description("选择项的背景结束颜色")]
        public Color SelectedEndBackColor
        {
            get { return _SelectedEndBackColor; }
            set
            {
                _SelectedEndBackColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// 选择项的边框颜色
        /// </summary>
        [Description("选择项的边框颜色")]
        public Color SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set
            {
                _SelectedBorderColor = value;
                Refresh();
            }
        }


        /// <summary>
        /// 选择项的字体颜色
        /// </summary>
        [Description("选择项的字体颜色")]
        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set
            {
                _SelectedForeColor = value;
                Refresh();
            }
        }




        #endregion

     

        #region 获取当前可视的第一个项目的索引

        /// <summary>
        /// 获取当前可视的第一个项目的索引
        /// </summary>
        /// <returns></returns>
        public int GetFirstVisibleIndex()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle r = Items[i].Bounds;
                // Bounds are client coordinates, so items scrolled off the top or left end at or
                // before 0. A partly visible item counts. Returns -1 when nothing qualifies.
                if (r.Right > 0 && r.Bottom > 0)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region 私有方法

        private void DrawSelectedBackground(DrawListViewItemEventArgs e, Graphics g, Rectangle r)
        {
            if (e.Item.Selected)
            {
                Rectangle rect = r;
                // Shrinking by one pixel keeps the outline inside the tile: a 100x100 tile gets a
                // 98x98 box offset by 1.
                rect.Inflate(-1, -1);

                var brush = new LinearGradientBrush(rect, _SelectedStartBackColor,
                    _SelectedEndBackColor, LinearGradientMode.Vertical);

                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();

                var pen = new Pen(_SelectedBorderColor);
                e.Graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }
        }

        /// <summary>
        /// 绘制图标
        /// </summary>
        /// <param name="g"></param>
        /// <param name="r"></param>
        /// <param name="image"></param>
        /// <param name="backColor"></param>
        /// <param name="BadgeImageIndex"></param>
        /// <returns>实际大小</returns>
        private Size DrawIcon(Graphics g, Rectangle r, Image image, Color backColor, int BadgeImageIndex)
        {
            // With no image nothing is drawn and the reported size is empty.
            if (image == null) return Size.Empty;
            //初始位置
            int x = r.X + (r.Width - iconsize) / 2;
            // Centres a square icon slot above the text band: in a 100x100 tile with icon 64 and
            // text 20, x is offset 18 and y is offset (100 - 20 - 64) / 2 = 8.
            int y = r.Y + (r.Height - textheight - iconsize) / 2;
            // 图标区域矩形
            Rectangle iconRect = new Rectangle(new Point(x, y), new Size(iconsize, iconsize));
            //调整绘制图标的位置和大小
            if (image.Width > image.Height)
            {
                // Wide images keep the full width and shrink in height, then shift down to stay
                // centred: a 200x100 image gets height 32 and moves down 16.
                iconRect.Height = (int)((double)image.Height / image.Width * iconRect.Width);
                y += (iconsize - iconRect.Height) / 2;
            }
            else
            {
                // Tall or square images keep full height and shrink in width, then shift right to
                // stay centred.
                iconRect.Width = (int)((double)image.Width / image.Height * iconRect.Height);
                x += (iconsize - iconRect.Width) / 2;
            }

            iconRect.X = x;
            iconRect.Y = y;


            //绘制图标
            g.DrawImage(image, iconRect);

            //绘制图标右上角的标签图标
            if (BadgeImageIndex >= 0 && BadgeImageIndex < BadgeListImage.Count) //特定的BadgeImageIndex，会导致设计器不能正常显示，故此代码只在赋值BadgeListImage 后才起作用
            {
                var badgeimage = BadgeListImage[BadgeImageIndex];
                if (badgeimage != null)
                {
                    // The badge is one fifth of the drawn icon width, placed at its top-right
                    // corner: a 64-wide icon gets a 12x12 badge offset 48 from its left.
                    int _w = iconRect.Width / 5;
                    Rectangle badgeRect = new Rectangle(iconRect.Left + _w * 4, iconRect.Top, _w, _w);
                    g.DrawImage(badgeimage, badgeRect);
                }
            }
            return iconRect.Size;
        }

        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="e">项目绘制事件参数</param>
        /// <param name="g">图形表面对象</param>
        /// <param name="r">项目区域矩形</param>
        /// <param name="paddingHeight">填充高度</param>
        private void DrawText(DrawListViewItemEventArgs e, Graphics g, Rectangle r, int paddingHeight)
        {
            TextFormatFlags flags = GetFormatFlags(HorizontalAlignment.Center);
            Rectangle d = new Rectangle(r.Location,r.Size);
            // The text occupies the bottom TextHeight pixels of the tile: with a 100 tile and
            // height 20 it spans offsets 80 to 100.
            d.Y = r.Y + r.Height - textheight;
            d.Height = textheight;

            //直接用垂直居中，否则带下标，如y，没法垂直居中
            TextRenderer.DrawText(g, e.Item.Text, e.Item.Font, d,
                e.Item.Selected ? SelectedForeColor : e.Item.ForeColor, flags);
        }


        private TextFormatFlags GetFormatFlags(HorizontalAlignment align)
        {
            // Ellipsis trims long labels, and vertical centring is applied whatever the horizontal
            // choice.
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
            switch (align)
            {
                //居中
                case HorizontalAlignment.Center:
                    flags = flags | TextFormatFlags.HorizontalCenter;
                    break;
                //居右
                case HorizontalAlignment.Right:
                    flags = flags | TextFormatFlags.Right;
                    break;
                //居左
                case HorizontalAlignment.Left:
                    // Default adds no flag, so left alignment is simply the base flags.
                    flags = flags | TextFormatFlags.Default;
                    break;
            }
            return flags;
        }

        #endregion

        #region 当滚动条滚动时发生

        /// <summary>
        /// 水平滚动条滚动事件
        /// </summary>
        [Description("水平滚动条滚动事件")]
        public event EventHandler HScroll;

        /// <summary>
        /// 垂直滚动条滚动事件
        /// </summary>
        [Description("垂直滚动条滚动事件")]
        public event EventHandler VScroll;

        private const int WM_HSCROLL = 0x0114; //水平滚动条消息
        private const int WM_VSCROLL = 0x0115; //垂直滚动条消息

        /// <summary>
        /// 窗口过程
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL) //如果滚动条滚动则引发引发滚动条滚动事件
            {
                // The events fire before base.WndProc processes the message, so handlers run
                // before the control has applied this scroll.
                if (m.Msg == WM_HSCROLL) HScroll?.Invoke(this, new EventArgs());
                if (m.Msg == WM_VSCROLL) VScroll?.Invoke(this, new EventArgs());
            }
            base.WndProc(ref m);
        }

        #endregion
    }
}
