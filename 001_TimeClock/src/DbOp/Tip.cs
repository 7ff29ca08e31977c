/*
 * Holidays and reminders are turned into display text, and a pop-up window shows a single
 * reminder. HolidayInfo converts a four-character time code and a Type into readable Chinese text,
 * but only when Update is called. TipInfo caches its next-reminder text and rebuilds it whenever
 * Enabled or NextTipTime actually changes. Its status and lead-time strings are computed on each
 * read. FrmTip is a topmost window that can play a sound on a worker thread, closes itself after a
 * one-second-tick countdown, and lets the user postpone by adding a new reminder through
 * Obvitec_Db. NextTipInfo supplies the postpone choices.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 节日信息类
    /// </summary>
    public class HolidayInfo
    {

        /// <summary>
        /// Read-only text filled only by Update, so it stays empty until Update runs after Type and
        /// Holiday_Time are set.
        /// </summary>
        public string Holiday_Time_str
        {
            get { return _Holiday_Time_str; }
        }
        private string _Holiday_Time_str = "";
        /// <summary>
        /// 刷新
        /// </summary>
        public void Update()
        {
            // Cleared first so that a code whose length is not 4 leaves empty text instead of text
            // from an earlier call.
            _Holiday_Time_str = "";
            switch (Type)
            {
                case 0:
                    if (Holiday_Time.Length == 4)
                    {
                        // For type 0 the code is month then day, and day 00 means the last day of
                        // the month. For example, 0500 gives 5月最后一天 and 1001 gives 10月1日.
                        int p = Holiday_Time.Substring(2, 2).ToInt();
                        if (p == 0)
                        {
                            _Holiday_Time_str = Holiday_Time.Substring(0, 2).ToInt() + "月" + "最后一天";
                        }
                        else
                        {
                            _Holiday_Time_str = Holiday_Time.Substring(0, 2).ToInt() + "月" + p + "日";
                        }

                    }
                    TypeStr = "公历节日";
                    break;
                case 1:
                    if (Holiday_Time.Length == 4)
                    {
                        // For type 1, the lunar month and day digits are passed to
                        // ChinaDate.GetMonth and GetDay, and the two results are joined.
                        _Holiday_Time_str = ChinaDate.GetMonth(Holiday_Time.Substring(0, 2).ToInt()) + ChinaDate.GetDay(Holiday_Time.Substring(2, 2).ToInt());
                    }
                    TypeStr = "农历节日";
                    break;
                case 2:
                    if (Holiday_Time.Length == 4)
                    {
                        _Holiday_Time_str = Holiday_Time.Substring(0, 2).ToInt() + "月";
                        // For type 2 the third character is the occurrence, with 0 meaning the
                        // last one, and the fourth is the weekday index given to
                        // RyDate.GetWeekName. For example, 0520 gives 5月第2个周 followed by the name
                        // for index 0.
                        int p1 = Holiday_Time.Substring(2, 1).ToInt();
                        if (p1 == 0)
                        {
                            _Holiday_Time_str += "最后一个";
                        }
                        else
                        {
                            _Holiday_Time_str += "第" + p1 + "个";
                        }
                        _Holiday_Time_str += "周" + RyDate.GetWeekName(Holiday_Time.Substring(3, 1).ToInt());

                    }
                    TypeStr = "星期节日";
                    break;
                // Solar terms get no date text here, only the type name.
                case 3:
                    _Holiday_Time_str = "";
                    TypeStr = "节气";
                    break;
                // Unknown types still get a type name, and the date text stays empty.
                default:
                    TypeStr = "未知节日";
                    break;
            }
        }

        /// <summary>
        /// Changing Type or Holiday_Time does not refresh Holiday_Time_str or TypeStr; Update has
        /// to be called again.
        /// </summary>
        public int Id { get; set; } = 0;
        /// <summary>
        /// 节日标题。
        /// </summary>
        public string Title { get; set; } = "";
        /// <summary>
        /// 节日类型。0 公历节日，1 农历节日，2 星期节日，3 节气。
        /// </summary>
        public int Type { get; set; } = 0;
        /// <summary>
        /// 节日类型汉字
        /// </summary>
        public string TypeStr { get; set; } = "";
        /// <summary>
        /// 节日说明
        /// </summary>
        public string Content { get; set; } = "";
        /// <summary>
        /// 工具提示
        /// </summary>
        public string ToolTip { get; set; } = "";
        /// <summary>
        /// 文字颜色
        /// </summary>
        public Color ForeColor { get; set; } = Color.Black;
        /// <summary>
        /// 节日时间代码
        /// </summary>
        public string Holiday_Time { get; set; } = "";
        /// <summary>
        /// 起始年份
        /// </summary>
        public int StartYear { get; set; } = 0;
        /// <summary>
        /// 结束年份
        /// </summary>
        public int EndYear { get; set; } = 0;
    }
    /// <summary>
    /// 提醒信息类
    /// </summary>
    public class TipInfo
    {
        public int Id = 0;
        /// <summary>
        /// 消息标题
        /// </summary>
        public string MsgTitle { get; set; } = "";

        /// <summary>
        /// 运行时间
        /// </summary>
        public string RunTimeStr { get; set; } = "";
        /// <summary>
        /// 提前提醒分钟
        /// </summary>
        public int EarlierMinute { get; set; } = 0;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Enabled
        {
            set
            {
                // Returning when the value is unchanged skips a needless rebuild of the cached
                // text.
                if (_Enabled == value)
                {
                    return;
                }
                _Enabled = value;
                UpdateNextTipTimeStr();
            }
            get
            {
                return _Enabled;
            }
        }
        private bool _Enabled = true;
        /// <summary>
        /// 下一次运行时间
        /// </summary>
        public DateTime? NextTipTime
        {
            set
            {
                // Nullable comparison: two nulls count as equal, so setting null twice does
                // nothing.
                if (_NextTipTime == value)
                {
                    return;
                }
                _NextTipTime = value;
                UpdateNextTipTimeStr();

            }
            get
            {
                return _NextTipTime;
            }
        }
        private DateTime? _NextTipTime = null;
        /// <summary>
        /// 下一次运行时间
        /// </summary>
        public string NextTipTimeStr
        {
            // Only UpdateNextTipTimeStr writes this value, so a later change to Modtype shows up
            // only after that method is called again.
            get
            {
                return _NextTipTimeStr;
            }
        }
        /// <summary>
        /// 更新下一次运行时间汉字
        /// </summary>
        public void UpdateNextTipTimeStr()
        {
            // Checks run in order of precedence. A disabled reminder wins over everything, a null
            // time gives empty text, and a Modtype 7 reminder whose time has passed is reported as
            // finished. Every other case is formatted by Obvitec_Db.GetNextTipTimeStr.
            if (!Enabled)
            {
                _NextTipTimeStr = "提醒已禁用";
            }
            else
            {
                if (NextTipTime == null)
                {
                    _NextTipTimeStr = "";
                }
                else
                {
                    // The flag records that the text has already been chosen, so the general
                    // formatting below is skipped.
                    bool isAddedd = false;
                    if (Modtype == 7)
                    {
                        if (NextTipTime.Value < DateTime.Now)
                        {
                            _NextTipTimeStr = "本次已执行完毕";
                            isAddedd = true;
                        }
                    }
                    if (!isAddedd)
                    {
                        _NextTipTimeStr = Obvitec_Db.GetNextTipTimeStr(NextTipTime.Value, false);
                    }
                }
            }
        }
        private string _NextTipTimeStr = "";
        /// <summary>
        /// 动作类型
        /// </summary>
        public int Modtype = 0;
        /// <summary>
        /// 状态汉字
        /// </summary>
        public string State_Str
        {
            get
            {
                string state_str = "";

                // State -1 is void and 100 is completed. State 0 depends on the time window, and
                // the end time is checked first, so a task that has expired is never reported as
                // not started. Any other state code yields an empty string.
                switch (state)
                {
                    case -1:
                        state_str = "任务作废";
                        break;
                    case 0:
                        if (EndTime != null && EndTime.Value < DateTime.Now)
                        {
                            state_str = "任务已过期";
                        }
                        else
                        {
                            if (StartTime != null && StartTime.Value > DateTime.Now)
                            {
                                state_str = "任务未开始";
                            }
                            else
                            {
                                state_str = "进行中";
                            }
                        }
                        break;
                    case 100:
                        state_str = "已完成";
                        break;
                }
                return state_str;
            }
        }

        /// <summary>
        /// 状态代码
        /// </summary>
        public int state = 0;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartTime = null;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime = null;

        /// <summary>
        /// Lead time is shown in the largest unit that fits, cut down by integer division. For
        /// example, 45 gives 提前45分钟, 90 gives 提前1小时, and 1500 gives 1500/60/24 = 1, so 提前1天. A
        /// value of 0 gives empty text.
        /// </summary>
        public string Attr
        {
            get
            {
                string r = "";
                if (EarlierMinute != 0)
                {
                    if (EarlierMinute < 60)  ///分钟
                    {
                        r += "提前" + EarlierMinute + "分钟";
                    }
                    else if (EarlierMinute < 60 * 24) ///小时
                    {
                        r += "提前" + EarlierMinute / 60 + "小时";
                    }
                    else  ///天
                    {
                        r += "提前" + EarlierMinute / 60 / 24 + "天";
                    }
                }
                return r;
            }
        }
    }

    /// <summary>
    /// Callers fill the public fields and labels (TxtTitle, labelTx1, LblState, RunTimeStr) after
    /// construction. The window keeps its own countdown and sound player.
    /// </summary>
    public class FrmTip : Form
    {
        private galreNo.ButtonEx BtnOK;
        public galreNo.TextBoxEx2 TxtTitle;
        private galreNo.PanelEx panelEx1;
        private Panel panel1;
        public galreNo.LabelTx labelTx1;
        private galreNo.RyComboBox ryComboBox1;
        private ToolTip toolTip1;
        public Label LblState;
        public Label LblTimeStr;
        private Timer timer1;
        public Label LblCloseTime;
        private System.ComponentModel.IContainer components = null;
        public int Id { get; set; } = 0;
        public string RunTimeStr { get; set; } = "";
        /// <summary>
        /// 临时
        /// </summary>
        public int IsTemp { get; set; } = 0;
        /// <summary>
        /// A single player is shared by PlaySound and FormClosing, so closing the window stops
        /// whatever sound it started.
        /// </summary>
        TimeClock.API.SoundPlay sound { get; set; } = new API.SoundPlay();
        /// <summary>
        /// Seconds left before auto-close. It is only meaningful when _HaveCloseMinute is true.
        /// </summary>
        private int _CloseSecond = -1;
        private bool _HaveCloseMinute = false;
        public FrmTip()
        {
            InitializeComponent();
            ryComboBox1.Items.AddRange(new[] {new NextTipInfo() { Title = "无需推迟提醒", minute = 0  },
                                                          new NextTipInfo() { Title = "推迟5分钟提醒", minute =5  },
                                                          new NextTipInfo() { Title = "推迟10分钟提醒", minute =10  },
                                                          new NextTipInfo() { Title = "推迟15分钟提醒", minute =15  },
                                                          new NextTipInfo() { Title = "推迟半小时提醒", minute =30 },
                                                          new NextTipInfo() { Title = "推迟1小时提醒", minute =60 },
                                                          new NextTipInfo() { Title = "推迟到明天提醒", minute =60*24 } });
            // Raising the guard keeps the SelectedIndex assignment below from running the postpone
            // handler, which would otherwise open a database connection during construction.
            isProcUse = true;
            ryComboBox1.SelectedIndex = 0;
            LblTimeStr.Text = "弹窗时间:" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm");

            // An AutoCloseMinute of 2 gives 120 seconds. A value of zero or less turns the
            // countdown off and hides its label.
            _CloseSecond = Obvitec_Info.AutoCloseMinute * 60;
            _HaveCloseMinute = Obvitec_Info.AutoCloseMinute > 0;
            if (!_HaveCloseMinute)
            {
                LblCloseTime.Visible = false;
            }
            // The volume setting is divided by 100, so a setting of 80 becomes 0.8.
            sound.Volume = Obvitec_Info.MusicVolume / 100f;

            isProcUse = false;

        }
        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="path"></param>
        public void PlaySound(string path)
        {
            // A bare file name with no backslash is looked up under the animation\sound folder of
            // SysDbFolder.
            string file_path = RyFiles.GetRealPath(path);
            if (file_path.IndexOf("\\") == -1)
            {
                file_path = Obvitec_Info.SysDbFolder + "\\animation\\sound\\" + file_path;
            }
            // Playback runs on a new thread so the window stays responsive while the sound plays.
            System.Threading.Thread t2 = new System.Threading.Thread(() =>
            {
                sound.Play(file_path);
            });
            t2.Start();
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void FrmTip_Resize(object sender, EventArgs e)
        {
            panelEx1.Refresh();
        }
        private bool isProcUse = false;
        /// <summary>
        /// Handles a user pick. If the connection returns 1 and the chosen delay is not zero, it
        /// adds a new reminder with the same title, body and RunTimeStr, due that many minutes from
        /// now, and closes the window. Picking "no postpone" leaves the window open. Free is called
        /// whether or not the connection succeeded.
        /// </summary>
        private void ryComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(isProcUse)
            {
                return;
            }
            NextTipInfo nextTipInfo = (NextTipInfo)ryComboBox1.SelectedItem;
            talveVik.IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                if (nextTipInfo.minute != 0)
                {
                    Obvitec_Db.AddTip(TxtTitle.Text, labelTx1.Text, DateTime.Now.AddMinutes(nextTipInfo.minute), 1, RunTimeStr);
                    Close();
                }
            }
            db.Free();
        }
        private void FrmTip_Load(object sender, EventArgs e)
        {
            // The countdown starts only once the window has loaded, so time spent before Show is
            // not counted.
            timer1.Start();
        }
        /// <summary>
        /// Splits the seconds into hours, minutes and seconds and leaves out any part that is zero.
        /// For example, 3725 gives 1小时2分钟5秒, 60 gives 1分钟, and 0 gives an empty string.
        /// </summary>
        internal static string GetTimeStr(int seconds)
        {
            string RetValue = "";
            int hour = seconds / 60 / 60;
            if (hour > 0)
            {
                RetValue = hour + "小时";
            }
            int minute = (seconds - hour * 3600) / 60;
            if (minute > 0)
            {
                RetValue += minute + "分钟";
            }
            int second = seconds - hour * 3600 - minute * 60;  //g.获取剩余秒
            if (second > 0)
            {
                RetValue += second + "秒";
            }
            return RetValue;
        }
        /// <summary>
        /// The count is decreased before it is shown, so 120 first displays as 119. When it reaches
        /// 0 the timer is stopped before Close so that no further tick runs.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_HaveCloseMinute)
            {
                _CloseSecond--;
                if (_CloseSecond > 0)
                {
                    LblCloseTime.Text = "本界面将在 " + GetTimeStr(_CloseSecond) + " 后关闭";
                }
                else
                {

                    timer1.Enabled = false;
                    Close();
                }
            }
        }
        /// <summary>
        /// Stops playback on every way of closing: the OK button, postponing and the auto-close
        /// timeout.
        /// </summary>
        private void FrmTip_FormClosing(object sender, FormClosingEventArgs e)
        {
            sound.Stop();
        }
        /// <summary>
        /// The components container owns the timer and the tool tip, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout and wires the handlers: the OK click, the postpone selection, the 1000
        /// ms timer tick, and the form's Load, Resize and FormClosing events. The window is topmost
        /// and centred on screen.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTip));
            TxtTitle = new galreNo.TextBoxEx2();
            BtnOK = new galreNo.ButtonEx();
            panelEx1 = new galreNo.PanelEx();
            panel1 = new Panel();
            LblCloseTime = new Label();
            labelTx1 = new galreNo.LabelTx();
            ryComboBox1 = new galreNo.RyComboBox();
            toolTip1 = new ToolTip(components);
            LblState = new Label();
            LblTimeStr = new Label();
            timer1 = new Timer(components);
            panelEx1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // TxtTitle
            // 
            TxtTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TxtTitle.BackColor = Color.White;
            TxtTitle.EmptyText = "";
            TxtTitle.Location = new Point(81, 7);
            TxtTitle.MaxLength = 999999999;
            TxtTitle.Multiline = false;
            TxtTitle.Name = "TxtTitle";
            TxtTitle.OnlyNumeric = false;
            TxtTitle.PasswordChar = '\0';
            TxtTitle.ReadOnly = true;
            TxtTitle.SelectedText = "";
            TxtTitle.SelectionLength = 0;
            TxtTitle.SelectionStart = 0;
            TxtTitle.Size = new Size(349, 30);
            TxtTitle.TabIndex = 0;
            TxtTitle.TextAlign = HorizontalAlignment.Left;
            TxtTitle.ToolTip = "";
            // 
            // BtnOK
            // 
            BtnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnOK.ForeColor = Color.White;
            BtnOK.Location = new Point(358, 326);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new Size(67, 29);
            BtnOK.TabIndex = 39;
            BtnOK.Text = "确定";
            BtnOK.UseVisualStyleBackColor = true;
            BtnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // panelEx1
            // 
            panelEx1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelEx1.BackColor = Color.White;
            panelEx1.BorderColor = Color.FromArgb(213, 216, 223);
            panelEx1.Controls.Add(panel1);
            panelEx1.Location = new Point(7, 67);
            panelEx1.Name = "panelEx1";
            panelEx1.RoundeStyle = galreNo.RoundStyle.None;
            panelEx1.Size = new Size(423, 248);
            panelEx1.TabIndex = 40;
            panelEx1.TileBackColor = Color.White;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.AutoScroll = true;
            panel1.Controls.Add(LblCloseTime);
            panel1.Controls.Add(labelTx1);
            panel1.Location = new Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(417, 242);
            panel1.TabIndex = 1;
            // 
            // LblCloseTime
            // 
            LblCloseTime.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            LblCloseTime.AutoSize = true;
            LblCloseTime.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            LblCloseTime.ForeColor = Color.Black;
            LblCloseTime.Location = new Point(6, 223);
            LblCloseTime.Name = "LblCloseTime";
            LblCloseTime.Size = new Size(29, 12);
            LblCloseTime.TabIndex = 47;
            LblCloseTime.Text = "未知";
            // 
            // labelTx1
            // 
            labelTx1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelTx1.LineDistance = 5;
            labelTx1.Location = new Point(4, 4);
            labelTx1.Name = "labelTx1";
            labelTx1.Size = new Size(410, 19);
            labelTx1.TabIndex = 1;
            labelTx1.Text = "暂无..";
            // 
            // ryComboBox1
            // 
            ryComboBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            ryComboBox1.DrawMode = DrawMode.OwnerDrawFixed;
            ryComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            ryComboBox1.FlatStyle = FlatStyle.Flat;
            ryComboBox1.Font = new Font("宋体", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            ryComboBox1.FormattingEnabled = true;
            ryComboBox1.Location = new Point(12, 328);
            ryComboBox1.Name = "ryComboBox1";
            ryComboBox1.Size = new Size(165, 24);
            ryComboBox1.TabIndex = 41;
            toolTip1.SetToolTip(ryComboBox1, "推迟提醒，将只做提醒,而不会执行动作。");
            ryComboBox1.SelectedIndexChanged += new EventHandler(ryComboBox1_SelectedIndexChanged);
            // 
            // LblState
            // 
            LblState.BorderStyle = BorderStyle.FixedSingle;
            LblState.ForeColor = Color.Black;
            LblState.Location = new Point(7, 7);
            LblState.Name = "LblState";
            LblState.Size = new Size(68, 30);
            LblState.TabIndex = 42;
            LblState.Text = "正常提醒";
            LblState.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LblTimeStr
            // 
            LblTimeStr.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LblTimeStr.BackColor = Color.FromArgb(255, 255, 192);
            LblTimeStr.BorderStyle = BorderStyle.FixedSingle;
            LblTimeStr.ForeColor = Color.Gray;
            LblTimeStr.Location = new Point(7, 40);
            LblTimeStr.Name = "LblTimeStr";
            LblTimeStr.Size = new Size(423, 23);
            LblTimeStr.TabIndex = 43;
            LblTimeStr.Text = "未知";
            LblTimeStr.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // FrmTip
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(437, 360);
            Controls.Add(LblTimeStr);
            Controls.Add(LblState);
            Controls.Add(ryComboBox1);
            Controls.Add(panelEx1);
            Controls.Add(BtnOK);
            Controls.Add(TxtTitle);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmTip";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "新的提醒";
            TopMost = true;
            FormClosing += new FormClosingEventHandler(FrmTip_FormClosing);
            Load += new EventHandler(FrmTip_Load);
            Resize += new EventHandler(FrmTip_Resize);
            panelEx1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// 下一次提醒时间结构
    /// </summary>
    public class NextTipInfo
    {
        /// <summary>
        /// Delay in minutes added to the current time when postponing. 0 means no postpone, and
        /// 60*24 means one day later.
        /// </summary>
        public int minute = 0;
        public string Title = "";
        /// <summary>
        /// The combo box shows each choice through ToString, so the text the user sees is Title.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
