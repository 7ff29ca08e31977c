/*
 * Changes two mouse behaviours of a toolbar by filtering window messages. SuppressHighlighting, on
 * by default, drops mouse moves while the window lacks focus, so buttons don't light up.
 * ClickThrough, off by default, lets the click that activates the window also press a button.
 */
using System;
using System.Windows.Forms;

namespace galreNo
{
    public class ToolStripEx : ToolStrip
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
                if (this.TopLevelControl != null)
                {
                    if (!this.TopLevelControl.ContainsFocus)
                    {
                        return;
                    }
                }
            }

            base.WndProc(ref m);

            // The base handler answered activate and discard; plain activate passes the first
            // click on to the button.
            if (m.Msg == WinConst.WM_MOUSEACTIVATE && this.clickThrough)
            {
                if (m.Result == new IntPtr(WinConst.MA_ACTIVATEANDEAT))
                {
                    m.Result = new IntPtr(WinConst.MA_ACTIVATE);
                }
            }
        }
    }
}
