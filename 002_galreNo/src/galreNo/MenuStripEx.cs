/*
 * Changes two mouse behaviours of a menu strip by filtering window messages. When
 * SuppressHighlighting is on (the default), mouse moves are dropped while the window doesn't hold
 * the focus. When ClickThrough is on, the click that activates the window also reaches the strip.
 */
using System;
using System.Windows.Forms;

namespace galreNo
{
    public class MenuStripEx : MenuStrip
    {
        private bool suppressHighlighting = true;

        private bool clickThrough = false;

        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        public bool SuppressHighlighting
        {
            get { return suppressHighlighting; }
            set { suppressHighlighting = value; }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WinConst.WM_MOUSEMOVE && suppressHighlighting)
            {
                if (this.TopLevelControl != null && !this.TopLevelControl.ContainsFocus)
                {
                    return;
                }
            }

            base.WndProc(ref m);

            if (m.Msg == WinConst.WM_MOUSEACTIVATE && this.clickThrough)
            {
                // The base handler asked to activate and discard the click; answering plain
                // activate lets that first click go on to the item.
                if (m.Result == new IntPtr(WinConst.MA_ACTIVATEANDEAT))
                {
                    m.Result = new IntPtr(WinConst.MA_ACTIVATE);
                }
            }
        }
    }
}
