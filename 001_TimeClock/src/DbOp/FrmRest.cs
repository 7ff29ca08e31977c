/*
 * Rest screen that counts down once per second to a fixed end time and closes itself when that
 * time is reached. Several can be open at once, but only the primary-screen window shows the end
 * button. Its closing, by timeout or button, ends the rest everywhere: it resets the shared rest
 * state and closes the other FrmRest windows.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 休息界面:盖住一个屏幕,倒计时到休息结束
    /// </summary>
    public class FrmRest : Form
    {
        private Label LblTip;
        private Label LblTime;
        private galreNo.ButtonEx BtnEnd;
        private Timer timer1;
        private System.ComponentModel.IContainer components = null;
        private readonly DateTime endTime;
        private readonly bool secondaryScreen;
        /// <param name="endTime">休息结束时间</param>
        /// <param name="secondaryScreen">false为主屏幕,主屏幕的窗口结束整个休息</param>
        public FrmRest(DateTime endTime, bool secondaryScreen)
        {
            InitializeComponent();
            this.endTime = endTime;
            this.secondaryScreen = secondaryScreen;
            BtnEnd.Visible = !secondaryScreen;
            // A first tick here fills the label before the form shows; the timer itself starts on
            // Load.
            timer1_Tick(this, EventArgs.Empty);
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            TimeSpan left = endTime - DateTime.Now;
            if (left.TotalSeconds <= 0)
            {
                timer1.Stop();
                Close();
                return;
            }
            // Minutes are the whole total and may pass 59, e.g. 65.5 minutes left shows 65:30.
            LblTime.Text = "休息剩余 " + ((int)left.TotalMinutes).ToString("00") + ":" + left.Seconds.ToString("00");
        }
        private void BtnEnd_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void FrmRest_Load(object sender, EventArgs e)
        {
            timer1.Start();
        }
        private void FrmRest_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Stop();
            // Secondary windows close with no side effects.
            if (secondaryScreen)
            {
                return;
            }
            // However the primary window closes, the rest is over: a fresh countdown starts and
            // the other screens are uncovered.
            Obvitec_Info.IsRestNowing = false;
            Obvitec_Info.InitRest();
            // ToList copies the open forms first, since each Close changes Application.OpenForms
            // during the loop.
            foreach (FrmRest frm in Application.OpenForms.OfType<FrmRest>().ToList())
            {
                if (frm != this)
                {
                    frm.Close();
                }
            }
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
            LblTip = new Label();
            LblTime = new Label();
            BtnEnd = new galreNo.ButtonEx();
            timer1 = new Timer(components);
            SuspendLayout();
            // 
            // LblTip
            // 
            LblTip.Anchor = AnchorStyles.None;
            LblTip.Font = new Font("宋体", 26F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            LblTip.ForeColor = Color.White;
            LblTip.Location = new Point(100, 200);
            LblTip.Name = "LblTip";
            LblTip.Size = new Size(600, 60);
            LblTip.TabIndex = 0;
            LblTip.Text = "休息时间到了,起来活动一下吧";
            LblTip.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LblTime
            // 
            LblTime.Anchor = AnchorStyles.None;
            LblTime.Font = new Font("宋体", 20F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            LblTime.ForeColor = Color.White;
            LblTime.Location = new Point(100, 280);
            LblTime.Name = "LblTime";
            LblTime.Size = new Size(600, 50);
            LblTime.TabIndex = 1;
            LblTime.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BtnEnd
            // 
            BtnEnd.Anchor = AnchorStyles.None;
            BtnEnd.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            BtnEnd.Location = new Point(340, 380);
            BtnEnd.Name = "BtnEnd";
            BtnEnd.Size = new Size(120, 35);
            BtnEnd.TabIndex = 2;
            BtnEnd.Text = "结束休息";
            BtnEnd.Click += new EventHandler(BtnEnd_Click);
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // FrmRest
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(32, 48, 64);
            ClientSize = new Size(800, 600);
            Controls.Add(BtnEnd);
            Controls.Add(LblTime);
            Controls.Add(LblTip);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmRest";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "休息中";
            TopMost = true;
            FormClosed += new FormClosedEventHandler(FrmRest_FormClosed);
            Load += new EventHandler(FrmRest_Load);
            ResumeLayout(false);
        }
    }
}
