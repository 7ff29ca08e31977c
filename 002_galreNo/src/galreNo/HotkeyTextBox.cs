/*
 * Implements a hotkey-capture box that records a modifier set plus one key from keyboard input and
 * paints it as text beside a clear glyph at its right edge. Key presses flow through OnKeyDown
 * into m_Modifiers and m_Key. T_Modifiers and T_Key translate between that Keys form and an
 * integer-bit form, and their setters refresh tmpText through UpdateText for OnPaint. LoadHotKey
 * and SaveHotKey convert to and from a "modifiers+key" string, and the Text and HotKey properties
 * route through them. Mouse handlers track hover state separately for the whole box and for the
 * clear area; the clear area also resets the hotkey when pressed.
 */
using quadaDex;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// HotkeyTextBox
    /// </summary>
    [ToolboxBitmap(typeof(TextBox)),
     Description("热键文本框,支持设置热键")]
    public class HotkeyTextBox : UserControl, IMessageFilter
    {
        /// <summary>
        /// Modifiers are held as Keys flags; T_Modifiers exposes them as integer bits.
        /// </summary>
        private Keys m_Modifiers;
        private Keys m_Key;
        /// <summary>
        /// Display string painted by OnPaint; UpdateText or the failed-hotkey case in OnKeyUp
        /// rewrites it.
        /// </summary>
        private string tmpText = "";
        /// <summary>
        /// Hover state of the whole box, which picks the border colour; _ClearBtnState picks the
        /// clear glyph colour.
        /// </summary>
        private ControlState _controlState;
        private ControlState _ClearBtnState;
      
        /// <summary></summary>
        public HotkeyTextBox()
        {
            InitializeComponent();
            this.BackColor = Color.White;
        }
        /// <summary></summary>
        public Rectangle ClearBtnRect
        {
            get
            {
                // A square cell at the right edge, inset by one pixel: at the default 288x35 size
                // this is (252, 1, 34, 33).
                return new Rectangle(Width - Height - 1, 1, Height - 1, Height - 2);
            }
        }
        /// <summary></summary>
        public Rectangle HotKeyTextRect
        {
            get
            {
                // Everything left of the clear cell; at 288x35 this is (0, 0, 251, 35), so text
                // never overlaps the glyph.
                return new Rectangle(0, 0, Width - Height - 2, Height);
            }
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press inside the clear cell empties both modifier and key, as BtnClear_Click does.
            if (ClearBtnRect.Contains(e.Location))
            {
                m_Modifiers = Keys.None;
                m_Key = Keys.None;
                UpdateText();
            }
            base.OnMouseDown(e);
        }
        internal ControlState ControlState
        {
            get { return _controlState; }
            set
            {
                // Repaints only on a real change, so repeated mouse events with the same state
                // cost no redraw.
                if (_controlState != value)
                {
                    _controlState = value;
                    Invalidate();
                }
            }
        }
        internal ControlState ClearBtnState
        {
            get { return _ClearBtnState; }
            set
            {
                if (_ClearBtnState != value)
                {
                    _ClearBtnState = value;
                    Invalidate();
                }
            }
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {

            base.OnMouseUp(e);
            // Only a single left click re-evaluates hover, using whether the release point is
            // still inside the control.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                if (ClientRectangle.Contains(e.Location))
                    ControlState = ControlState.Hover;
                else
                    ControlState = ControlState.Normal;
            }
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            // Both states drop to Normal on leave and on focus loss, so no hover colour stays
            // painted.
            ControlState = ControlState.Normal;
          
            this.ClearBtnState = ControlState.Normal;
            base.OnMouseLeave(e);
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            ControlState = ControlState.Normal;
            ClearBtnState = ControlState.Normal;
            base.OnLostFocus(e);
        }
  
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Tracks entry into and exit from the clear cell so the glyph switches to the
            // highlight colour only while the pointer is over it.
            if (this.ClearBtnRect.Contains(e.Location))
            {
                if (this.ClearBtnState != ControlState.Hover)
                {
                    ClearBtnState = ControlState.Hover;
                    Invalidate();
                }
            }
            else
            {
                if (ClearBtnState == ControlState.Hover)
                {
                    ClearBtnState = ControlState.Normal;
                    Invalidate();
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // One format object is shared: centred for the glyph, then switched to left alignment
            // for the text, with ellipsis trimming and no wrapping for long hotkey names.
            StringFormat drawFormat = new StringFormat();
            drawFormat.Trimming = StringTrimming.EllipsisCharacter;
            drawFormat.FormatFlags = StringFormatFlags.NoWrap;
            drawFormat.LineAlignment = StringAlignment.Center;
            drawFormat.Alignment = StringAlignment.Center;
            Pen pen = new Pen(ClearBtnState == ControlState.Hover ? Color.FromArgb(43, 141, 225) : ForeColor, 1f);
            GraphicsPath path = MGdu.WinFormUI.MyGraphics.GraphicsPathHelper.CreateCloseFlagPath(ClearBtnRect);
            e.Graphics.DrawPath(pen, path);
            path.Dispose();
            pen.Dispose();

            drawFormat.Alignment = StringAlignment.Near;
            SolidBrush brush = new SolidBrush(ForeColor);
            // The leading space gives the text a small gap from the left border.
            e.Graphics.DrawString(" " + tmpText, Font, brush, HotKeyTextRect, drawFormat);
            brush.Dispose();
            drawFormat.Dispose();


            // The border is drawn last so it sits on top of anything painted near the edges.
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, this.ControlState == ControlState.Hover ? Color.FromArgb(43, 141, 225) : SkinHelp.DefalutBorderColor, ButtonBorderStyle.Solid);
        }
        /// <summary></summary>
        ~HotkeyTextBox()
        {
        }

        /// <summary></summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public bool PreFilterMessage(ref Message m)
        {
            // Returning false lets every message continue to its normal target.
            return false;
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 获取和设置组合框中的文本。
        /// </summary>
        [Description("此属性无效")]
        public string Text
        {
            get { return tmpText; }
            set
            {
                // Assigning text parses it as a hotkey, so Text returns the formatted display
                // string, not the value assigned.
                LoadHotKey(value);
                Invalidate();
            }
        }
        /// <summary>
        /// 加载热键
        /// </summary>
        /// <param name="hotkey"></param>
        public void LoadHotKey(string hotkey)
        {
            // Starts cleared, so input matching no branch, or a null string whose Split throws
            // into the catch, leaves no hotkey.
            T_Modifiers = 0;
            T_Key = Keys.None;
            try
            {
                string[] configParams = hotkey.Split('+');
                // Purely numeric forms come from SaveHotKey: "65" means no modifiers with key 65,
                // and "6+65" means modifier bits 6 (Ctrl plus Shift) with key 65.
                if (configParams.Length == 1 && configParams[0].IsInt())
                {
                    T_Modifiers = 0;
                    T_Key = (Keys)configParams[0].ToInt(0);
                }
                else if (configParams.Length == 2 && configParams[0].IsInt() && configParams[1].IsInt())
                {
                    T_Modifiers = configParams[0].ToInt(0);
                    T_Key = (Keys)configParams[1].ToInt(0);
                }
                else if (configParams.Length <= 4)
                {
                    String modifiers = "+";
                    for (int i = 0; i < configParams.Length - 1; i++)
                    {
                        modifiers += configParams[i] + "+";
                    }

                    m_Modifiers = Keys.None;
                    if (modifiers.IndexOfEx("+ctrl+") >= 0)
                    {
                        m_Modifiers |= Keys.Control;
                    }
                    if (modifiers.IndexOfEx("+alt+") >= 0)
                    {
                        m_Modifiers |= Keys.Alt;
                    }
                    if (modifiers.IndexOfEx("+shift+") >= 0)
                    {
                        m_Modifiers |= Keys.Shift;
                    }
                    if (modifiers.IndexOfEx("+win+") >= 0)
                    {
                        m_Modifiers |= Keys.LWin;
                    }
                    Keys key;
                    // If the key name fails to parse, the key stays None while the modifiers found
                    // are kept.
                    if (Enum.TryParse(configParams[configParams.Length - 1], out key))
                    {
                        T_Key = key;
                    }

                    UpdateText();
                }
            }
            catch
            {

            }
            UpdateText();
        }

        private void UpdateText()
        {
            // Formatting goes through SysFuns.HotkeyValue using the integer modifier bits and the
            // key's integer value.
            SysFuns.HotkeyValue value = new SysFuns.HotkeyValue(T_Modifiers, (int)T_Key);
            tmpText = value.ToString();

            Invalidate(); //重绘

        }
        /// <summary>
        /// 保存热键
        /// </summary>
        /// <returns></returns>
        public string SaveHotKey()
        {
            // An empty key saves as "0+0" whatever modifiers are held.
            if (T_Key == Keys.None) return "0+0";

            // For example, Ctrl+Shift+A gives "6+65": 2 | 4 for the modifiers, then the integer
            // value of Keys.A.
            return T_Modifiers + "+" + ((int)T_Key);
        }
        /// <summary>
        /// 是否有热键
        /// </summary>
        public bool HaveHotKey
        {
            get
            {
                return m_Key != Keys.None || (T_Modifiers == 0 && (int)T_Key > 'A' && (int)T_Key < 'Z');
            }
        }
        /// <summary>
        /// 热键
        /// </summary>
        public string HotKey
        {
            get { return SaveHotKey(); }
            set { LoadHotKey(value); }
        }
        /// <summary>
        /// 功能键
        /// </summary>
        [Description("功能键")]
        public int T_Modifiers
        {
            get
            {
                // Bit mapping: Alt 1, Control 2, Shift 4, Win 8. Ctrl+Alt therefore reads as 3.
                int m_Value = 0;
                if ((m_Modifiers & Keys.Alt) != 0)
                {
                    m_Value |= 0x0001;
                }
                if ((m_Modifiers & Keys.Control) != 0)
                {
                    m_Value |= 0x0002;
                }
                // Shift is also recognised when the key-code part of m_Modifiers is LShiftKey or
                // RShiftKey, not only via the Shift flag.
                if ((m_Modifiers & Keys.Shift) != 0 ||
                    (m_Modifiers & Keys.KeyCode) == Keys.LShiftKey ||
                    (m_Modifiers & Keys.KeyCode) == Keys.RShiftKey)
                {
                    m_Value |= 0x0004;
                }
                if ((m_Modifiers & Keys.LWin) != 0 ||
                    (m_Modifiers & Keys.RWin) != 0)
                {
                    m_Value |= 0x0008;
                }
                return m_Value;
            }
            set
            {
                // Rebuilds the flags from scratch, so bits outside 1, 2, 4 and 8 are ignored and
                // Win always maps to LWin.
                m_Modifiers = Keys.None;
                if ((value & 0x0001) != 0)
                {
                    m_Modifiers |= Keys.Alt;
                }
                if ((value & 0x0002) != 0)
                {
                    m_Modifiers |= Keys.Control;
                }
                if ((value & 0x0004) != 0)
                {
                    m_Modifiers |= Keys.Shift;
                }
                if ((value & 0x0008) != 0)
                {
                    m_Modifiers |= Keys.LWin;
                }
                UpdateText();
            }
        }
        /// <summary>
        /// 热键按键
        /// </summary>
        [Description("热键按键")]
        public Keys T_Key
        {
            get { return m_Key; }
            set
            {
                m_Key = value;
                UpdateText();
            }
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            SysFuns.HotkeyValue value;
            // A press of only Shift, Ctrl or Alt, or a zero key code, records the modifiers with
            // no key yet, so the display updates while the user builds the combination.
            if (e.KeyCode == Keys.ShiftKey ||
                e.KeyCode == Keys.ControlKey ||
                e.KeyCode == Keys.Menu || //ALT
                (int)e.KeyCode == 0)
            {
                value = new SysFuns.HotkeyValue(e.Modifiers, Keys.None);
            }
            else
            {
                value = new SysFuns.HotkeyValue(e.Modifiers, e.KeyCode);
            }
            m_Modifiers = value.Modifiers;
            m_Key = value.KeyCode;
            // The Text setter then re-parses the formatted string through LoadHotKey, so the
            // stored keys end up as whatever that parse yields.
            this.Text = value.ToString();
            // Marked handled so the keystroke is not also processed as ordinary input.
            e.Handled = true;
            base.OnKeyDown(e);
        }
        /// <summary></summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing keys while only modifiers are held drops them and shows an error message
            // in place of the hotkey text.
            if (m_Modifiers != Keys.None && m_Key == Keys.None)
            {
                m_Modifiers = Keys.None;
                tmpText = "错误的热键";
                Invalidate();
            }
            e.Handled = false;
            base.OnKeyUp(e);
        }
        /// <summary></summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            m_Modifiers = Keys.None;
            m_Key = Keys.None;
            UpdateText();
        }

        private void CtlHotkey_Paint(object sender, PaintEventArgs e)
        {
        }

        private void BtnClear_KeyDown(object sender, KeyEventArgs e)
        {
            // Forwards to this control's own handler so the same capture logic runs.
            OnKeyDown(e);
        }

        private void BtnClear_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }


        #region 组件设计器生成的代码
        /// <summary></summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only on an explicit dispose.
            if( disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HotkeyTextBox
            // 
            this.DoubleBuffered = true;
            this.Name = "HotkeyTextBox";
            this.Size = new System.Drawing.Size(288, 35);
      
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CtlHotkey_Paint);
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        #endregion
    }
}
