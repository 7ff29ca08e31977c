/*
 * Settings dialog with four tabs: rest reminders, reminder display, hourly chimes, and usage
 * statistics with speech. The constructor copies current values from Obvitec_Info into the
 * controls and loads the HourlyChime table into a list view, where chime edits stay until OK. OK
 * saves each control through Obvitec_Db.SetSetting and replaces the whole HourlyChime table with
 * the list. It then reloads settings through Obvitec_Info.ReadSetting, restarts the rest countdown
 * when the interval changed, sets dr to OK and closes. Cancel just closes.
 */
using quadaDex;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using talveVik;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 设置窗口
    /// </summary>
    public class FrmSetting : Form
    {
        private galreNo.ChromeTabControl chromeTabControl1;
        private galreNo.ChromeTabPage TabRest;
        private galreNo.ChromeTabPage TabTip;
        private galreNo.ChromeTabPage TabChime;
        private galreNo.ChromeTabPage TabOther;
        private CheckBox ChkRestTip_On;
        private Label label1;
        private NumericUpDown NumRestInteval;
        private Label label2;
        private Label label3;
        private NumericUpDown NumRest;
        private Label label4;
        private CheckBox ChkTipBeforeRest;
        private CheckBox ChkSoundBeforeRest;
        private CheckBox ChkStopRestByFullScreen;
        private CheckBox ChkStopRestByIdle;
        private NumericUpDown NumIdleMinute;
        private Label label5;
        private CheckBox ChkIdleOver_On;
        private NumericUpDown NumIdleOverMinute;
        private Label label6;
        private CheckBox ChkSaveSchedule;
        private CheckBox ChkFullScreenTip;
        private Label label7;
        private NumericUpDown NumAutoCloseMinute;
        private Label label8;
        private Label label9;
        private NumericUpDown NumMusicVolume;
        private CheckBox ChkHourlyChime_On;
        private ListView LvChime;
        private galreNo.RyComboBox CbChimeTime;
        private galreNo.TextBoxEx2 TxtChimePath;
        private galreNo.ButtonEx BtnBrowse;
        private galreNo.ButtonEx BtnAddChime;
        private galreNo.ButtonEx BtnDelChime;
        private CheckBox ChkCalcWorkInfo;
        private Label label10;
        private galreNo.TextBoxEx2 TxtSpeaker;
        private Label label11;
        private NumericUpDown NumSpeakerRate;
        private Label label12;
        private NumericUpDown NumSpeakerVolume;
        private galreNo.ButtonEx BtnOK;
        private galreNo.ButtonEx BtnCancel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 保存了设置时为OK
        /// </summary>
        public DialogResult dr = DialogResult.None;
        public FrmSetting()
        {
            InitializeComponent();
            ChkRestTip_On.Checked = Obvitec_Info.RestTip_On;
            // NumericUpDown rejects a value outside Minimum..Maximum with
            // ArgumentOutOfRangeException. Stored settings must therefore fit the ranges set in
            // InitializeComponent, e.g. RestInteval 1..720 and Rest 1..120.
            NumRestInteval.Value = Obvitec_Info.RestInteval;
            NumRest.Value = Obvitec_Info.Rest;
            ChkTipBeforeRest.Checked = Obvitec_Info.TipBeforeRest;
            ChkSoundBeforeRest.Checked = Obvitec_Info.SoundBeforeRest;
            ChkStopRestByFullScreen.Checked = Obvitec_Info.StopRestByFullScreen;
            ChkStopRestByIdle.Checked = Obvitec_Info.StopRestByIdle;
            NumIdleMinute.Value = Obvitec_Info.IdleMinute;
            ChkIdleOver_On.Checked = Obvitec_Info.IdleOver_On;
            NumIdleOverMinute.Value = Obvitec_Info.IdleOverMinute;
            ChkSaveSchedule.Checked = Obvitec_Info.SaveSchedule;
            ChkFullScreenTip.Checked = Obvitec_Info.FullScreenTip;
            NumAutoCloseMinute.Value = Obvitec_Info.AutoCloseMinute;
            NumMusicVolume.Value = Obvitec_Info.MusicVolume;
            ChkHourlyChime_On.Checked = Obvitec_Info.HourlyChime_On;
            ChkCalcWorkInfo.Checked = Obvitec_Info.CalcWorkInfo;
            TxtSpeaker.Text = Obvitec_Info.Speaker;
            NumSpeakerRate.Value = Obvitec_Info.SpeakerRate;
            NumSpeakerVolume.Value = Obvitec_Info.SpeakerVolume;
            // Offers the 24 whole hours 00:00 to 23:00, zero-padded so that text order matches
            // clock order.
            for (int i = 0; i < 24; i++)
            {
                CbChimeTime.Items.Add(i.ToString("00") + ":00");
            }
            CbChimeTime.SelectedIndex = 0;
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            // Existing chimes load only when ConnDb returns 1; otherwise the list starts empty.
            // Free runs either way.
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                DataSet ds = db.ReadData("select * from HourlyChime order by TimeStr");
                if (new DataProvider().HaveData(ds))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // Each row becomes a two-column item: the time text first, then the file
                        // path as the sub-item that BtnOK_Click writes back.
                        LvChime.Items.Add(new ListViewItem(new[] { row["TimeStr"].ToString(), row["Path"].ToString() }));
                    }
                }
            }
            db.Free();
        }
        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, and only a confirmed choice
            // replaces the path.
            using (OpenFileDialog dialog = new OpenFileDialog() { Filter = "声音文件|*.wav;*.mp3|所有文件|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    TxtChimePath.Text = dialog.FileName;
                }
            }
        }
        private void BtnAddChime_Click(object sender, EventArgs e)
        {
            if (TxtChimePath.Text.Trim() == "")
            {
                MessageBox.Show("请选择报时的声音文件。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // 同一整点只保留一个声音
            foreach (ListViewItem item in LvChime.Items)
            {
                // Matches the first column against the chosen hour, e.g. picking 08:00 again drops
                // the old 08:00 entry before the new one is added.
                if (item.Text == CbChimeTime.Text)
                {
                    LvChime.Items.Remove(item);
                    break;
                }
            }
            // With Sorting set to Ascending, the new item takes its place in time order.
            LvChime.Items.Add(new ListViewItem(new[] { CbChimeTime.Text, TxtChimePath.Text.Trim() }));
        }
        private void BtnDelChime_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in LvChime.SelectedItems)
            {
                LvChime.Items.Remove(item);
            }
        }
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Flags are stored as the text 1 or 0.
            string checkedStr(CheckBox chk) => chk.Checked ? "1" : "0";
            // Read before saving, since ReadSetting below may change it.
            int oldInterval = Obvitec_Info.RestInteval;
            Obvitec_Db.SetSetting("RestTip_On", checkedStr(ChkRestTip_On));
            Obvitec_Db.SetSetting("RestInteval", NumRestInteval.Value.ToString());
            Obvitec_Db.SetSetting("Rest", NumRest.Value.ToString());
            Obvitec_Db.SetSetting("TipBeforeRest", checkedStr(ChkTipBeforeRest));
            Obvitec_Db.SetSetting("SoundBeforeRest", checkedStr(ChkSoundBeforeRest));
            Obvitec_Db.SetSetting("StopRestByFullScreen", checkedStr(ChkStopRestByFullScreen));
            Obvitec_Db.SetSetting("StopRestByIdle", checkedStr(ChkStopRestByIdle));
            Obvitec_Db.SetSetting("IdleMinute", NumIdleMinute.Value.ToString());
            Obvitec_Db.SetSetting("IdleOver_On", checkedStr(ChkIdleOver_On));
            Obvitec_Db.SetSetting("IdleOverMinute", NumIdleOverMinute.Value.ToString());
            Obvitec_Db.SetSetting("SaveSchedule_On", checkedStr(ChkSaveSchedule));
            Obvitec_Db.SetSetting("FullScreenTip", checkedStr(ChkFullScreenTip));
            Obvitec_Db.SetSetting("AutoCloseMinute", NumAutoCloseMinute.Value.ToString());
            Obvitec_Db.SetSetting("MusicVolume", NumMusicVolume.Value.ToString());
            Obvitec_Db.SetSetting("HourlyChime_On", checkedStr(ChkHourlyChime_On));
            Obvitec_Db.SetSetting("CalcWorkInfo", checkedStr(ChkCalcWorkInfo));
            Obvitec_Db.SetSetting("Speaker", TxtSpeaker.Text.Trim());
            Obvitec_Db.SetSetting("SpeakerRate", NumSpeakerRate.Value.ToString());
            Obvitec_Db.SetSetting("SpeakerVolume", NumSpeakerVolume.Value.ToString());
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                // The table is rewritten whole, so removals and replacements made in the list take
                // effect. If ConnDb fails, nothing here is written, though the settings above are
                // already saved.
                db.ExecuteNonQuery("delete from HourlyChime");
                foreach (ListViewItem item in LvChime.Items)
                {
                    RyQuickSQL sql = new RyQuickSQL("HourlyChime");
                    sql.AddField("TimeStr", item.Text);
                    sql.AddField("Path", item.SubItems[1].Text);
                    db.Insert(sql);
                }
            }
            db.Free();
            // Runs after all writes, so the check below compares against the reloaded interval.
            Obvitec_Info.ReadSetting();
            // 休息间隔改了就按新间隔重新倒计时
            if (Obvitec_Info.RestInteval != oldInterval)
            {
                Obvitec_Info.InitRest();
            }
            // dr stays None when the window closes any other way, so only this path reports a
            // save.
            dr = DialogResult.OK;
            Close();
        }
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Closing here keeps dr at None and discards every change, the chime list included.
            Close();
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
        /// Sets the ranges the constructor relies on. NumMusicVolume, NumSpeakerVolume and
        /// NumAutoCloseMinute keep the default minimum 0, and the two volumes keep the default
        /// maximum 100.
        /// </summary>
        private void InitializeComponent()
        {
            chromeTabControl1 = new galreNo.ChromeTabControl();
            TabRest = new galreNo.ChromeTabPage("休息提醒");
            TabTip = new galreNo.ChromeTabPage("提醒");
            TabChime = new galreNo.ChromeTabPage("整点报时");
            TabOther = new galreNo.ChromeTabPage("统计与朗读");
            ChkRestTip_On = new CheckBox();
            label1 = new Label();
            NumRestInteval = new NumericUpDown();
            label2 = new Label();
            label3 = new Label();
            NumRest = new NumericUpDown();
            label4 = new Label();
            ChkTipBeforeRest = new CheckBox();
            ChkSoundBeforeRest = new CheckBox();
            ChkStopRestByFullScreen = new CheckBox();
            ChkStopRestByIdle = new CheckBox();
            NumIdleMinute = new NumericUpDown();
            label5 = new Label();
            ChkIdleOver_On = new CheckBox();
            NumIdleOverMinute = new NumericUpDown();
            label6 = new Label();
            ChkSaveSchedule = new CheckBox();
            ChkFullScreenTip = new CheckBox();
            label7 = new Label();
            NumAutoCloseMinute = new NumericUpDown();
            label8 = new Label();
            label9 = new Label();
            NumMusicVolume = new NumericUpDown();
            ChkHourlyChime_On = new CheckBox();
            LvChime = new ListView();
            CbChimeTime = new galreNo.RyComboBox();
            TxtChimePath = new galreNo.TextBoxEx2();
            BtnBrowse = new galreNo.ButtonEx();
            BtnAddChime = new galreNo.ButtonEx();
            BtnDelChime = new galreNo.ButtonEx();
            ChkCalcWorkInfo = new CheckBox();
            label10 = new Label();
            TxtSpeaker = new galreNo.TextBoxEx2();
            label11 = new Label();
            NumSpeakerRate = new NumericUpDown();
            label12 = new Label();
            NumSpeakerVolume = new NumericUpDown();
            BtnOK = new galreNo.ButtonEx();
            BtnCancel = new galreNo.ButtonEx();
            chromeTabControl1.SuspendLayout();
            TabRest.SuspendLayout();
            TabTip.SuspendLayout();
            TabChime.SuspendLayout();
            TabOther.SuspendLayout();
            SuspendLayout();
            // 
            // chromeTabControl1
            // 
            chromeTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chromeTabControl1.Location = new Point(6, 6);
            chromeTabControl1.Name = "chromeTabControl1";
            chromeTabControl1.Size = new Size(548, 340);
            chromeTabControl1.TabPages.Add(TabRest);
            chromeTabControl1.TabPages.Add(TabTip);
            chromeTabControl1.TabPages.Add(TabChime);
            chromeTabControl1.TabPages.Add(TabOther);
            // 
            // TabRest
            // 
            TabRest.CloseButtomVisible = false;
            TabRest.Controls.Add(ChkRestTip_On);
            TabRest.Controls.Add(label1);
            TabRest.Controls.Add(NumRestInteval);
            TabRest.Controls.Add(label2);
            TabRest.Controls.Add(label3);
            TabRest.Controls.Add(NumRest);
            TabRest.Controls.Add(label4);
            TabRest.Controls.Add(ChkTipBeforeRest);
            TabRest.Controls.Add(ChkSoundBeforeRest);
            TabRest.Controls.Add(ChkStopRestByFullScreen);
            TabRest.Controls.Add(ChkStopRestByIdle);
            TabRest.Controls.Add(NumIdleMinute);
            TabRest.Controls.Add(label5);
            TabRest.Controls.Add(ChkIdleOver_On);
            TabRest.Controls.Add(NumIdleOverMinute);
            TabRest.Controls.Add(label6);
            TabRest.Controls.Add(ChkSaveSchedule);
            TabRest.Name = "TabRest";
            // 
            // ChkRestTip_On
            // 
            ChkRestTip_On.AutoSize = true;
            ChkRestTip_On.Location = new Point(16, 14);
            ChkRestTip_On.Name = "ChkRestTip_On";
            ChkRestTip_On.Text = "开启休息提醒";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(34, 46);
            label1.Name = "label1";
            label1.Text = "每工作";
            // 
            // NumRestInteval
            // 
            NumRestInteval.Location = new Point(84, 42);
            NumRestInteval.Maximum = new decimal(720);
            NumRestInteval.Minimum = new decimal(1);
            NumRestInteval.Name = "NumRestInteval";
            NumRestInteval.Size = new Size(60, 21);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(150, 46);
            label2.Name = "label2";
            label2.Text = "分钟休息一次";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(34, 76);
            label3.Name = "label3";
            label3.Text = "每次休息";
            // 
            // NumRest
            // 
            NumRest.Location = new Point(96, 72);
            NumRest.Maximum = new decimal(120);
            NumRest.Minimum = new decimal(1);
            NumRest.Name = "NumRest";
            NumRest.Size = new Size(60, 21);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(162, 76);
            label4.Name = "label4";
            label4.Text = "分钟";
            // 
            // ChkTipBeforeRest
            // 
            ChkTipBeforeRest.AutoSize = true;
            ChkTipBeforeRest.Location = new Point(34, 104);
            ChkTipBeforeRest.Name = "ChkTipBeforeRest";
            ChkTipBeforeRest.Text = "休息前一分钟弹出提示";
            // 
            // ChkSoundBeforeRest
            // 
            ChkSoundBeforeRest.AutoSize = true;
            ChkSoundBeforeRest.Location = new Point(34, 134);
            ChkSoundBeforeRest.Name = "ChkSoundBeforeRest";
            ChkSoundBeforeRest.Text = "休息前一分钟播放提示音";
            // 
            // ChkStopRestByFullScreen
            // 
            ChkStopRestByFullScreen.AutoSize = true;
            ChkStopRestByFullScreen.Location = new Point(34, 164);
            ChkStopRestByFullScreen.Name = "ChkStopRestByFullScreen";
            ChkStopRestByFullScreen.Text = "有全屏程序(看视频、玩游戏)时暂停休息计时";
            // 
            // ChkStopRestByIdle
            // 
            ChkStopRestByIdle.AutoSize = true;
            ChkStopRestByIdle.Location = new Point(34, 194);
            ChkStopRestByIdle.Name = "ChkStopRestByIdle";
            ChkStopRestByIdle.Text = "电脑空闲时暂停休息计时,无操作";
            // 
            // NumIdleMinute
            // 
            NumIdleMinute.Location = new Point(260, 191);
            NumIdleMinute.Maximum = new decimal(120);
            NumIdleMinute.Minimum = new decimal(1);
            NumIdleMinute.Name = "NumIdleMinute";
            NumIdleMinute.Size = new Size(60, 21);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(326, 195);
            label5.Name = "label5";
            label5.Text = "分钟算作空闲";
            // 
            // ChkIdleOver_On
            // 
            ChkIdleOver_On.AutoSize = true;
            ChkIdleOver_On.Location = new Point(34, 224);
            ChkIdleOver_On.Name = "ChkIdleOver_On";
            ChkIdleOver_On.Text = "空闲超过";
            // 
            // NumIdleOverMinute
            // 
            NumIdleOverMinute.Location = new Point(120, 221);
            NumIdleOverMinute.Maximum = new decimal(720);
            NumIdleOverMinute.Minimum = new decimal(1);
            NumIdleOverMinute.Name = "NumIdleOverMinute";
            NumIdleOverMinute.Size = new Size(60, 21);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(186, 225);
            label6.Name = "label6";
            label6.Text = "分钟视为已休息,重新计时";
            // 
            // ChkSaveSchedule
            // 
            ChkSaveSchedule.AutoSize = true;
            ChkSaveSchedule.Location = new Point(34, 254);
            ChkSaveSchedule.Name = "ChkSaveSchedule";
            ChkSaveSchedule.Text = "退出程序时保存休息计时进度,下次启动时继续";
            // 
            // TabTip
            // 
            TabTip.CloseButtomVisible = false;
            TabTip.Controls.Add(ChkFullScreenTip);
            TabTip.Controls.Add(label7);
            TabTip.Controls.Add(NumAutoCloseMinute);
            TabTip.Controls.Add(label8);
            TabTip.Controls.Add(label9);
            TabTip.Controls.Add(NumMusicVolume);
            TabTip.Name = "TabTip";
            // 
            // ChkFullScreenTip
            // 
            ChkFullScreenTip.AutoSize = true;
            ChkFullScreenTip.Location = new Point(16, 14);
            ChkFullScreenTip.Name = "ChkFullScreenTip";
            ChkFullScreenTip.Text = "全屏显示提醒";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(16, 46);
            label7.Name = "label7";
            label7.Text = "提醒窗口";
            // 
            // NumAutoCloseMinute
            // 
            NumAutoCloseMinute.Location = new Point(78, 42);
            NumAutoCloseMinute.Maximum = new decimal(1440);
            NumAutoCloseMinute.Name = "NumAutoCloseMinute";
            NumAutoCloseMinute.Size = new Size(60, 21);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(144, 46);
            label8.Name = "label8";
            label8.Text = "分钟后自动关闭(0为不自动关闭)";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(16, 76);
            label9.Name = "label9";
            label9.Text = "提醒音量";
            // 
            // NumMusicVolume
            // 
            NumMusicVolume.Location = new Point(78, 72);
            NumMusicVolume.Name = "NumMusicVolume";
            NumMusicVolume.Size = new Size(60, 21);
            // 
            // TabChime
            // 
            TabChime.CloseButtomVisible = false;
            TabChime.Controls.Add(ChkHourlyChime_On);
            TabChime.Controls.Add(LvChime);
            TabChime.Controls.Add(CbChimeTime);
            TabChime.Controls.Add(TxtChimePath);
            TabChime.Controls.Add(BtnBrowse);
            TabChime.Controls.Add(BtnAddChime);
            TabChime.Controls.Add(BtnDelChime);
            TabChime.Name = "TabChime";
            // 
            // ChkHourlyChime_On
            // 
            ChkHourlyChime_On.AutoSize = true;
            ChkHourlyChime_On.Location = new Point(16, 14);
            ChkHourlyChime_On.Name = "ChkHourlyChime_On";
            ChkHourlyChime_On.Text = "开启整点报时";
            // 
            // LvChime
            // 
            LvChime.Columns.Add("报时时间", 80);
            LvChime.Columns.Add("声音文件", 420);
            LvChime.FullRowSelect = true;
            LvChime.GridLines = true;
            LvChime.HideSelection = false;
            LvChime.Location = new Point(16, 40);
            LvChime.Name = "LvChime";
            LvChime.Size = new Size(508, 210);
            LvChime.Sorting = SortOrder.Ascending;
            LvChime.View = View.Details;
            // 
            // CbChimeTime
            // 
            CbChimeTime.DrawMode = DrawMode.OwnerDrawFixed;
            CbChimeTime.DropDownStyle = ComboBoxStyle.DropDownList;
            CbChimeTime.FlatStyle = FlatStyle.Flat;
            CbChimeTime.Location = new Point(16, 262);
            CbChimeTime.Name = "CbChimeTime";
            CbChimeTime.Size = new Size(70, 22);
            // 
            // TxtChimePath
            // 
            TxtChimePath.BackColor = Color.White;
            TxtChimePath.EmptyText = "声音文件";
            TxtChimePath.Location = new Point(92, 260);
            TxtChimePath.Multiline = false;
            TxtChimePath.Name = "TxtChimePath";
            TxtChimePath.Size = new Size(236, 26);
            // 
            // BtnBrowse
            // 
            BtnBrowse.Location = new Point(332, 259);
            BtnBrowse.Name = "BtnBrowse";
            BtnBrowse.Size = new Size(40, 28);
            BtnBrowse.Text = "...";
            BtnBrowse.Click += new EventHandler(BtnBrowse_Click);
            // 
            // BtnAddChime
            // 
            BtnAddChime.Location = new Point(380, 259);
            BtnAddChime.Name = "BtnAddChime";
            BtnAddChime.Size = new Size(68, 28);
            BtnAddChime.Text = "添加";
            BtnAddChime.Click += new EventHandler(BtnAddChime_Click);
            // 
            // BtnDelChime
            // 
            BtnDelChime.Location = new Point(456, 259);
            BtnDelChime.Name = "BtnDelChime";
            BtnDelChime.Size = new Size(68, 28);
            BtnDelChime.Text = "删除";
            BtnDelChime.Click += new EventHandler(BtnDelChime_Click);
            // 
            // TabOther
            // 
            TabOther.CloseButtomVisible = false;
            TabOther.Controls.Add(ChkCalcWorkInfo);
            TabOther.Controls.Add(label10);
            TabOther.Controls.Add(TxtSpeaker);
            TabOther.Controls.Add(label11);
            TabOther.Controls.Add(NumSpeakerRate);
            TabOther.Controls.Add(label12);
            TabOther.Controls.Add(NumSpeakerVolume);
            TabOther.Name = "TabOther";
            // 
            // ChkCalcWorkInfo
            // 
            ChkCalcWorkInfo.AutoSize = true;
            ChkCalcWorkInfo.Location = new Point(16, 14);
            ChkCalcWorkInfo.Name = "ChkCalcWorkInfo";
            ChkCalcWorkInfo.Text = "统计电脑使用时长";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(16, 50);
            label10.Name = "label10";
            label10.Text = "朗读语音";
            // 
            // TxtSpeaker
            // 
            TxtSpeaker.BackColor = Color.White;
            TxtSpeaker.EmptyText = "默认语音";
            TxtSpeaker.Location = new Point(78, 43);
            TxtSpeaker.Multiline = false;
            TxtSpeaker.Name = "TxtSpeaker";
            TxtSpeaker.Size = new Size(200, 26);
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(16, 84);
            label11.Name = "label11";
            label11.Text = "朗读语速";
            // 
            // NumSpeakerRate
            // 
            NumSpeakerRate.Location = new Point(78, 80);
            NumSpeakerRate.Maximum = new decimal(10);
            NumSpeakerRate.Minimum = new decimal(-10);
            NumSpeakerRate.Name = "NumSpeakerRate";
            NumSpeakerRate.Size = new Size(60, 21);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(16, 114);
            label12.Name = "label12";
            label12.Text = "朗读音量";
            // 
            // NumSpeakerVolume
            // 
            NumSpeakerVolume.Location = new Point(78, 110);
            NumSpeakerVolume.Name = "NumSpeakerVolume";
            NumSpeakerVolume.Size = new Size(60, 21);
            // 
            // BtnOK
            // 
            BtnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnOK.Location = new Point(400, 354);
            BtnOK.Name = "BtnOK";
            BtnOK.Size = new Size(70, 29);
            BtnOK.Text = "确定";
            BtnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // BtnCancel
            // 
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            BtnCancel.Location = new Point(478, 354);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(70, 29);
            BtnCancel.Text = "取消";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // FrmSetting
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 392);
            Controls.Add(chromeTabControl1);
            Controls.Add(BtnOK);
            Controls.Add(BtnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSetting";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "设置";
            chromeTabControl1.ResumeLayout(false);
            TabRest.ResumeLayout(false);
            TabRest.PerformLayout();
            TabTip.ResumeLayout(false);
            TabTip.PerformLayout();
            TabChime.ResumeLayout(false);
            TabChime.PerformLayout();
            TabOther.ResumeLayout(false);
            TabOther.PerformLayout();
            ResumeLayout(false);
        }
    }
}
