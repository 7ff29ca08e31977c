/*
 * Dialog that adds a one-off reminder from a title, optional content and a time. OK stores it
 * through Obvitec_Db.AddTip and sets DialogResult, which closes the dialog when it is shown
 * modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 快速添加一次性提醒
    /// </summary>
    public class FrmQuickAdd : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private galreNo.TextBoxEx2 TxtTitle;
        private galreNo.TextBoxEx2 TxtText;
        private galreNo.DateTimePickerEX DtTipTime;
        private galreNo.ButtonEx BtnOK;
        private galreNo.ButtonEx BtnCancel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 以模态方式显示本窗口的对象,由调用者设置
        /// </summary>
        public quadaDex.ModalForm mr;
        public FrmQuickAdd()
        {
            InitializeComponent();
            DateTime dt = DateTime.Now.AddMinutes(10);
            // Defaults to ten minutes from now with seconds dropped, e.g. 14:03:47 gives 14:13.
            DtTipTime.Value = dt.Date.AddHours(dt.Hour).AddMinutes(dt.Minute);
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only title keeps the dialog open. The title is saved trimmed,
            // and the content is saved as typed.
            if (TxtTitle.Text.Trim() == "")
            {
                MessageBox.Show("请输入提醒标题。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Obvitec_Db.AddTip(TxtTitle.Text.Trim(), TxtText.Text, DtTipTime.Value);
            DialogResult = DialogResult.OK;
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Also reached by Esc, since this button is the form's CancelButton.
            DialogResult = DialogResult.Cancel;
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
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            TxtTitle = new galreNo.TextBoxEx2();
            TxtText = new galreNo.TextBoxEx2();
            DtTipTime = new galreNo.DateTimePickerEX();
            BtnOK = new galreNo.ButtonEx();
            BtnCancel = new galreNo.ButtonEx();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(12, 18);
            label1.Name = "label1";
            label1.Text = "提醒标题:";
            // 
            // TxtTitle
            // 
            TxtTitle.BackColor = Color.White;
            TxtTitle.EmptyText = "必填";
            TxtTitle.Location = new Point(84, 10);
            TxtTitle.MaxLength = 200;
            TxtTitle.Multiline = false;
            TxtTitle.Name = "TxtTitle";
            TxtTitle.Size = new Size(320, 28);
            TxtTitle.TabIndex = 0;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 52);
            label2.Name = "label2";
            label2.Text = "提醒内容:";
            // 
            // TxtText
            // 
            TxtText.BackColor = Color.White;
            TxtText.EmptyText = "";
            TxtText.Location = new Point(84, 46);
            TxtText.Multiline = true;
            TxtText.Name = "TxtText";
            TxtText.Size = new Size(320, 110);
            TxtText.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(12, 172);
            label3.Name = "label3";
            label3.Text = "提醒时间:";
            // 
            // DtTipTime
            // 
            DtTipTime.CustomFormat = "yyyy年MM月dd日 HH:mm";
            DtTipTime.Location = new Point(84, 166);
            DtTipTime.Name = "DtTipTime";
            DtTipTime.Size = new Size(200, 21);
            DtTipTime.TabIndex = 2;
            // 
            // BtnOK
            // 
            BtnOK.Location = new Point(256, 206);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new Size(70, 29);
            BtnOK.TabIndex = 3;
            BtnOK.Text = "确定";
            BtnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // BtnCancel
            // 
            BtnCancel.Location = new Point(334, 206);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(70, 29);
            BtnCancel.TabIndex = 4;
            BtnCancel.Text = "取消";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // FrmQuickAdd
            // 
            CancelButton = BtnCancel;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(418, 247);
            Controls.Add(label1);
            Controls.Add(TxtTitle);
            Controls.Add(label2);
            Controls.Add(TxtText);
            Controls.Add(label3);
            Controls.Add(DtTipTime);
            Controls.Add(BtnOK);
            Controls.Add(BtnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmQuickAdd";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "快速添加提醒";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
