/*
 * A read-only text box that records a key combination as the user presses it. OnKeyDown stores the
 * modifiers and key into m_Modifiers and m_Key and shows them through SysFuns.HotkeyValue.
 * T_Modifiers exposes the modifiers as a small bit set and T_Key exposes the key. Setting either
 * one rebuilds the shown text from both fields, so they can be assigned in any order.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace galreNo
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [Description("热键文本框,支持设置热键")]
    public class RyHotkey : TextBox
    {
        /// <summary>
        /// The modifier flags as Keys values; T_Modifiers converts them to and from bits.
        /// </summary>
        private Keys m_Modifiers;
        private Keys m_Key;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The base box is made read-only so typed characters are not inserted; only OnKeyDown
        /// changes the text.
        /// </summary>
        public RyHotkey()
        {
            this.InitializeComponent();
            base.ReadOnly = true;
            base.BackColor = Color.White;
        }

        [Description("此属性无效")]
        public new bool Multiline
        {
            get { return false; }
        }

        [Description("此属性无效")]
        public new bool ReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The setter discards every value, so outside code cannot overwrite the captured
        /// combination; the shown text is only set through base.Text.
        /// </summary>
        [Description("此属性无效")]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Bit layout: Alt=1, Control=2, Shift=4, Win=8. For example, Control+Shift gives 2|4 = 6.
        /// </summary>
        [Description("功能键")]
        public int T_Modifiers
        {
            get
            {
                int num = 0;
                if ((this.m_Modifiers & Keys.Alt) != Keys.None)
                    num |= 1;
                if ((this.m_Modifiers & Keys.Control) != Keys.None)
                    num |= 2;
                // Shift also counts when the stored key-code part is the left or right Shift key.
                if ((((this.m_Modifiers & Keys.Shift) != Keys.None) || ((this.m_Modifiers & Keys.KeyCode) == Keys.LShiftKey)) || ((this.m_Modifiers & Keys.KeyCode) == Keys.RShiftKey))
                    num |= 4;
                if (((this.m_Modifiers & Keys.LWin) != Keys.None) || ((this.m_Modifiers & Keys.RWin) != Keys.None))
                    num |= 8;
                return num;
            }
            set
            {
                // Starts from Keys.None so bits cleared in value drop the matching modifiers. A
                // Win bit always maps back to LWin.
                this.m_Modifiers = Keys.None;
                if ((value & 1) != 0)
                    this.m_Modifiers |= Keys.Alt;
                if ((value & 2) != 0)
                    this.m_Modifiers |= Keys.Control;
                if ((value & 4) != 0)
                    this.m_Modifiers |= Keys.Shift;
                if ((value & 8) != 0)
                    this.m_Modifiers |= Keys.LWin;

                // The text is rebuilt from the new modifiers and the current m_Key.
                SysFuns.HotkeyValue objHV = new SysFuns.HotkeyValue(m_Modifiers, m_Key);
                base.Text = objHV.ToStr();
            }
        }

        [Description("热键按键")]
        public Keys T_Key
        {
            get
            {
                return this.m_Key;
            }
            // The setter keeps m_Modifiers and reformats the text with the new key.
            set
            {
                this.m_Key = value;
                SysFuns.HotkeyValue objHV = null;

                objHV = new SysFuns.HotkeyValue(m_Modifiers, m_Key);

                base.Text = objHV.ToStr();
            }
        }

        /// <summary>
        /// Records the combination on each key press. Pressing Ctrl then A first shows only Ctrl,
        /// then Ctrl plus A.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            SysFuns.HotkeyValue objHV = null;

            // If the pressed key is itself Shift, Control or Alt (Menu), or has no code, the key
            // is stored as None. The box then shows only the modifiers held so far.
            if(e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu || (int)e.KeyCode == 0)
            {
                objHV = new SysFuns.HotkeyValue( e.Modifiers,  Keys.None);                
            }
            else
            {
                objHV = new SysFuns.HotkeyValue(e.Modifiers, e.KeyCode);
            }

            // The fields are taken back from objHV rather than from e, so they match what ToStr
            // displays.
            m_Modifiers = objHV.Modifiers;
            m_Key = objHV.KeyCode;
            base.Text = objHV.ToStr();
            // Marking the event handled keeps the base TextBox from acting on the key.
            e.Handled = true;
            base.OnKeyDown(e);


        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
