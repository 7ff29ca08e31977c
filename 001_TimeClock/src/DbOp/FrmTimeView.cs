/*
 * A two-tab window: one tab lists and edits the reminders in the Dingshi table, and the other
 * draws a month calendar with lunar dates and holidays from the Holidays table, which is reached
 * through its own connection string. The constructor fills the holiday-type choices, loads both
 * lists and shows the current month. The holidays field is filled by LoadHolidays and read by
 * GetDayText, which PnlMonth_Paint calls for every cell, so any holiday change ends in an
 * invalidate and repaint. Enabling, disabling or deleting reminders sets dr to OK and reloads the
 * list. While the form is open its handle sits in Obvitec_Info.TipViewHandle, and WndProc reloads
 * the reminder list on one specific message.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using talveVik;
namespace TimeClock.DbOp
{
    /// <summary>
    /// 提醒管理与节日日历
    /// </summary>
    public class FrmTimeView : Form
    {
        public galreNo.ChromeTabControl chromeTabControl1;
        public galreNo.ChromeTabPage TabTip;
        public galreNo.ChromeTabPage TabCalendar;
        private ListView LvTip;
        private Panel panelTipBar;
        private galreNo.ButtonEx BtnEnable;
        private galreNo.ButtonEx BtnDisable;
        private galreNo.ButtonEx BtnDelete;
        private Panel panelMonthBar;
        private galreNo.ButtonEx BtnPrevMonth;
        private galreNo.ButtonEx BtnNextMonth;
        private galreNo.ButtonEx BtnToday;
        private Label LblMonth;
        private galreNo.PanelEx PnlMonth;
        private ListView LvHoliday;
        private Panel panelHolidayBar;
        private galreNo.TextBoxEx2 TxtHolidayName;
        private galreNo.RyComboBox CbHolidayType;
        private galreNo.TextBoxEx2 TxtHolidayCode;
        private galreNo.ButtonEx BtnAddHoliday;
        private galreNo.ButtonEx BtnDelHoliday;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 提醒被修改过时为OK,调用者据此刷新提醒
        /// </summary>
        public DialogResult dr = DialogResult.None;
        /// <summary>
        /// Always the first day of the shown month; PnlMonth_Paint adds day offsets to it, and the
        /// Today comparison relies on its time being midnight.
        /// </summary>
        private DateTime month = RyDate.GetMonthStart(DateTime.Now);
        /// <summary>
        /// Cache of the Holidays rows, kept in the table's Sorts, id order, which is the order
        /// holiday names appear in a calendar cell.
        /// </summary>
        private List<HolidayInfo> holidays = new List<HolidayInfo>();
        /// <summary>
        /// Indexed by holiday type 0 to 3; the order must match the combo items added in the
        /// constructor and the cases in GetDayText.
        /// </summary>
        private static readonly string[] codeTips = { "月日,如0501,日为00表示月末", "农历月日,如0815", "月+第几个(0为最后)+星期(0为日),如0520", "无需日期" };
        public FrmTimeView()
        {
            InitializeComponent();
            CbHolidayType.Items.AddRange(new object[] { "公历节日", "农历节日", "星期节日", "节气" });
            CbHolidayType.SelectedIndex = 0;
            LoadTipList(LvTip);
            LoadHolidays();
            ShowMonth();
        }
        /// <summary>
        /// 把提醒(推迟的临时提醒除外)读入列表,列表没有列时先加上列。主窗口的提醒列表也用它
        /// </summary>
        public static void LoadTipList(ListView lv)
        {
            // Columns are added only on the first call, so later calls (and the main window's
            // list) only replace the rows.
            if (lv.Columns.Count == 0)
            {
                lv.Columns.Add("提醒标题", 220);
                lv.Columns.Add("运行时间", 200);
                lv.Columns.Add("下次提醒时间", 180);
                lv.Columns.Add("属性", 100);
            }
            lv.BeginUpdate();
            lv.Items.Clear();
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                // Rows with TempTip equal to 1 are left out of the list.
                DataSet ds = db.ReadData("select * from Dingshi where TempTip<>1 order by id");
                if (new DataProvider().HaveData(ds))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        TipInfo info = new TipInfo()
                        {
                            Id = row["id"].ToInt(),
                            MsgTitle = row["MsgTitle"].ToString(),
                            RunTimeStr = row["RunTimeStr"].ToString(),
                            EarlierMinute = row["EarlierMinute"].ToInt(),
                            Modtype = row["modtype"].ToInt()
                        };
                        info.Enabled = row["Enabled"].ToBool();
                        info.NextTipTime = row["NextTipTime"].ToDateTime();
                        ListViewItem item = new ListViewItem(new[] { info.MsgTitle, info.RunTimeStr, info.NextTipTimeStr, info.Attr }) { Tag = info };
                        // Disabled reminders stay listed but are drawn in gray.
                        if (!info.Enabled)
                        {
                            item.ForeColor = Color.Gray;
                        }
                        lv.Items.Add(item);
                    }
                }
            }
            db.Free();
            lv.EndUpdate();
        }
        /// <summary>
        /// 启用或禁用选中的提醒,启用时重新计算下次提醒时间
        /// </summary>
        private void SetTipEnabled(bool enabled)
        {
            if (LvTip.SelectedItems.Count == 0)
            {
                return;
            }
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                foreach (ListViewItem item in LvTip.SelectedItems)
                {
                    RyQuickSQL sql = new RyQuickSQL("Dingshi");
                    sql.AddField("Enabled", enabled ? 1 : 0);
                    if (enabled)
                    {
                        // The row is read again so that GetNextTipTime2 can compute the next time
                        // from now. EarlierTipTime is that time minus EarlierMinute; for example,
                        // a next time of 09:00 with 15 minutes gives 08:45.
                        DataRow row = new DataProvider().GetData(db.ReadData("Dingshi", ((TipInfo)item.Tag).Id));
                        DateTime next = Obvitec_Db.GetNextTipTime2(row, DateTime.Now);
                        sql.AddField("NextTipTime", next);
                        sql.AddField("EarlierTipTime", next.AddMinutes(-row["EarlierMinute"].ToInt()));
                        sql.AddField("Clac_Time", DateTime.Now);
                    }
                    sql.AddParameter("@id", ((TipInfo)item.Tag).Id);
                    db.ExecuteNonQuery(sql.GetUpdateSQL() + " where id=@id", sql);
                }
            }
            db.Free();
            // Set after the loop so the caller knows reminders changed.
            dr = DialogResult.OK;
            LoadTipList(LvTip);
        }
        private void BtnEnable_Click(object sender, EventArgs e)
        {
            SetTipEnabled(true);
        }
        private void BtnDisable_Click(object sender, EventArgs e)
        {
            SetTipEnabled(false);
        }
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // The prompt shows how many rows are selected, and answering No leaves the table
            // untouched.
            if (LvTip.SelectedItems.Count == 0 || MessageBox.Show("确定要删除选中的" + LvTip.SelectedItems.Count + "个提醒吗?", "删除提醒", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                foreach (ListViewItem item in LvTip.SelectedItems)
                {
                    db.DelById("Dingshi", ((TipInfo)item.Tag).Id);
                }
            }
            db.Free();
            dr = DialogResult.OK;
            LoadTipList(LvTip);
        }
        /// <summary>
        /// 读取节日表
        /// </summary>
        private void LoadHolidays()
        {
            holidays.Clear();
            LvHoliday.Items.Clear();
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            // Holidays live behind Holidays_ConnStr, not the reminder connection string.
            if (db.ConnDb(Obvitec_Db.Holidays_ConnStr) == 1)
            {
                DataSet ds = db.ReadData("select * from Holidays order by Sorts,id");
                if (new DataProvider().HaveData(ds))
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        HolidayInfo info = new HolidayInfo()
                        {
                            Id = row["id"].ToInt(),
                            Title = row["Name"].ToString(),
                            Type = row["sType"].ToInt(),
                            Holiday_Time = row["Holiday_Time"].ToString(),
                            StartYear = row["startYear"].ToInt(),
                            EndYear = row["endYear"].ToInt(),
                            Content = row["Des"].ToString()
                        };
                        // Update runs before TypeStr and Holiday_Time_str are read into the list
                        // row.
                        info.Update();
                        holidays.Add(info);
                        LvHoliday.Items.Add(new ListViewItem(new[] { info.Title, info.TypeStr, info.Holiday_Time_str }) { Tag = info });
                    }
                }
            }
            db.Free();
            // Repaints the calendar so cells reflect the reloaded holidays.
            PnlMonth.Invalidate();
        }
        /// <summary>
        /// 日历中一天的文字:第一行公历日,第二行农历日(初一显示月份),其后每行一个节日
        /// </summary>
        public string GetDayText(DateTime day)
        {
            ChinaDate.GetLunarFromDay(day.Year, day.Month, day.Day, out int ly, out int lm, out int ld, out bool leap);
            // Line two is the lunar month name on lunar day 1 (prefixed 闰 in a leap month) and the
            // lunar day name otherwise.
            string text = day.Day + "\n" + (ld == 1 ? (leap ? "闰" : "") + ChinaDate.GetMonth(lm) : ChinaDate.GetDay(ld));
            foreach (HolidayInfo info in holidays)
            {
                // A start or end year of 0 means no limit. Codes that are not four characters are
                // skipped; type 3 rows are saved with an empty code, so they never reach the
                // switch.
                if ((info.StartYear > 0 && day.Year < info.StartYear) || (info.EndYear > 0 && day.Year > info.EndYear) || info.Holiday_Time.Length != 4)
                {
                    continue;
                }
                int mm = info.Holiday_Time.Substring(0, 2).ToInt();
                bool on = false;
                switch (info.Type)
                {
                    case 0:
                        int dd = info.Holiday_Time.Substring(2, 2).ToInt();
                        // Day 00 means the month's last day, found as the day whose next day falls
                        // in another month; "0200" matches 29 February 2024 because 1 March has
                        // month 3.
                        on = day.Month == mm && (dd == 0 ? day.AddDays(1).Month != mm : day.Day == dd);
                        break;
                    case 1:
                        // Leap lunar months never match, so a lunar holiday falls only in the
                        // regular month of that number.
                        on = !leap && lm == mm && ld == info.Holiday_Time.Substring(2, 2).ToInt();
                        break;
                    case 2:
                        int n = info.Holiday_Time.Substring(2, 1).ToInt();
                        int week = info.Holiday_Time.Substring(3, 1).ToInt();
                        // Weekday 0 is compared as 7. (Day + 6) / 7 is the occurrence; day 14
                        // gives 20 / 7 = 2, so "0520" matches 14 May when that date is the Sunday.
                        // An occurrence of 0 means last, which holds when the date a week later is
                        // in the next month.
                        on = day.Month == mm && RyDate.GetWeek_index(day) == (week == 0 ? 7 : week) && (n == 0 ? day.AddDays(7).Month != mm : (day.Day + 6) / 7 == n);
                        break;
                }
                if (on)
                {
                    text += "\n" + info.Title;
                }
            }
            return text;
        }
        private void ShowMonth()
        {
            LblMonth.Text = month.ToString("yyyy年M月");
            PnlMonth.Invalidate();
        }
        private void BtnPrevMonth_Click(object sender, EventArgs e)
        {
            month = month.AddMonths(-1);
            ShowMonth();
        }
        private void BtnNextMonth_Click(object sender, EventArgs e)
        {
            month = month.AddMonths(1);
            ShowMonth();
        }
        private void BtnToday_Click(object sender, EventArgs e)
        {
            month = RyDate.GetMonthStart(DateTime.Now);
            ShowMonth();
        }
        private void PnlMonth_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The top 22 pixels hold the weekday header, and the rest is split into six rows,
            // enough for any month layout.
            int w = PnlMonth.Width / 7, h = (PnlMonth.Height - 22) / 6;
            for (int i = 0; i < 7; i++)
            {
                TextRenderer.DrawText(g, "周" + RyDate.GetWeekName(i + 1), Font, new Rectangle(i * w, 0, w, 22), Color.DimGray);
            }
            // The zero-based column of the month's first day. If GetWeek_index returns 3, first is
            // 2, and day 10 (d = 9) lands in column 11 % 7 = 4, row 11 / 7 = 1.
            int first = RyDate.GetWeek_index(month) - 1;
            using (Font bold = new Font(Font.FontFamily, 11F, FontStyle.Bold))
            {
                for (int d = 0; d < DateTime.DaysInMonth(month.Year, month.Month); d++)
                {
                    DateTime day = month.AddDays(d);
                    Rectangle r = new Rectangle((first + d) % 7 * w, 22 + (first + d) / 7 * h, w - 1, h - 1);
                    // Both values are midnight dates, so only today's cell is filled.
                    if (day == DateTime.Today)
                    {
                        g.FillRectangle(Brushes.LightYellow, r);
                    }
                    g.DrawRectangle(Pens.Gainsboro, r);
                    string[] lines = GetDayText(day).Split('\n');
                    // The day number is drawn bold, and red in the last two columns (5 and 6).
                    TextRenderer.DrawText(g, lines[0], bold, new Point(r.X + 3, r.Y + 3), (first + d) % 7 > 4 ? Color.Red : Color.Black);
                    // The lunar text is right-aligned on the same band as the day number.
                    TextRenderer.DrawText(g, lines[1], Font, new Rectangle(r.X, r.Y + 5, r.Width - 3, 14), Color.Gray, TextFormatFlags.Right);
                    for (int i = 2; i < lines.Length; i++)
                    {
                        // Holiday names start at row offset 36 (10 + 2 × 13), one 13-pixel line
                        // each, and are cut with an ellipsis when too wide.
                        TextRenderer.DrawText(g, lines[i], Font, new Rectangle(r.X + 3, r.Y + 10 + i * 13, r.Width - 5, 13), Color.Red, TextFormatFlags.EndEllipsis);
                    }
                }
            }
        }
        /// <summary>
        /// Cell sizes come from the panel size, so a resize needs a full repaint.
        /// </summary>
        private void PnlMonth_Resize(object sender, EventArgs e)
        {
            PnlMonth.Invalidate();
        }
        private void CbHolidayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The hint in the empty code box follows the chosen type; Invalidate redraws it.
            TxtHolidayCode.EmptyText = codeTips[CbHolidayType.SelectedIndex];
            TxtHolidayCode.Invalidate();
        }
        private void BtnAddHoliday_Click(object sender, EventArgs e)
        {
            string name = TxtHolidayName.Text.Trim(), code = TxtHolidayCode.Text.Trim();
            int type = CbHolidayType.SelectedIndex;
            if (name == "")
            {
                MessageBox.Show("请输入节日名称。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Types 0 to 2 need four digits: "0501" parses to 501 and prints back as "0501", while
            // text that fails this round trip is rejected.
            if (type < 3 && (code.Length != 4 || code.ToInt().ToString("0000") != code))
            {
                MessageBox.Show("日期代码应为4位数字:" + codeTips[type] + "。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            RyQuickSQL sql = new RyQuickSQL("Holidays");
            sql.AddField("Name", name);
            // 0 for both years means the holiday shows in every year (see GetDayText).
            sql.AddField("startYear", 0);
            sql.AddField("endYear", 0);
            sql.AddField("sType", type);
            // Type 3 needs no date, so its code is stored empty.
            sql.AddField("Holiday_Time", type < 3 ? code : "");
            sql.AddField("Des", "");
            sql.AddField("Sorts", 0);
            sql.AddField("NoShowRL", 0);
            sql.AddField("addTime", DateTime.Now);
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.Holidays_ConnStr) == 1)
            {
                db.Insert(sql);
            }
            db.Free();
            TxtHolidayName.Text = "";
            TxtHolidayCode.Text = "";
            // Reloading refreshes both the list and the calendar.
            LoadHolidays();
        }
        private void BtnDelHoliday_Click(object sender, EventArgs e)
        {
            if (LvHoliday.SelectedItems.Count == 0 || MessageBox.Show("确定要删除选中的节日吗?", "删除节日", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            if (db.ConnDb(Obvitec_Db.Holidays_ConnStr) == 1)
            {
                foreach (ListViewItem item in LvHoliday.SelectedItems)
                {
                    db.DelById("Holidays", ((HolidayInfo)item.Tag).Id);
                }
            }
            db.Free();
            LoadHolidays();
        }
        /// <summary>
        /// 打开期间登记为提示视图,提醒改动时引擎发来17189(100,1001)刷新列表
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Published so the reminder engine can send this window the refresh message handled in
            // WndProc; it is cleared again on close.
            Obvitec_Info.TipViewHandle = Handle;
            base.OnLoad(e);
        }
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Obvitec_Info.TipViewHandle = IntPtr.Zero;
            base.OnFormClosed(e);
        }
        protected override void WndProc(ref Message m)
        {
            // Only this exact combination of message number, WParam and LParam reloads the list;
            // every message still reaches base.WndProc.
            if (m.Msg == 17189 && m.WParam.ToInt32() == 100 && m.LParam.ToInt32() == 1001)
            {
                LoadTipList(LvTip);
            }
            base.WndProc(ref m);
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
            chromeTabControl1 = new galreNo.ChromeTabControl();
            TabTip = new galreNo.ChromeTabPage("提醒管理");
            TabCalendar = new galreNo.ChromeTabPage("节日日历");
            LvTip = new ListView();
            panelTipBar = new Panel();
            BtnEnable = new galreNo.ButtonEx();
            BtnDisable = new galreNo.ButtonEx();
            BtnDelete = new galreNo.ButtonEx();
            panelMonthBar = new Panel();
            BtnPrevMonth = new galreNo.ButtonEx();
            BtnNextMonth = new galreNo.ButtonEx();
            BtnToday = new galreNo.ButtonEx();
            LblMonth = new Label();
            PnlMonth = new galreNo.PanelEx();
            LvHoliday = new ListView();
            panelHolidayBar = new Panel();
            TxtHolidayName = new galreNo.TextBoxEx2();
            CbHolidayType = new galreNo.RyComboBox();
            TxtHolidayCode = new galreNo.TextBoxEx2();
            BtnAddHoliday = new galreNo.ButtonEx();
            BtnDelHoliday = new galreNo.ButtonEx();
            chromeTabControl1.SuspendLayout();
            TabTip.SuspendLayout();
            TabCalendar.SuspendLayout();
            panelTipBar.SuspendLayout();
            panelMonthBar.SuspendLayout();
            panelHolidayBar.SuspendLayout();
            SuspendLayout();
            // 
            // chromeTabControl1
            // 
            chromeTabControl1.Dock = DockStyle.Fill;
            chromeTabControl1.Name = "chromeTabControl1";
            chromeTabControl1.TabPages.Add(TabTip);
            chromeTabControl1.TabPages.Add(TabCalendar);
            // 
            // TabTip
            // 
            TabTip.CloseButtomVisible = false;
            TabTip.Controls.Add(LvTip);
            TabTip.Controls.Add(panelTipBar);
            TabTip.Name = "TabTip";
            TabTip.Padding = new Padding(6);
            // 
            // LvTip
            // 
            LvTip.Dock = DockStyle.Fill;
            LvTip.FullRowSelect = true;
            LvTip.GridLines = true;
            LvTip.HideSelection = false;
            LvTip.Name = "LvTip";
            LvTip.View = View.Details;
            // 
            // panelTipBar
            // 
            panelTipBar.Controls.Add(BtnEnable);
            panelTipBar.Controls.Add(BtnDisable);
            panelTipBar.Controls.Add(BtnDelete);
            panelTipBar.Dock = DockStyle.Bottom;
            panelTipBar.Name = "panelTipBar";
            panelTipBar.Size = new Size(700, 40);
            // 
            // BtnEnable
            // 
            BtnEnable.Location = new Point(0, 8);
            BtnEnable.Name = "BtnEnable";
            BtnEnable.Size = new Size(75, 28);
            BtnEnable.Text = "启用";
            BtnEnable.Click += new EventHandler(BtnEnable_Click);
            // 
            // BtnDisable
            // 
            BtnDisable.Location = new Point(83, 8);
            BtnDisable.Name = "BtnDisable";
            BtnDisable.Size = new Size(75, 28);
            BtnDisable.Text = "禁用";
            BtnDisable.Click += new EventHandler(BtnDisable_Click);
            // 
            // BtnDelete
            // 
            BtnDelete.Location = new Point(166, 8);
            BtnDelete.Name = "BtnDelete";
            BtnDelete.Size = new Size(75, 28);
            BtnDelete.Text = "删除";
            BtnDelete.Click += new EventHandler(BtnDelete_Click);
            // 
            // TabCalendar
            // 
            TabCalendar.CloseButtomVisible = false;
            TabCalendar.Controls.Add(LvHoliday);
            TabCalendar.Controls.Add(panelHolidayBar);
            TabCalendar.Controls.Add(PnlMonth);
            TabCalendar.Controls.Add(panelMonthBar);
            TabCalendar.Name = "TabCalendar";
            TabCalendar.Padding = new Padding(6);
            // 
            // panelMonthBar
            // 
            panelMonthBar.Controls.Add(BtnPrevMonth);
            panelMonthBar.Controls.Add(LblMonth);
            panelMonthBar.Controls.Add(BtnNextMonth);
            panelMonthBar.Controls.Add(BtnToday);
            panelMonthBar.Dock = DockStyle.Top;
            panelMonthBar.Name = "panelMonthBar";
            panelMonthBar.Size = new Size(700, 36);
            // 
            // BtnPrevMonth
            // 
            BtnPrevMonth.Location = new Point(0, 2);
            BtnPrevMonth.Name = "BtnPrevMonth";
            BtnPrevMonth.Size = new Size(75, 28);
            BtnPrevMonth.Text = "< 上个月";
            BtnPrevMonth.Click += new EventHandler(BtnPrevMonth_Click);
            // 
            // LblMonth
            // 
            LblMonth.Font = new Font("宋体", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            LblMonth.Location = new Point(80, 2);
            LblMonth.Name = "LblMonth";
            LblMonth.Size = new Size(120, 28);
            LblMonth.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BtnNextMonth
            // 
            BtnNextMonth.Location = new Point(205, 2);
            BtnNextMonth.Name = "BtnNextMonth";
            BtnNextMonth.Size = new Size(75, 28);
            BtnNextMonth.Text = "下个月 >";
            BtnNextMonth.Click += new EventHandler(BtnNextMonth_Click);
            // 
            // BtnToday
            // 
            BtnToday.Location = new Point(288, 2);
            BtnToday.Name = "BtnToday";
            BtnToday.Size = new Size(75, 28);
            BtnToday.Text = "本月";
            BtnToday.Click += new EventHandler(BtnToday_Click);
            // 
            // PnlMonth
            // 
            PnlMonth.BackColor = Color.White;
            PnlMonth.Dock = DockStyle.Top;
            PnlMonth.Name = "PnlMonth";
            PnlMonth.Size = new Size(700, 334);
            PnlMonth.Paint += new PaintEventHandler(PnlMonth_Paint);
            PnlMonth.Resize += new EventHandler(PnlMonth_Resize);
            // 
            // LvHoliday
            // 
            LvHoliday.Columns.Add("节日名称", 220);
            LvHoliday.Columns.Add("类型", 120);
            LvHoliday.Columns.Add("日期", 200);
            LvHoliday.Dock = DockStyle.Fill;
            LvHoliday.FullRowSelect = true;
            LvHoliday.GridLines = true;
            LvHoliday.HideSelection = false;
            LvHoliday.Name = "LvHoliday";
            LvHoliday.View = View.Details;
            // 
            // panelHolidayBar
            // 
            panelHolidayBar.Controls.Add(TxtHolidayName);
            panelHolidayBar.Controls.Add(CbHolidayType);
            panelHolidayBar.Controls.Add(TxtHolidayCode);
            panelHolidayBar.Controls.Add(BtnAddHoliday);
            panelHolidayBar.Controls.Add(BtnDelHoliday);
            panelHolidayBar.Dock = DockStyle.Bottom;
            panelHolidayBar.Name = "panelHolidayBar";
            panelHolidayBar.Size = new Size(700, 40);
            // 
            // TxtHolidayName
            // 
            TxtHolidayName.BackColor = Color.White;
            TxtHolidayName.EmptyText = "节日名称";
            TxtHolidayName.Location = new Point(0, 8);
            TxtHolidayName.MaxLength = 50;
            TxtHolidayName.Multiline = false;
            TxtHolidayName.Name = "TxtHolidayName";
            TxtHolidayName.Size = new Size(140, 28);
            // 
            // CbHolidayType
            // 
            CbHolidayType.DrawMode = DrawMode.OwnerDrawFixed;
            CbHolidayType.DropDownStyle = ComboBoxStyle.DropDownList;
            CbHolidayType.FlatStyle = FlatStyle.Flat;
            CbHolidayType.Location = new Point(146, 10);
            CbHolidayType.Name = "CbHolidayType";
            CbHolidayType.Size = new Size(100, 22);
            CbHolidayType.SelectedIndexChanged += new EventHandler(CbHolidayType_SelectedIndexChanged);
            // 
            // TxtHolidayCode
            // 
            TxtHolidayCode.BackColor = Color.White;
            TxtHolidayCode.Location = new Point(252, 8);
            TxtHolidayCode.MaxLength = 4;
            TxtHolidayCode.Multiline = false;
            TxtHolidayCode.Name = "TxtHolidayCode";
            TxtHolidayCode.Size = new Size(270, 28);
            // 
            // BtnAddHoliday
            // 
            BtnAddHoliday.Location = new Point(528, 8);
            BtnAddHoliday.Name = "BtnAddHoliday";
            BtnAddHoliday.Size = new Size(75, 28);
            BtnAddHoliday.Text = "添加";
            BtnAddHoliday.Click += new EventHandler(BtnAddHoliday_Click);
            // 
            // BtnDelHoliday
            // 
            BtnDelHoliday.Location = new Point(609, 8);
            BtnDelHoliday.Name = "BtnDelHoliday";
            BtnDelHoliday.Size = new Size(75, 28);
            BtnDelHoliday.Text = "删除";
            BtnDelHoliday.Click += new EventHandler(BtnDelHoliday_Click);
            // 
            // FrmTimeView
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(740, 620);
            Controls.Add(chromeTabControl1);
            MinimumSize = new Size(720, 600);
            Name = "FrmTimeView";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "提醒管理";
            chromeTabControl1.ResumeLayout(false);
            TabTip.ResumeLayout(false);
            TabCalendar.ResumeLayout(false);
            panelTipBar.ResumeLayout(false);
            panelMonthBar.ResumeLayout(false);
            panelHolidayBar.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
