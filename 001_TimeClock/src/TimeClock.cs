/*
 * Runs a reminder component off a one-second System.Timers.Timer whose ticks, marshalled to the
 * parent form, drive three jobs: counting down to rest breaks, firing due reminders from the
 * Dingshi table, and logging usage once a minute. Rest progress lives in shared static state on
 * Obvitec_Info (Timer_index, IsRestNowing, the stop flags), and rest events go into
 * Obvitec_Db.list_rest through AddRestRecord. Reminder times are stored precomputed in NextTipTime
 * and EarlierTipTime; UpdateTipTime and UpdateTipTime_start recalculate them at start-up and
 * hourly, and each firing recalculates its own row. Edits in the management windows flow back
 * through TipChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Threading;
using quadaDex;
using talveVik;
namespace TimeClock
{
    /// <summary>
    /// Non-visual component that owns the timer; the constructor needs the parent form because
    /// ticks are marshalled onto its thread, so all tick work, including window creation, runs on
    /// the UI thread.
    /// </summary>
    [DefaultEvent("OnTimeTip")]
    public class RyTimeClock : Component
    {
        /// <summary>
        /// Kept from the constructor; the same form is the timer's SynchronizingObject.
        /// </summary>
        private System.Windows.Forms.Form _parentForm;
        /// <summary>
        /// True until the first start-up pass, in the constructor or the Enabled setter, has had
        /// its one chance to restore the saved rest countdown.
        /// </summary>
        private bool first_start = true;
        /// <summary>
        /// Time of the last shutdown, loaded in the constructor from the CloseTime setting that the
        /// finalizer writes; decides whether a saved countdown is too old to restore.
        /// </summary>
        private DateTime Last_CloseTime = DateTime.Now;
        /// <summary>
        /// Raised once per due reminder row that passes CanTip, before any tip window is created.
        /// </summary>
        [Description("提醒事件发生时激发")]
        public event TimeHandler OnTimeTip;
        /// <summary>
        /// Raised by TipChanged after reminders are recalculated, fired, or edited in a management
        /// window.
        /// </summary>
        [Description("提醒事件被编辑或新增、删除时激发")]
        public event EventHandler OnTimeTipChanged;
        /// <summary>
        /// Raised by AddRestRecord after each rest, idle, skip or delay record is appended.
        /// </summary>
        [Description("休息提醒数据改变时激发")]
        public event EventHandler OnRestDataChanged;
        /// <summary>
        /// 获取或设置是否开启提醒功能
        /// </summary>
        [Description("是否开启提醒功能")]
        public bool Enabled
        {
            // Running state is the timer's own Enabled flag; there is no separate field.
            get
            {
                return this.timer.Enabled;
            }
            set
            {
                // Only a real change does work, so setting the current value again does not re-run
                // the start-up recalculation; in design mode the timer is never started.
                if (this.timer.Enabled != value)
                {
                    if (!this.GetIsDesignMode())
                    {

                        if (value == true)
                        {
                            // Before ticking starts, overdue non-modtype-7 reminders are shown as
                            // expired and recalculated, then modtype 7 rows are recalculated, then
                            // rest state is initialised.
                            this.UpdateTipTime();
                            this.UpdateTipTime_start(false);
                            Obvitec_Info.InitRest();
                        }
                        // Restores the rest countdown saved at last shutdown, but only on the
                        // first change and only when both RestTip_On and SaveSchedule are set;
                        // this runs whether the new value is true or false.
                        if (Obvitec_Info.RestTip_On && Obvitec_Info.SaveSchedule && first_start)
                        {
                            // A saved countdown is discarded when idle-over is on and the program
                            // was closed longer than IdleOverMinute ago; for example, closed at
                            // 09:00 with IdleOverMinute 10, a start at 09:15 keeps the countdown
                            // InitRest set.
                            if (Obvitec_Info.IdleOver_On && Last_CloseTime.AddMinutes(Obvitec_Info.IdleOverMinute) < DateTime.Now)
                            {
                                //上次程序退出时间超过空闲肯定来指定时间
                            }
                            else
                            {
                                // A missing setting reads as 0 and a non-positive value leaves
                                // Timer_index as InitRest set it.
                                long t = Obvitec_Db.GetSetting("SaveSchedule", "0").ToInt64();
                                if (t > 0)
                                {
                                    Obvitec_Info.Timer_index = t;
                                }
                            }
                        }
                        // Cleared before the timer starts so later toggles skip the restore.
                        first_start = false;
                        this.timer.Enabled = value;
                    }
                }
            }
        }
        #region 窗口处理
        /// <summary>
        /// 显示事件管理窗口
        /// </summary>
        public void ShowMsgManage()
        {
            TimeClock.DbOp.FrmTimeView frm = new TimeClock.DbOp.FrmTimeView();
            // Edits count only when the window set dr to OK; any other close leaves listeners
            // untouched.
            frm.FormClosing += delegate(object t, FormClosingEventArgs dg)
            {
                //提交修改则更新Form1中的提醒事件列表
                if (frm.dr == DialogResult.OK)
                {
                    this.TipChanged();
                }
            };
            // Setting Normal on the form ShowOne returns brings it back if it was minimised or
            // maximised.
            Form _frm = quadaDex.RyForm.ShowOne(frm);
            _frm.WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// 快速添加提醒事件
        /// </summary>
        public void ShowQuickAddTip()
        {
            TimeClock.DbOp.FrmQuickAdd frm = new TimeClock.DbOp.FrmQuickAdd();
            // The quick-add form is hosted by a ModalForm with no owner; its OnDialogResult, not
            // FormClosing, reports the outcome, and OK triggers TipChanged.
            frm.mr = new quadaDex.ModalForm(null, frm);
            frm.mr.OnDialogResult += delegate(object t, DialogResult dg)
            {
                if (dg == DialogResult.OK)
                {
                    TipChanged();//刷新数据库里面的提醒事件
                }
            };
            frm.mr.ShowModal();
        }
        /// <summary>
        /// 显示日历管理窗口
        /// </summary>
        public void ShowCalendarManage()
        {
            TimeClock.DbOp.FrmTimeView frm = new TimeClock.DbOp.FrmTimeView();
            frm.FormClosing += delegate(object t, FormClosingEventArgs dg)
            {
                //提交修改则更新Form1中的提醒事件列表
                if (frm.dr == DialogResult.OK)
                {
                    this.TipChanged();
                }
            };
            // Same flow as ShowMsgManage, but the returned window is cast back to FrmTimeView so
            // its calendar tab can be selected.
            TimeClock.DbOp.FrmTimeView _frm = (TimeClock.DbOp.FrmTimeView)quadaDex.RyForm.ShowOne(frm);
            _frm.chromeTabControl1.SelectedTab = _frm.TabCalendar;
            _frm.WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// 提示事件修改过了
        /// </summary>
        private void TipChanged()
        {
            // Raises OnTimeTipChanged first, then notifies the tip view only if it has registered
            // a non-zero window handle.
            if (this.OnTimeTipChanged != null)
            {
                this.OnTimeTipChanged(this, new System.EventArgs());
            }

            if (Obvitec_Info.TipViewHandle != IntPtr.Zero)
            {
                //发送提示视图刷新事件
                galreNo.Win32.SendMessage(Obvitec_Info.TipViewHandle, 17189, 100, 1001);
            }

        }
        /// <summary>
        /// 显示设置窗口
        /// </summary>
        public void ShowSetting()
        {
            TimeClock.DbOp.FrmSetting frm = new TimeClock.DbOp.FrmSetting();
            // On OK the edge flags are cleared so the next tick re-checks full-screen and idle
            // state from scratch under the new settings; a still-idle user then gets a new
            // dt_start_idle.
            frm.FormClosing += delegate(object t, FormClosingEventArgs dg)
            {
                //提交修改则重置全屏与空闲状态
                if (frm.dr == DialogResult.OK)
                {
                    this.last_fullscreen = false;
                    last_idle = false;
                }
            };
            quadaDex.RyForm.ShowOne(frm);

        }
        /// <summary>
        /// 加载便签
        /// </summary>
        public void LoadSticky()
        {
            // Reopens every sticky note whose DeskShow is 1, one FrmSticky per row, loaded by its
            // id.
            talveVik.DataProvider DataProvider = new talveVik.DataProvider();
            talveVik.IDbInterface DbInterface = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            int pr = DbInterface.ConnDb(Obvitec_Db.SQLConnStr);
            // Work proceeds only when ConnDb returns 1, the same check every database method here
            // uses; otherwise nothing is shown, but Free still runs at the end.
            if (pr == 1)
            {
                DataSet ds = DbInterface.ReadData("select * from Sticky where DeskShow=1");
                if (DataProvider.HaveData(ds))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = ds.Tables[0].Rows[i];

                        TimeClock.DbOp.FrmSticky _frm = new TimeClock.DbOp.FrmSticky();
                        _frm.IsAdd = false;
                        _frm.Id = dr["id"].ToInt();
                        // ProcUse is held true only around loading and showing, then cleared
                        // before the next row.
                        _frm.ProcUse = true;
                        _frm.LoadSticky();
                        quadaDex.RyForm.ShowNoActiveWindow(_frm);
                        _frm.ProcUse = false;
                    }
                }

            }

            DbInterface.Free();
        }
        /// <summary>
        /// 打开新便签窗口
        /// </summary>
        public void OpenNewSticky()
        {
            TimeClock.DbOp.FrmSticky _frm = new TimeClock.DbOp.FrmSticky();
            _frm.ProcUse = true;
            // Id -1 with IsAdd true marks a note that has no row yet.
            _frm.Id = -1;
            _frm.IsAdd = true;
            _frm.StickyBackColor = Color.FromArgb(255, 255, 192);
            // Placed flush with the right edge of the primary working area, 20 px from the top;
            // for a 1920-wide area and a 250-wide form, X is 1670.
            _frm.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - _frm.Width, 20);
            _frm.Show();
            _frm.ProcUse = false;
        }
        #endregion
        #region 数据处理
        private bool GetIsDesignMode()
        {

            // True inside a designer host or when the license manager reports design time; guards
            // timer start, the constructor's database work and the minute work.
            return (this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) != null
                || LicenseManager.UsageMode == LicenseUsageMode.Designtime);
        }
        /// <summary>
        /// 更新下一次提醒时间
        /// </summary>
        public void UpdateTipTime()
        {
            // Defaults to non-silent: overdue reminders are shown as expired windows.
            UpdateTipTime(false);
        }
        /// <summary>
        /// 更新下一次提醒时间
        /// </summary>
        public void UpdateTipTime(bool slient)
        {
            // Defaults update_all to false, so only overdue rows and rows at the 2100 date are
            // touched.
            UpdateTipTime(slient, false);
        }
        /// <summary>
        /// Recalculates stored times for enabled, open rows except modtype 7. Without update_all
        /// only rows whose NextTipTime has passed or equals the 2100-01-01 never-expires date are
        /// read; with it, every such row is. Unless slient, an overdue row that CanTip allows is
        /// shown once as an expired tip and its OpenUrl or OpenFile action runs; then each row gets
        /// new NextTipTime, EarlierTipTime and Clac_Time.
        /// </summary>
        public void UpdateTipTime(bool slient, bool update_all)
        {
            talveVik.DataProvider DataProvider = new talveVik.DataProvider();
            talveVik.IDbInterface DbInterface = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            // Tables are ensured before connecting, so the first call on an empty database still
            // finds Dingshi.
            Obvitec_Db.CreateTable();
            int pr = DbInterface.ConnDb(Obvitec_Db.SQLConnStr);
            if (pr == 1)
            {
                talveVik.RyQuickSQL sql = new talveVik.RyQuickSQL("Dingshi");
                // One timestamp serves as both the query cut-off and the expiry test, so a row
                // cannot fall between them.
                DateTime dt = DateTime.Now;
                sql.AddParameter("@dt_now", dt);
                sql.AddParameter("@dt_end", new DateTime(2100, 1, 1));//永远不到期
                string _sql = "select * from Dingshi where (NextTipTime<@dt_now or NextTipTime=@dt_end) and modtype<>7 and Enabled=1 and TipClose=0";
                if (update_all)
                {
                    _sql = "select * from Dingshi where modtype<>7 and Enabled=1 and TipClose=0";
                }
                DataSet ds = DbInterface.ReadData(_sql, sql);
                if (DataProvider.HaveData(ds))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = ds.Tables[0].Rows[i];

                        // Only rows already past are shown as expired; a row at the never-expire
                        // date is recalculated silently.
                        if (!slient && dr["NextTipTime"].ToDateTime() < dt)
                        {
                            if (Obvitec_Db.CanTip(dt, 0, dr["ExceptXML"].ToString()))
                            {
                                //过期后的提醒
                                TimeClock.DbOp.FrmTip frm = new TimeClock.DbOp.FrmTip();
                                frm.LblTimeStr.Text = "过期时间:" + quadaDex.VarExtension.ToDateTime(dr["NextTipTime"]).ToString("yyyy年MM月dd日 HH:mm");
                                frm.Id = quadaDex.VarExtension.ToInt(dr["id"]);
                                frm.IsTemp = 0;
                                frm.RunTimeStr = dr["RunTimeStr"].ToString();
                                frm.Text = "【已过期】【" + dr["RunTimeStr"].ToString() + "】的提醒";
                                frm.LblState.Text = "过期提醒";
                                frm.LblState.ForeColor = Color.Red;
                                frm.TxtTitle.Text = dr["MsgTitle"].ToString();
                                frm.labelTx1.Text = dr["MsgText"].ToString();
                                frm.LblCloseTime.Visible = false;
                                frm.Show();
                                // The action is read from the row's SetXML after the window is
                                // shown; only OpenUrl and OpenFile run here, other actions are
                                // ignored for expired tips.
                                quadaDex.Storage storage = new Storage(dr["SetXML"].ToString());
                                storage.SelectNodeBySet();
                                string action = storage.GetAttrValue("ActionId");
                                string file = storage.GetAttrValue("File");
                                string pram = storage.GetAttrValue("Pram");
                                switch (action)
                                {
                                    case "OpenUrl":
                                        quadaDex.RyFiles.RunFile(file, "");
                                        break;
                                    case "OpenFile":
                                        quadaDex.RyFiles.RunFile(file, pram);
                                        break;
                                }
                            }
                        }

                        talveVik.RyQuickSQL sql2 = new talveVik.RyQuickSQL("Dingshi");

                        // The new time is computed from the current moment, and EarlierTipTime
                        // trails it by EarlierMinute; for example, 09:00 with EarlierMinute 15
                        // stores 08:45, and 0 makes the two equal.
                        DateTime _time = Obvitec_Db.GetNextTipTime2(dr, DateTime.Now);
                        sql2.AddField("NextTipTime", _time);
                        sql2.AddField("EarlierTipTime", _time.AddMinutes(-dr["EarlierMinute"].ToInt()));//计算提前提醒时间
                        sql2.AddField("Clac_Time", DateTime.Now);
                        // Once-only reminders (modtype 3) are closed after this recalculation, so
                        // the TipClose=0 filter drops them from later passes.
                        if (dr["modtype"].ToInt() == 3)
                        {
                            sql2.AddField("TipClose", 1);//如果只提醒一次，计算后将标记关闭
                        }
                        // The update is scoped by appending the row's id to the generated UPDATE
                        // text.
                        DbInterface.ExecuteNonQuery(sql2.GetUpdateSQL() + " where id=" + dr["id"].ToString(), sql2);

                    }
                    // Listeners are told only when at least one row was read.
                    TipChanged();
                }
                // Reuses sql only for its @dt_now parameter: temporary postponed rows whose time
                // has passed are deleted whether or not anything was recalculated.
                DbInterface.ExecuteNonQuery("delete from Dingshi where NextTipTime<@dt_now and TempTip=1", sql);//删除已过期的推迟提醒
            }
            // Free runs even when ConnDb did not return 1.
            DbInterface.Free();
        }
        /// <summary>
        /// Does the recalculation half of UpdateTipTime for modtype 7 rows only, with no
        /// expired-tip windows; it is called at start-up next to UpdateTipTime, and otherwise such
        /// rows get new times only when they fire in TimeElapsed.
        /// </summary>
        public void UpdateTipTime_start(bool slient)
        {
            talveVik.DataProvider DataProvider = new talveVik.DataProvider();
            talveVik.IDbInterface DbInterface = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            Obvitec_Db.CreateTable();
            int pr = DbInterface.ConnDb(Obvitec_Db.SQLConnStr);
            if (pr == 1)
            {
                talveVik.RyQuickSQL sql = new talveVik.RyQuickSQL("Dingshi");
                DateTime dt = DateTime.Now;
                sql.AddParameter("@dt_now", dt);
                sql.AddParameter("@dt_end", new DateTime(2100, 1, 1));//永远不到期
                string _sql = "select * from Dingshi where modtype=7 and Enabled=1 and TipClose=0";
                DataSet ds = DbInterface.ReadData(_sql, sql);
                if (DataProvider.HaveData(ds))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = ds.Tables[0].Rows[i];

                        talveVik.RyQuickSQL sql2 = new talveVik.RyQuickSQL("Dingshi");

                        DateTime _time = Obvitec_Db.GetNextTipTime2(dr, DateTime.Now);
                        sql2.AddField("NextTipTime", _time);
                        sql2.AddField("EarlierTipTime", _time.AddMinutes(-dr["EarlierMinute"].ToInt()));//计算提前提醒时间
                        sql2.AddField("Clac_Time", DateTime.Now);
                        if (dr["modtype"].ToInt() == 3)
                        {
                            sql2.AddField("TipClose", 1);//如果只提醒一次，计算后将标记关闭
                        }
                        DbInterface.ExecuteNonQuery(sql2.GetUpdateSQL() + " where id=" + dr["id"].ToString(), sql2);

                    }
                    TipChanged();
                }
                // Same cleanup of past temporary rows as UpdateTipTime.
                DbInterface.ExecuteNonQuery("delete from Dingshi where NextTipTime<@dt_now and TempTip=1", sql);//删除已过期的推迟提醒
            }
            DbInterface.Free();
        }

        #endregion
        #region 秒级处理
        /// <summary>
        /// Fires about once a second; each counting tick is one step of the rest countdown.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(1000);//实例化Timer类，设置间隔时间为1000毫秒；
        /// <summary>
        /// Starts one day back so the first tick in a minute's first 20 seconds runs the minute
        /// work.
        /// </summary>
        private DateTime lastRunTime = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Edge flags: the stop-calculation flags and idle records change only when full-screen or
        /// idle state is entered or left, not on every tick.
        /// </summary>
        private bool last_fullscreen = false;

        private bool last_idle = false;

        /// <summary>
        /// Re-entrancy guard: cleared on entry to TimeElapsed and set back at its end, so a tick
        /// arriving while one is still running returns at once.
        /// </summary>
        private bool TimeComplete = true;
        /// <summary>
        /// When idle was first detected; since detection lags the last input by IdleMinute, that
        /// span is added back when the idle record is made.
        /// </summary>
        private DateTime dt_start_idle = DateTime.Now;
        /// <summary>
        /// Previous IsRestNowing seen by the tick, taken at construction; a change between ticks
        /// marks a rest starting or ending.
        /// </summary>
        bool last_IsRestNowing = Obvitec_Info.IsRestNowing;
        /// <summary>
        /// Start of the current rest, set on the tick that sees IsRestNowing turn true.
        /// </summary>
        DateTime last_StartRestTime = DateTime.Now;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Wires the timer to the parent form and, outside design mode, creates tables, reads
        /// settings and the last close time; the timer itself is not started here.
        /// </summary>
        public RyTimeClock(System.Windows.Forms.Form parentForm)
        {
            InitializeComponent();
            this._parentForm = parentForm;

            // With SynchronizingObject set, Elapsed is invoked on the form's thread, which the tip
            // and rest windows created in TimeElapsed need.
            this.timer.SynchronizingObject = parentForm;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.TimeElapsed);
            if (this.GetIsDesignMode() == false)
            {
                Obvitec_Db.CreateTable();
                Obvitec_Info.ReadSetting();
                // CloseTime is stored as a timestamp number by the finalizer and converted back
                // here.
                Last_CloseTime = Obvitec_Db.GetSetting("CloseTime", "0").ToInt64().ToDateTime();
                if (Enabled)
                {
                    Obvitec_Info.InitRest();
                    // Unlike the Enabled setter, this pass uses update_all, recalculating every
                    // open non-modtype-7 row, not only overdue ones.
                    UpdateTipTime(false, true);
                    UpdateTipTime_start(false);
                    if (Obvitec_Info.RestTip_On && Obvitec_Info.SaveSchedule && first_start)
                    {
                        if (Obvitec_Info.IdleOver_On && Last_CloseTime.AddMinutes(Obvitec_Info.IdleOverMinute) < DateTime.Now)
                        {
                            
                            //上次程序退出时间超过空闲肯定来指定时间
                        }
                        else
                        {
                            long t = Obvitec_Db.GetSetting("SaveSchedule", "0").ToInt64();
                            if (t > 0)
                            {
                                Obvitec_Info.Timer_index = t;
                            }
                        }
                    }
                    first_start = false;
                }
            }
        }
        /// <summary>
        /// Persists the remaining countdown and the close time when rest tips and schedule saving
        /// are on, so the next start can restore Timer_index; it runs on the finalizer thread when
        /// the garbage collector finalizes this instance.
        /// </summary>
        ~RyTimeClock()
        {
            if (Obvitec_Info.RestTip_On && Obvitec_Info.SaveSchedule)
            {
                Obvitec_Db.SetSetting("SaveSchedule", Obvitec_Info.Timer_index.ToString());
                Obvitec_Db.SetSetting("CloseTime", DateTime.Now.ToTimeStamp().ToString());
            }
        }

        /// <summary>
        /// Per-second handler in three stages: record rest start and end, advance the rest
        /// countdown unless full screen or idle pauses it, and once per minute fire due reminders
        /// and log usage. The hourly silent recalculation runs on a different second so it never
        /// shares a tick with the minute work.
        /// </summary>
        private void TimeElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!TimeComplete)
            {
                return;
            }
            TimeComplete = false;
            DateTime dt_now = DateTime.Now;
            #region 休息状态记录
            // Edge detection on IsRestNowing: this handler sets it when a rest begins, so the next
            // tick stores the start time; when it turns false the rest's length becomes a Mode 3
            // record, for example 300 for 10:00:00 to 10:05:00.
            if (last_IsRestNowing != Obvitec_Info.IsRestNowing)
            {
                last_IsRestNowing = Obvitec_Info.IsRestNowing;
                if (!last_IsRestNowing)
                {
                    AddRestRecord(new RestInfo()
                    {
                        UserSecondTime = (DateTime.Now - last_StartRestTime).TotalSeconds.ToInt(),
                        Mode = 3
                    });
                }
                else
                {
                    last_StartRestTime = DateTime.Now;
                }
            }
            #endregion
            #region 休息状态验证
            // The countdown runs only while rest tips are on and no rest is under way; isRest
            // starts true and either pause check below can clear it for this tick.
            if (Obvitec_Info.RestTip_On && !Obvitec_Info.IsRestNowing)
            {
                bool isRest = true;
                if (Obvitec_Info.StopRestByFullScreen)
                {
                    // Full screen means the foreground window's width and height both equal the
                    // bounds of its screen; an exception from these calls is swallowed and the
                    // tick counts as not full screen.
                    try
                    {
                        IntPtr handle = WinAPI.User32.GetForegroundWindow();  // 获取当前活动窗口句柄
                        WinAPI.User32.GetWindowRect(handle, out Rectangle Rect); // 获取当前活动窗口区域
                        Rectangle ScreenRect = Screen.FromHandle(handle).Bounds;

                        if ((Rect.Bottom - Rect.Top == ScreenRect.Height) && (Rect.Right - Rect.Left == ScreenRect.Width))
                        {
                            isRest = false;
                            // The stop flag and reason are set only on entering full screen and
                            // cleared only on leaving it.
                            if (!last_fullscreen)
                            {
                                last_fullscreen = true;
                                Obvitec_Info.IsStopCalcRestNowing = true;
                                Obvitec_Info.IsStopCalcRestReason = "全屏";
                            }
                        }
                        else
                        {
                            if (last_fullscreen)
                            {
                                last_fullscreen = false;
                                Obvitec_Info.IsStopCalcRestNowing = false;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                if (Obvitec_Info.StopRestByIdle)
                {

                    // The last-input figure, treated as seconds after dividing by 1000, is
                    // compared with IdleMinute in seconds; for IdleMinute 5 the threshold is 300.
                    long LastInputTime = (quadaDex.RySystem.GetLastInputTime() / 1000).ToInt64();
                    if (LastInputTime >= Obvitec_Info.IdleMinute * 60)
                    {
                        // dt_start_idle is stamped only on the entering tick, so it marks
                        // detection, IdleMinute after the last input.
                        if (!last_idle)
                        {
                            last_idle = true;
                            Obvitec_Info.IsStopCalcRestNowing = true;
                            Obvitec_Info.IsStopCalcRestReason = "空闲";
                            dt_start_idle = DateTime.Now;
                        }
                        isRest = false;
                    }
                    else
                    {
                        if (last_idle)
                        {
                            last_idle = false;
                            Obvitec_Info.IsStopCalcRestNowing = false;
                            // The idle record counts from the last input rather than from
                            // detection; with IdleMinute 5, idle detected at 10:05 and input again
                            // at 10:20, it stores 1200 seconds.
                            AddRestRecord(new RestInfo()
                            {
                                UserSecondTime = (DateTime.Now - dt_start_idle.AddSeconds(-Obvitec_Info.IdleMinute * 60)).TotalSeconds.ToInt(),
                                Mode = 1
                            });
                            // isRest still true here means no full-screen pause this tick, so a
                            // long idle can reset the countdown.
                            if (isRest)
                            {
                                if (Obvitec_Info.Timer_index > 0)
                                {
                                    if (Obvitec_Info.IdleOver_On)
                                    {
                                        // Idle longer than IdleOverMinute counts as a rest taken,
                                        // so the countdown restarts at a full RestInteval minutes
                                        // in seconds. For example, 45 gives 2700. The idle counts
                                        // from the last input, as its record does.
                                        if (dt_start_idle.AddSeconds(-Obvitec_Info.IdleMinute * 60).AddMinutes(Obvitec_Info.IdleOverMinute) < dt_now)
                                        {
                                            Obvitec_Info.Timer_index = Obvitec_Info.RestInteval * 60;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (isRest)
                {
                    // One decrement per counting tick, so Timer_index is the seconds of active use
                    // left before a rest.
                    Obvitec_Info.Timer_index--;
                    #region 休息提醒
                    // Exactly 60 fires the pre-rest warning once each time the countdown passes
                    // it, one counting minute before the rest.
                    if (Obvitec_Info.Timer_index == 60)
                    {
                        if (Obvitec_Info.TipBeforeRest)
                        {
                            bool have = false;
                            try
                            {
                                // A warning already open in StickyList suppresses a second one; an
                                // exception while scanning is swallowed and leaves have false.
                                for (int j = 0; j < Obvitec_Info.StickyList.Count; j++)
                                {
                                    if (Obvitec_Info.StickyList[j] is TimeClock.DbOp.FrmBeforeRestTip)
                                    {
                                        have = true;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            if (!have)
                            {
                                TimeClock.DbOp.FrmBeforeRestTip frm = new TimeClock.DbOp.FrmBeforeRestTip();
                                frm.FormClosing += delegate(object sender2, FormClosingEventArgs e2)
                                {
                                    // IsDelay above 0 is a delay in minutes, stored as seconds in
                                    // a Mode 4 record (5 gives 300); -1 is a skip, a Mode 2 record
                                    // of 0 seconds; any other value adds nothing.
                                    if (frm.IsDelay > 0)
                                    {
                                        //推迟
                                        AddRestRecord(new RestInfo()
                                        {
                                            UserSecondTime = frm.IsDelay * 60,
                                            Mode = 4
                                        });

                                    }
                                    else if (frm.IsDelay == -1)
                                    {
                                        //跳过
                                        AddRestRecord(new RestInfo()
                                        {
                                            UserSecondTime = 0,
                                            Mode = 2
                                        });
                                    }
                                };
                                frm.Show();
                                frm.StartLoad();
                            }
                        }
                        // The sound plays at the 60 mark whether or not the warning window is on.
                        if (Obvitec_Info.SoundBeforeRest)
                        {
                            Obvitec_Info.PlaySound(Obvitec_Info.SysDbFolder + @"\animation\sound_tip\before_rest.mp3");
                        }
                    }
                    #endregion
                    else if (Obvitec_Info.Timer_index <= 0)
                    {
                        // Reaching zero starts the rest: IsRestNowing makes later ticks skip this
                        // whole block, and the next tick's edge check records the start. One
                        // FrmRest covers each screen, all ending at the same dt_end, Rest minutes
                        // from now; only the primary screen's form gets false as its second
                        // argument.
                        Obvitec_Info.IsRestNowing = true;
                        Screen m_Screen = Screen.PrimaryScreen;
                        DateTime dt_end = DateTime.Now.AddMinutes(Obvitec_Info.Rest);

                        foreach (Screen s in Screen.AllScreens)
                        {
                            if (s == Screen.PrimaryScreen)
                            {
                                TimeClock.DbOp.FrmRest frm = new TimeClock.DbOp.FrmRest(dt_end, false);
                                frm.Location = s.Bounds.Location;
                                frm.Size = s.Bounds.Size;
                                frm.Show();
                            }
                            else
                            {
                                TimeClock.DbOp.FrmRest frm = new TimeClock.DbOp.FrmRest(dt_end, true);
                                frm.Location = s.Bounds.Location;
                                frm.Size = s.Bounds.Size;
                                frm.Show();
                            }
                        }
                    }
                }
            }
            #endregion

            // The minute work runs in the first 20 seconds of a minute, and only if 30 seconds
            // have passed since it last ran, so with one-second ticks it runs at most once per
            // minute: for example at 10:00:00, skipping 10:00:01 to 10:00:19, then again at
            // 10:01:00.
            if (dt_now.Second < 20)
            {
                #region 整分执行
                if (lastRunTime.AddSeconds(30) > dt_now)
                {
                    //间隔小于30s 不执行
                }
                else
                {
                    // Design mode leaves here, restoring the re-entrancy flag, before any database
                    // work.
                    if (GetIsDesignMode())
                    {
                        TimeComplete = true;
                        return;
                    }
                    // Stamped before the work so a slow run still blocks repeats within this
                    // minute.
                    lastRunTime = dt_now;
                    #region 每小时钟声
                    if (dt_now.Minute == 0)
                    {
                        #region 时钟语音
                        if (Obvitec_Info.HourlyChime_On)
                        {
                            // Started on a new thread, so the tick continues without waiting for
                            // PlayHours to return.
                            System.Threading.Thread Thrd1 = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                            {
                                Obvitec_Info.PlayHours(true);
                            }));
                            Thrd1.Start();
                        }
                        #endregion
                    }
                    #endregion
                    talveVik.DataProvider DataProvider = new talveVik.DataProvider();
                    talveVik.IDbInterface DbInterface = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
                    int pr = DbInterface.ConnDb(Obvitec_Db.SQLConnStr);
                    if (pr == 1)
                    {
                        talveVik.RyQuickSQL sql = new talveVik.RyQuickSQL("Dingshi");
                        // dt2 is the current minute with seconds and milliseconds dropped,
                        // matching stored times exactly; 14:37:05.300 becomes 14:37:00.
                        DateTime dt = dt_now.Date; //忘记秒和毫秒
                        dt = dt.AddHours(dt_now.Hour);
                        DateTime dt2 = dt.AddMinutes(dt_now.Minute);

                        sql.AddParameter("@NextTipTime", dt2);
                        // A row is due when its main time or, with a non-zero EarlierMinute, its
                        // early-warning time equals this minute exactly; overdue rows are left to
                        // UpdateTipTime's start-up and hourly passes.
                        DataSet ds = DbInterface.ReadData("select * from Dingshi where (NextTipTime=@NextTipTime or (EarlierTipTime=@NextTipTime and EarlierMinute<>0)) and Enabled=1", sql);
                        if (DataProvider.HaveData(ds))
                        {
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                DataRow dr = ds.Tables[0].Rows[i];

                                quadaDex.Storage storage = new Storage(dr["SetXML"].ToString());
                                storage.SelectNodeBySet();
                                DateTime NextTipTime = dr["NextTipTime"].ToDateTime();

                                string action = storage.GetAttrValue("ActionId");
                                // File values are resolved with RyFiles.GetRealPath; for Speaker
                                // the resolved value is the text handed to speaker.
                                string file = quadaDex.RyFiles.GetRealPath(storage.GetAttrValue("File"));
                                string pram = storage.GetAttrValue("Pram");
                                #region 声音
                                // Sound defaults to on with the bundled tip.wav; an empty sound
                                // attribute also falls back to that file.
                                bool sound_on = storage.GetAttrValue("sound_on", true);
                                string sound_file = storage.GetAttrValue("sound", Obvitec_Info.SysDbFolder + @"\animation\sound\tip.wav");
                                if (sound_file.Length == 0)
                                {
                                    sound_file = Obvitec_Info.SysDbFolder + @"\animation\sound\tip.wav";
                                }
                                sound_file = Obvitec_Info.GetRealPath(sound_file);
                                #endregion
                                #region 图片
                                bool showpic_on = storage.GetAttrValue("showpic_on", false);
                                string showpic_file = Obvitec_Info.GetRealPath(storage.GetAttrValue("showpic", ""));
                                #endregion
                                string _run_file = "";
                                string _run_pram = "";
                                // Maps the action to a program and argument: the six system
                                // actions launch RyLine.exe from the startup folder, or from the
                                // base directory if absent there, with the action name as
                                // argument; an unrecognised action leaves _run_file empty, so
                                // nothing runs and isSysAction is false.
                                switch (action)
                                {
                                    case "Shutdown":
                                    case "Reboot":
                                    case "Logoff":
                                    case "Mute_On":
                                    case "Mute_Off":
                                    case "TimeSync":

                                        _run_file = Application.StartupPath + "\\RyLine.exe";
                                        if (!File.Exists(_run_file))
                                        {
                                            _run_file = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') + "\\RyLine.exe";
                                        }
                                        _run_pram = action;
                                        break;
                                    case "OpenUrl":
                                        _run_file = file;
                                        break;
                                    case "OpenFile":
                                        _run_file = file;
                                        _run_pram = pram;
                                        break;
                                    case "Speaker":

                                        _run_file = file;
                                        break;
                                }


                                // Snapshot handed to OnTimeTip; isSysAction is true whenever a
                                // program or speech is set to run.
                                TimeInfo mInfo = new TimeInfo()
                                {
                                    id = dr["id"].ToInt(),
                                    isTemp = dr["TempTip"].ToInt(),
                                    RunTime = quadaDex.VarExtension.ToDateTime(dr["RunTime"]),
                                    RunTimeStr = dr["RunTimeStr"].ToString(),
                                    StartTime = quadaDex.VarExtension.ToDateTime(dr["StartTime"]),
                                    MsgTitle = dr["MsgTitle"].ToString(),
                                    MsgText = dr["MsgText"].ToString(),
                                    ActionId = action,
                                    isSysAction = _run_file != "",
                                    File = file,
                                    Pram = pram
                                };

                                #region 更新提醒时间
                                // The row is recalculated and written before CanTip or any
                                // handler, so even a suppressed or cancelled tip moves on to its
                                // next time.
                                talveVik.RyQuickSQL sql2 = new talveVik.RyQuickSQL("Dingshi");
                                sql2.AddField("Clac_Time", DateTime.Now);
                                DateTime _time = Obvitec_Db.GetNextTipTime2(dr, DateTime.Now);
                                sql2.AddField("EarlierTipTime", _time.AddMinutes(-dr["EarlierMinute"].ToInt()));//计算提前提醒时间
                                sql2.AddField("NextTipTime", _time);
                                int ss = dr["EarlierMinute"].ToInt();//提前分钟
                                // A once-only row is closed unless this firing is its early
                                // warning: with EarlierMinute 10 and NextTipTime 09:00, the 08:50
                                // firing finds EarlierTipTime equal to dt2 and stays open; a null
                                // EarlierTipTime reads as ten years back, never equal, so it
                                // closes.
                                if (dr["modtype"].ToInt() == 3)
                                {
                                    if (ss == 0 || dr["EarlierTipTime"].ToDateTime(DateTime.Now.AddYears(-10)) != dt2)
                                    {
                                        //如果可能提前2次，则判断时间 如果时间一样就处理 1、无提前时间2、二次提前都计算了
                                        sql2.AddField("TipClose", 1);
                                    }
                                }
                                DbInterface.ExecuteNonQuery(sql2.GetUpdateSQL() + " where id=" + dr["id"].ToString(), sql2);
                                #endregion




                                // CanTip checks the current time against the row's ExceptXML,
                                // passing isTemp; a refusal skips the event, window, deletion and
                                // action, but the row is already recalculated.
                                if (Obvitec_Db.CanTip(dt_now, mInfo.isTemp, dr["ExceptXML"].ToString()))
                                {
                                    if (this.OnTimeTip != null)
                                    {
                                        this.OnTimeTip(this, mInfo);
                                    }

                                    #region 提醒
                                    // Cancel from a handler hides only the window; the deletion
                                    // and the action below still run.
                                    if (mInfo.Cancel == false)//没取消提醒
                                    {
                                        if (!storage.GetAttrValue("NoShowTip", false))//未设置为不显示提醒窗口
                                        {

                                            // FullScreenTip selects FrmFullScreenTip, which alone
                                            // gets the picture and the row's CustomShow; otherwise
                                            // FrmTip is used.
                                            if (Obvitec_Info.FullScreenTip)
                                            {
                                                TimeClock.DbOp.FrmFullScreenTip frm = new TimeClock.DbOp.FrmFullScreenTip();
                                                frm.Id = mInfo.id;
                                                frm.isTemp = mInfo.isTemp;
                                                frm.RunTimeStr = mInfo.RunTimeStr;
                                                if (sound_on)
                                                {
                                                    frm.PlaySound(sound_file);
                                                }
                                                if (showpic_on)
                                                {
                                                    frm.gif_path = showpic_file;
                                                }
                                                frm.AddCustomShow(dr["CustomShow"].ToString(), NextTipTime);
                                                if (mInfo.isTemp == 1)
                                                {
                                                    frm.Text = "【" + dr["RunTimeStr"].ToString() + "】推迟的提醒";
                                                    frm.LblRunTimeStr.Text = "【" + dr["RunTimeStr"].ToString() + "】推迟的提醒";
                                                    frm.LblState.Text = "推迟的提醒";
                                                    frm.LblState.ForeColor = Color.Cyan;
                                                }
                                                else
                                                {
                                                    frm.Text = "【" + dr["RunTimeStr"].ToString() + "】的提醒";
                                                    frm.LblRunTimeStr.Text = "【" + dr["RunTimeStr"].ToString() + "】的提醒";
                                                    if (ss != 0)
                                                    {
                                                        // The early label shows only on the early-warning
                                                        // firing. EarlierMinute up to 60 reads in minutes,
                                                        // under 1440 in whole hours, otherwise whole days,
                                                        // by integer division: 90 gives 1 in hours, 60 stays
                                                        // 60 minutes, 2880 gives 2 days.
                                                        if (dr["EarlierTipTime"].ToDateTime(DateTime.Now.AddYears(-10)) == dt2)
                                                        {
                                                            string s = "";
                                                            if (ss <= 60)
                                                            {
                                                                s = ss + "分钟";
                                                            }
                                                            else if (ss < 1440)
                                                            {
                                                                s = (ss / 60) + "小时";
                                                            }
                                                            else
                                                            {
                                                                s = (ss / 60 / 24) + "天";
                                                            }
                                                            frm.LblState.Text = "提前【" + s + "】的提醒";
                                                            frm.LblState.ForeColor = Color.Cyan;
                                                        }
                                                    }
                                                }
                                                frm.TxtTitle.Text = mInfo.MsgTitle;
                                                frm.labelTx1.Text = mInfo.MsgText;
                                                frm.Show();
                                            }
                                            else
                                            {
                                                TimeClock.DbOp.FrmTip frm = new TimeClock.DbOp.FrmTip();
                                                frm.Id = mInfo.id;
                                                frm.IsTemp = mInfo.isTemp;
                                                frm.RunTimeStr = mInfo.RunTimeStr;
                                                if (sound_on)
                                                {
                                                    frm.PlaySound(sound_file);
                                                }
                                                if (mInfo.isTemp == 1)
                                                {
                                                    frm.Text = "【" + dr["RunTimeStr"].ToString() + "】推迟的提醒";
                                                    frm.LblState.Text = "推迟提醒";
                                                    frm.LblState.ForeColor = Color.Blue;
                                                }
                                                else
                                                {
                                                    frm.Text = "【" + dr["RunTimeStr"].ToString() + "】的提醒";
                                                }

                                                frm.TxtTitle.Text = mInfo.MsgTitle;
                                                frm.labelTx1.Text = mInfo.MsgText;
                                                frm.Show();
                                            }

                                        }
                                    }
                                    #endregion

                                    // Temporary postponed rows are single-use, deleted by id once
                                    // shown.
                                    if (mInfo.isTemp == 1)
                                    {
                                        DbInterface.ExecuteNonQuery("delete from Dingshi where id=" + mInfo.id.ToString()); //临时的用完删除
                                    }



                                    if (_run_file != "")
                                    {
                                        // Speech runs on a new thread; everything else is started
                                        // through RyFiles.RunFile with its argument.
                                        if (action == "Speaker")
                                        {
                                            new Thread(() =>
                                            {
                                                speaker(_run_file);
                                            }).Start();
                                        }
                                        else
                                        {
                                            quadaDex.RyFiles.RunFile(_run_file, _run_pram);
                                        }

                                    }
                                }
                            }
                            // Listeners are refreshed once after all due rows, when any were
                            // found.
                            TipChanged();
                        }

                    }
                    DbInterface.Free();
                    #region 统计使用时长
                    // Usage logging rides on the minute work, so it adds at most one row per
                    // minute.
                    if (Obvitec_Info.CalcWorkInfo)
                    {
                        CalcWorkInfo(dt_now);
                    }
                    #endregion
                }
                #endregion
            }
            else if (dt_now.Second == 40)
            {
                // Hourly silent pass: on second 40 of the hour's first minute, overdue rows are
                // recalculated without windows, outside the first 20 seconds that the minute work
                // uses.
                if (dt_now.Minute == 0)
                {
                    UpdateTipTime(true);

                }
            }
            // Reached on every path except the design-mode return, which resets the flag itself.
            TimeComplete = true;
        }
        /// <summary>
        /// Reads text aloud with the configured rate, volume and, if one is named, voice; the
        /// asynchronous flag lets Speak return without waiting, and any failure is swallowed.
        /// </summary>
        internal static void speaker(string text)
        {
            try
            {
                COM.SpVoice spVoice = new COM.SpVoice();
                spVoice.Rate = Obvitec_Info.SpeakerRate;// int [-10-10]
                spVoice.Volume = Obvitec_Info.SpeakerVolume;
                if (Obvitec_Info.Speaker != "")
                {
                    spVoice.SetVoices(Obvitec_Info.Speaker);
                }
                spVoice.Speak(text, COM.SpVoice.Flags.SVSFlagsAsync);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// 开机使用时长统计
        /// </summary>
        /// <param name="dt_now"></param>
        void CalcWorkInfo(DateTime dt_now)
        {
            // Logs one 60-second WorkInfo row for the minute just ended: stype 1 if input came
            // within the last 60 seconds, else 0. For 14:37:05.300 the row spans 14:36:00 to
            // 14:37:00.
            long LastInputTime = (quadaDex.RySystem.GetLastInputTime() / 1000).ToInt64();
            DateTime dt = dt_now.AddSeconds(-dt_now.Second).AddMilliseconds(-dt_now.Millisecond);
            int stype = 0;
            if (LastInputTime >= 60)
            {
                stype = 0;
            }
            else
            {
                stype = 1;
            }

            talveVik.IDbInterface DbInterface = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            // WorkInfo uses its own connection string, separate from the reminder data.
            int pr = DbInterface.ConnDb(Obvitec_Db.WorkInfo_ConnStr);
            if (pr == 1)
            {
                talveVik.RyQuickSQL sql = new talveVik.RyQuickSQL("WorkInfo");

                sql.AddField("StartTime", dt.AddMinutes(-1));
                sql.AddField("EndTime", dt);
                sql.AddField("stype", stype);
                sql.AddField("totalSecond", 60);
                DbInterface.ExecuteNonQuery(sql.GetInsertSQL(), sql);
            }
            DbInterface.Free();
        }
        /// <summary>
        /// 增加休息记录
        /// </summary>
        /// <param name="info"></param>
        void AddRestRecord(RestInfo info)
        {
            // The list is trimmed by one before adding once it holds more than 1000, so it tops
            // out at 1001 records, oldest dropped first.
            if (Obvitec_Db.list_rest.Count > 1000)
            {
                Obvitec_Db.list_rest.RemoveAt(0);
            }
            Obvitec_Db.list_rest.Add(info);
            if (OnRestDataChanged != null)
            {
                OnRestDataChanged(this, new EventArgs());
            }
        }



        private void Timer1_Tick(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Standard component pattern: the designer container is disposed only on an explicit
        /// Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion
        /// <summary>
        /// Signature of OnTimeTip; the TimeInfo argument is a fresh object per due row, so a Cancel
        /// set during one call affects only that row.
        /// </summary>
        public delegate void TimeHandler(object sender, TimeInfo e);
    }
    #region 附属事件类
    /// <summary>
    /// 定时器事件
    /// </summary>
    public class TimeInfo
    {

        /// <summary>
        /// 提醒时间 不带有秒
        /// </summary>
        public DateTime RunTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime;
        /// <summary>
        /// 消息文字
        /// </summary>
        public string MsgText;
        /// <summary>
        /// 消息标题
        /// </summary>
        public string MsgTitle;
        /// <summary>
        /// 执行时间
        /// </summary>
        public string RunTimeStr;
        /// <summary>
        /// 提醒ID
        /// </summary>
        public int id = 0;
        /// <summary>
        /// Copied from TempTip: 1 marks a postponed reminder, which is labelled as postponed,
        /// deleted after firing, and passed to CanTip.
        /// </summary>
        public int isTemp = 0;
        /// <summary>
        /// 执行动作
        /// </summary>
        public string ActionId = "";

        /// <summary>
        /// 应用程序路径
        /// </summary>
        public string File = "";
        /// <summary>
        /// 参数
        /// </summary>
        public string Pram = "";
        /// <summary>
        /// 是否为本系统动作
        /// </summary>
        public bool isSysAction = false;

        /// <summary>
        /// 是否取消提醒
        /// </summary>
        public bool Cancel { get; set; } = false;


    }
    #endregion
}
