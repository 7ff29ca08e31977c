/*
 * Shows a password only as one asterisk per character in a label and takes new input in a hidden
 * TextBox. Clicking the label or the control clears the box and shows it. Enter stores the box's
 * text and Escape drops it, and both hide the box; leaving the control by other means stores the
 * text unless it is empty. isProUse ties these paths together so that a Leave after Enter or
 * Escape does nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace PassWordManager
{
    /// <summary>
    /// 密码输入框控件
    /// </summary>

    [ToolboxBitmap(typeof(TextBox))]
    [Description("密码输入框控件,加密显示,无法通过外部软件获取密码")]
    public partial class PassWordText : UserControl
    {
        public PassWordText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set to 1 when Enter or Escape has already closed the editor. The next Leave of the
        /// control then skips LeaveEditText once and resets the flag to 0, as does the next
        /// EnterEditText. Without it, leaving after Escape would still commit the discarded text.
        /// </summary>
        private int isProUse = 0;

        private string m_PassWord = "";
        /// <summary>
        /// 密码
        /// </summary>
        [Description("密码")]
        public string PassWord
        {
            get { return this.m_PassWord; }
            set
            {
                // Setting the password also redraws the mask with one asterisk per character, and
                // an empty string leaves the label empty.
                this.m_PassWord = value;

                label1.Text = "";
                for (int i = 0; i < this.m_PassWord.Length; i++)
                {
                    label1.Text += "*";
                }

            }
        }

        private void label1_Click(object sender, EventArgs e)
        {
            EnterEditText();
        }

        private void textBox1_Leave(object sender, EventArgs e)
        {
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Escape)
            {
                isProUse = 1;
                this.textBox1.Visible = false;
                return;
            }
            if (e.KeyCode == Keys.Enter)
            {
                isProUse = 1;
                // Enter stores even an empty box, which clears the password, whereas a commit on
                // Leave keeps the old password in that case.
                this.m_PassWord = this.textBox1.Text;

                this.label1.Text = "";
                for (int i = 0; i < this.m_PassWord.Length; i++)
                {
                    this.label1.Text += "*";
                }

                this.textBox1.Visible = false;
            }
        }

        private void PassWordText_Click(object sender, EventArgs e)
        {
            EnterEditText();
        }

        private void PassWordText_Load(object sender, EventArgs e)
        {
            // The box fills the control from its top-left corner, the control takes the box's
            // height, and the label is centred vertically: with a height of 23 and a 14-pixel
            // label it sits at 4.
            this.textBox1.Width = this.Width;
            this.textBox1.Left = 0;
            this.textBox1.Top = 0;
            this.Height = this.textBox1.Height;

            this.label1.Top = (this.Height - this.label1.Height) / 2;
        }

        /// <summary>
        /// 进入编辑状态
        /// </summary>
        private void EnterEditText()
        {
            isProUse = 0;
            // The box is cleared every time, so an edit always replaces the password instead of
            // changing it.
            this.textBox1.Clear();
            this.textBox1.Visible = true;

            try
            {
                this.textBox1.Focus();
            }
            catch
            { }
        }
        /// <summary>
        /// 离开编辑状态
        /// </summary>
        private void LeaveEditText()
        {
            // An empty box keeps the old password, so leaving without typing does not erase it.
            if (this.textBox1.Text != "")
            {
                this.m_PassWord = this.textBox1.Text;

                this.label1.Text = "";
                for (int i = 0; i < this.m_PassWord.Length; i++)
                {
                    this.label1.Text += "*";
                }
            }

            this.textBox1.Visible = false;
        }

        private void PassWordText_Resize(object sender, EventArgs e)
        {

            // Repeats the load-time layout so the box follows width changes and the height keeps
            // matching the box.
            this.textBox1.Width = this.Width;
            this.textBox1.Left = 0;
            this.textBox1.Top = 0;
            this.Height = this.textBox1.Height;

            this.label1.Top = (this.Height - this.label1.Height) / 2;
        }

        private void PassWordText_Leave(object sender, EventArgs e)
        {
            if (this.isProUse == 0)
            {
                LeaveEditText();
            }
            else
            {
                isProUse = 0;
            }
        }
    }
}
