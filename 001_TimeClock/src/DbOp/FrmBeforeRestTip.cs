/*
 * Small topmost window in the lower right of the working area that shows the seconds left before
 * the next rest. The user can put the rest off by five minutes or start it now. Both buttons act
 * on the shared counter Obvitec_Info.Timer_index and record the choice in IsDelay. While open, the
 * form sits in Obvitec_Info.StickyList, and it closes on its own once Obvitec_Info.IsRestNowing is
 * set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 休息前一分钟的提示:推迟休息或立即休息
    /// </summary>
    public class FrmBeforeRestTip : Form
    {
        private Label LblTime;
        private galreNo.ButtonEx BtnDelay;
        private galreNo.ButtonEx BtnRestNow;
        private Timer timer1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 用户的选择:大于0为推迟的分钟数,-1为立即休息,0为未选择
        /// </summary>
        public int IsDelay { get; set; } = 0;
        public FrmBeforeRestTip()
        {
            InitializeComponent();
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
        }
        /// <summary>
        /// 开始显示距休息的秒数(Show之后调用)
        /// </summary>
        public void StartLoad()
        {
            // One tick right away fills the label before the first one-second interval passes.
            timer1_Tick(this, EventArgs.Empty);
            timer1.Start();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Obvitec_Info.IsRestNowing)
            {
                timer1.Stop();
                Close();
                return;
            }
            LblTime.Text = "距离休息还有 " + Obvitec_Info.Timer_index + " 秒";
        }
        private void BtnDelay_Click(object sender, EventArgs e)
        {
            IsDelay = 5;
            // Adds 5 × 60 = 300 seconds, e.g. 42 seconds left becomes 342.
            Obvitec_Info.Timer_index += IsDelay * 60;
            Close();
        }
        private void BtnRestNow_Click(object sender, EventArgs e)
        {
            IsDelay = -1;
            // The next tick counts down to -1 and opens the rest screens.
            Obvitec_Info.Timer_index = 0;
            Close();
        }
        private void FrmBeforeRestTip_Load(object sender, EventArgs e)
        {
            Obvitec_Info.StickyList.Add(this);
        }
        private void FrmBeforeRestTip_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Reached on every close; closing with the window's own button leaves IsDelay at 0.
            timer1.Stop();
            Obvitec_Info.StickyList.Remove(this);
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
            components = new System.ComponentModel.Container();
            LblTime = new Label();
            BtnDelay = new galreNo.ButtonEx();
            BtnRestNow = new galreNo.ButtonEx();
            timer1 = new Timer(components);
            SuspendLayout();
            // 
            // LblTime
            // 
            LblTime.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            LblTime.Location = new Point(12, 12);
            LblTime.Name = "LblTime";
            LblTime.Size = new Size(276, 40);
            LblTime.TabIndex = 0;
            LblTime.Text = "即将进入休息";
            LblTime.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BtnDelay
            // 
            BtnDelay.Location = new Point(30, 62);
            BtnDelay.Name = "BtnDelay";
            BtnDelay.Size = new Size(110, 29);
            BtnDelay.TabIndex = 1;
            BtnDelay.Text = "推迟5分钟";
            BtnDelay.Click += new EventHandler(BtnDelay_Click);
            // 
            // BtnRestNow
            // 
            BtnRestNow.Location = new Point(160, 62);
            BtnRestNow.Name = "BtnRestNow";
            BtnRestNow.Size = new Size(110, 29);
            BtnRestNow.TabIndex = 2;
            BtnRestNow.Text = "立即休息";
            BtnRestNow.Click += new EventHandler(BtnRestNow_Click);
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // FrmBeforeRestTip
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            ClientSize = new Size(300, 104);
            Controls.Add(BtnRestNow);
            Controls.Add(BtnDelay);
            Controls.Add(LblTime);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "FrmBeforeRestTip";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "休息提醒";
            TopMost = true;
            FormClosed += new FormClosedEventHandler(FrmBeforeRestTip_FormClosed);
            Load += new EventHandler(FrmBeforeRestTip_Load);
            ResumeLayout(false);
        }
    }
}
