/*
 * Draws fixed 130x26 tabs itself, each with an optional 16-pixel icon, its text and, when enabled,
 * a gray cross; releasing the mouse on that cross removes the page. GetCloseRect serves both
 * painting and hit-testing, so the drawn cross and the clickable area match. Pages that aren't
 * ChromeTabPage get text only and cannot be closed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 带图标与关闭按钮的选项卡控件
    /// </summary>
    [ToolboxBitmap(typeof(TabControl))]
    public class ChromeTabControl : TabControl
    {
        public ChromeTabControl()
        {
            // TabPages is declared new and set only here, so code using the control as a plain
            // TabControl still reaches the base collection.
            TabPages = new CustomTabPageCollection(this);
            DrawMode = TabDrawMode.OwnerDrawFixed;
            SizeMode = TabSizeMode.Fixed;
            ItemSize = new Size(130, 26);
        }

        /// <summary>
        /// 选项卡集合
        /// </summary>
        public new CustomTabPageCollection TabPages { get; }

        /// <summary>
        /// 选项卡上关闭按钮的区域
        /// </summary>
        private Rectangle GetCloseRect(int index)
        {
            Rectangle r = GetTabRect(index);
            // A 12x12 box starting 18 pixels left of the tab's right edge and centered vertically:
            // a tab at Y 0 with height 26 puts it at Y 7.
            return new Rectangle(r.Right - 18, r.Y + (r.Height - 12) / 2, 12, 12);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Rectangle r = GetTabRect(e.Index);
            e.Graphics.FillRectangle(e.Index == SelectedIndex ? Brushes.White : SystemBrushes.Control, r);
            ChromeTabPage page = TabPages[e.Index] as ChromeTabPage;
            int x = r.X + 4;
            if (page != null && page.Icon != null)
            {
                e.Graphics.DrawImage(page.Icon, new Rectangle(x, r.Y + (r.Height - 16) / 2, 16, 16));
                x += 20;
            }
            int right = r.Right - 4;
            if (page != null && page.CloseButtomVisible)
            {
                Rectangle c = GetCloseRect(e.Index);
                using (Pen pen = new Pen(Color.Gray, 2))
                {
                    e.Graphics.DrawLine(pen, c.Left + 2, c.Top + 2, c.Right - 2, c.Bottom - 2);
                    e.Graphics.DrawLine(pen, c.Right - 2, c.Top + 2, c.Left + 2, c.Bottom - 2);
                }
                // Ends the text area 2 pixels before the cross, so EndEllipsis shortens long
                // titles instead of drawing under it.
                right = c.Left - 2;
            }
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, new Rectangle(x, r.Y, right - x, r.Height), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < TabPages.Count; i++)
            {
                ChromeTabPage page = TabPages[i] as ChromeTabPage;
                if (page != null && page.CloseButtomVisible && GetCloseRect(i).Contains(e.Location))
                {
                    TabPages.Remove(page);
                    SelectedTab?.Show();
                    // Returns after the first hit, since removal shifts the indices the loop is
                    // walking.
                    return;
                }
            }
        }
    }
}
