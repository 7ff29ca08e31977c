/*
 * Main window that lists reminders, shows the rest countdown and lists past rest records. On Load
 * it creates the RyTimeClock, hooks its change events to the two list loaders and fills the
 * reminder list and status label. After that a one-second timer keeps redrawing the label from the
 * shared state in Obvitec_Info. The menu items only forward to ryTimeClock1, which is assigned in
 * Form1_Load, so the handlers depend on Load having run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TimeClock.DbOp;

namespace TimeClock
{
    /// <summary>
    /// 主窗口:提醒事件列表、休息状态和休息记录
    /// </summary>
    public class Form1 : Form
    {
        private galreNo.MenuStripEx menuStripEx1;
        private ToolStripMenuItem 提醒管理ToolStripMenuItem;
        private ToolStripMenuItem 快速添加ToolStripMenuItem;
        private ToolStripMenuItem 日历ToolStripMenuItem;
        private ToolStripMenuItem 新建便签ToolStripMenuItem;
        private ToolStripMenuItem 设置ToolStripMenuItem;
        private ListView LvTip;
        private Label LblRest;
        private Label LblStartTime;
        private ListView LvRest;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Timer timer1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in Form1_Load rather than the constructor, so it is null until the form has
        /// loaded.
        /// </summary>
        public RyTimeClock ryTimeClock1;
        public Form1()
        {
            InitializeComponent();
            Text = Custom.AppTitle;
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            LblStartTime.Text = "启动时间:" + Obvitec_Info.soft_startTime.ToString("yyyy-MM-dd HH:mm:ss");
            ryTimeClock1 = new RyTimeClock(this);
            // Both handlers are attached before Enabled is set, so any change the clock signals
            // once enabled refreshes the matching list.
            ryTimeClock1.OnTimeTipChanged += delegate { LoadTip(); };
            ryTimeClock1.OnRestDataChanged += delegate { LoadRest(); };
            ryTimeClock1.Enabled = true;
            ryTimeClock1.LoadSticky();
            LoadTip();
            // Calling the handler once fills LblRest at once; without it the label stays empty
            // until the first tick 1000 ms later.
            timer1_Tick(null, null);
            timer1.Enabled = true;
        }
        /// <summary>
        /// 加载提醒事件列表(与提醒管理窗口同一代码)
        /// </summary>
        private void LoadTip()
        {
            FrmTimeView.LoadTipList(LvTip);
        }
        /// <summary>
        /// 加载休息记录,最新的在前
        /// </summary>
        private void LoadRest()
        {
            // BeginUpdate/EndUpdate hold off repainting while the whole list is rebuilt, so it
            // redraws once.
            LvRest.BeginUpdate();
            LvRest.Items.Clear();
            // Walks the list from the end so the newest record comes first; with three records the
            // rows are indices 2, 1, 0. An empty list just leaves the view cleared.
            for (int i = Obvitec_Db.list_rest.Count - 1; i >= 0; i--)
            {
                RestInfo info = Obvitec_Db.list_rest[i];
                LvRest.Items.Add(new ListViewItem(new[] { info.Time_Str, info.Mode_Str }));
            }
            LvRest.EndUpdate();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // A negative countdown is clamped to 0, so -5 seconds shows as zero time left.
            string left = FrmTip.GetTimeStr((int)Math.Max(Obvitec_Info.Timer_index, 0));
            // The order of checks sets priority: switched off beats resting, and resting beats
            // paused; a paused countdown still shows the time left.
            if (!Obvitec_Info.RestTip_On)
            {
                LblRest.Text = "休息提醒已关闭";
            }
            else if (Obvitec_Info.IsRestNowing)
            {
                LblRest.Text = "休息中";
            }
            else if (Obvitec_Info.IsStopCalcRestNowing)
            {
                LblRest.Text = "已暂停(" + Obvitec_Info.IsStopCalcRestReason + "),距离休息还有 " + left;
            }
            else
            {
                LblRest.Text = "距离休息还有 " + left;
            }
        }
        private void 提醒管理ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ryTimeClock1.ShowMsgManage();
        }
        private void 快速添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ryTimeClock1.ShowQuickAddTip();
        }
        private void 日历ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ryTimeClock1.ShowCalendarManage();
        }
        private void 新建便签ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ryTimeClock1.OpenNewSticky();
        }
        private void 设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ryTimeClock1.ShowSetting();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the controls. timer1 is created with the components container, so Dispose
        /// releases it, and it stays disabled until Form1_Load starts it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            menuStripEx1 = new galreNo.MenuStripEx();
            提醒管理ToolStripMenuItem = new ToolStripMenuItem();
            快速添加ToolStripMenuItem = new ToolStripMenuItem();
            日历ToolStripMenuItem = new ToolStripMenuItem();
            新建便签ToolStripMenuItem = new ToolStripMenuItem();
            设置ToolStripMenuItem = new ToolStripMenuItem();
            LvTip = new ListView();
            LblRest = new Label();
            LblStartTime = new Label();
            LvRest = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            timer1 = new Timer(components);
            menuStripEx1.SuspendLayout();
            SuspendLayout();
            // 
            // menuStripEx1
            // 
            menuStripEx1.ClickThrough = true;
            menuStripEx1.SuppressHighlighting = false;
            menuStripEx1.Items.AddRange(new ToolStripItem[] { 提醒管理ToolStripMenuItem, 快速添加ToolStripMenuItem, 日历ToolStripMenuItem, 新建便签ToolStripMenuItem, 设置ToolStripMenuItem });
            menuStripEx1.Location = new Point(0, 0);
            menuStripEx1.Name = "menuStripEx1";
            menuStripEx1.Size = new Size(640, 25);
            menuStripEx1.TabIndex = 0;
            // 
            // 提醒管理ToolStripMenuItem
            // 
            提醒管理ToolStripMenuItem.Name = "提醒管理ToolStripMenuItem";
            提醒管理ToolStripMenuItem.Text = "提醒管理";
            提醒管理ToolStripMenuItem.Click += new EventHandler(提醒管理ToolStripMenuItem_Click);
            // 
            // 快速添加ToolStripMenuItem
            // 
            快速添加ToolStripMenuItem.Name = "快速添加ToolStripMenuItem";
            快速添加ToolStripMenuItem.Text = "快速添加提醒";
            快速添加ToolStripMenuItem.Click += new EventHandler(快速添加ToolStripMenuItem_Click);
            // 
            // 日历ToolStripMenuItem
            // 
            日历ToolStripMenuItem.Name = "日历ToolStripMenuItem";
            日历ToolStripMenuItem.Text = "日历";
            日历ToolStripMenuItem.Click += new EventHandler(日历ToolStripMenuItem_Click);
            // 
            // 新建便签ToolStripMenuItem
            // 
            新建便签ToolStripMenuItem.Name = "新建便签ToolStripMenuItem";
            新建便签ToolStripMenuItem.Text = "新建便签";
            新建便签ToolStripMenuItem.Click += new EventHandler(新建便签ToolStripMenuItem_Click);
            // 
            // 设置ToolStripMenuItem
            // 
            设置ToolStripMenuItem.Name = "设置ToolStripMenuItem";
            设置ToolStripMenuItem.Text = "设置";
            设置ToolStripMenuItem.Click += new EventHandler(设置ToolStripMenuItem_Click);
            // 
            // LvTip
            // 
            LvTip.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LvTip.FullRowSelect = true;
            LvTip.Location = new Point(7, 32);
            LvTip.Name = "LvTip";
            LvTip.Size = new Size(626, 250);
            LvTip.TabIndex = 1;
            LvTip.View = View.Details;
            // 
            // LblRest
            // 
            LblRest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LblRest.BorderStyle = BorderStyle.FixedSingle;
            LblRest.Location = new Point(7, 289);
            LblRest.Name = "LblRest";
            LblRest.Size = new Size(380, 23);
            LblRest.TabIndex = 2;
            LblRest.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LblStartTime
            // 
            LblStartTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            LblStartTime.ForeColor = Color.Gray;
            LblStartTime.Location = new Point(393, 289);
            LblStartTime.Name = "LblStartTime";
            LblStartTime.Size = new Size(240, 23);
            LblStartTime.TabIndex = 3;
            LblStartTime.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LvRest
            // 
            LvRest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LvRest.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2 });
            LvRest.FullRowSelect = true;
            LvRest.Location = new Point(7, 319);
            LvRest.Name = "LvRest";
            LvRest.Size = new Size(626, 130);
            LvRest.TabIndex = 4;
            LvRest.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "时间";
            columnHeader1.Width = 330;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "休息记录";
            columnHeader2.Width = 270;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(640, 456);
            Controls.Add(LvRest);
            Controls.Add(LblStartTime);
            Controls.Add(LblRest);
            Controls.Add(LvTip);
            Controls.Add(menuStripEx1);
            MainMenuStrip = menuStripEx1;
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Load += new EventHandler(Form1_Load);
            menuStripEx1.ResumeLayout(false);
            menuStripEx1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
