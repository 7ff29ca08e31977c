/*
 * Wraps text character by character to the control's width and sets the height to the line count
 * times Font.Height plus LineDistance. GetLines does the wrapping for both FitHeight and OnPaint,
 * so the painted lines match the height; text, font, size or spacing changes refit it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 可设行距的多行标签，文字按宽度自动换行，高度随内容变化
    /// </summary>
    [ToolboxBitmap(typeof(Label))]
    public class LabelTx : Label
    {
        private int _LineDistance = 0;
        /// <summary>
        /// 行距
        /// </summary>
        public int LineDistance
        {
            get { return _LineDistance; }
            set { _LineDistance = value; FitHeight(); }
        }

        private const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;

        private List<string> GetLines()
        {
            List<string> lines = new List<string>();
            // Carriage returns are dropped so CRLF and LF break the same way; an empty paragraph
            // still yields one empty line.
            foreach (string para in Text.Replace("\r", "").Split('\n'))
            {
                string line = "";
                foreach (char c in para)
                {
                    // Measures the line with the next character added: at width 30 with 12-pixel
                    // characters, ab is 24 and fits, abc is 36, so ab is emitted and c starts a
                    // new line. The length check keeps a single too-wide character on its own line
                    // instead of emitting an empty one.
                    if (line.Length > 0 && TextRenderer.MeasureText(line + c, Font, Size.Empty, flags).Width > Width)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    line += c;
                }
                lines.Add(line);
            }
            return lines;
        }

        private void FitHeight()
        {
            int h = GetLines().Count * (Font.Height + LineDistance);
            // Setting Height raises OnSizeChanged, which calls back here; the height then already
            // matches, so the repeat stops after one round.
            if (Height != h)
            {
                Height = h;
            }
            Invalidate();
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int y = 0;
            foreach (string line in GetLines())
            {
                TextRenderer.DrawText(e.Graphics, line, Font, new Point(0, y), ForeColor, flags);
                y += Font.Height + LineDistance;
            }
        }
    }
}
