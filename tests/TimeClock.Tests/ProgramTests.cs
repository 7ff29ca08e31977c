/*
 * Runs RyTimeClock and the main window end to end against the real tables, files, processes and X
 * session. Tick calls the private TimeElapsed through reflection, so one timer step runs on demand
 * without waiting for the timer. NewClock empties Setting, clears the rest flag, builds a clock
 * and then sets RestTip_On to false. AddTip creates a one-time tip and then overwrites chosen
 * columns, matched by title. CloseAll closes every open form and empties StickyList. Much of the
 * state is static in Obvitec_Info, so each test sets the flags it relies on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using quadaDex;
using talveVik;
using TimeClock.DbOp;
using Xunit;
using static TimeClock.Tests.ManagerTests;
using static TimeClock.Tests.RestFormsTests;

namespace TimeClock.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Looked up once. Its sender and event-args parameters are passed as null.
        /// </summary>
        static readonly MethodInfo TimeElapsed = typeof(RyTimeClock).GetMethod("TimeElapsed", BindingFlags.NonPublic | BindingFlags.Instance);

        static void Tick(RyTimeClock clock) => TimeElapsed.Invoke(clock, new object[] { null, null });

        static List<T> Open<T>() where T : Form => Application.OpenForms.OfType<T>().ToList();

        /// <summary>
        /// Open returns a copied list, so closing forms does not change the collection being
        /// walked.
        /// </summary>
        static void CloseAll()
        {
            foreach (Form f in Open<Form>())
            {
                f.Close();
            }
            Obvitec_Info.StickyList.Clear();
        }

        static int Exec(string sql, RyQuickSQL quick = null, string connStr = null)
        {
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            db.ConnDb(connStr ?? Obvitec_Db.SQLConnStr);
            int n = quick == null ? db.ExecuteNonQuery(sql) : db.ExecuteNonQuery(sql, quick);
            db.Free();
            return n;
        }

        /// <summary>
        /// A one-time tip through Obvitec_Db.AddTip, then the given fields changed.
        /// </summary>
        static string AddTip(DateTime dt, params object[] fields)
        {
            string title = "tip " + Guid.NewGuid();
            Obvitec_Db.AddTip(title, "text of " + title, dt);
            RyQuickSQL quick = new RyQuickSQL("Dingshi");
            // fields alternates column name and value. With none, no update runs and the tip keeps
            // what AddTip stored.
            for (int i = 0; i < fields.Length; i += 2)
            {
                quick.AddField((string)fields[i], fields[i + 1]);
            }
            quick.AddParameter("@title", title);
            if (fields.Length > 0)
            {
                // The update is limited to one row by the title, which the Guid keeps unique.
                Exec(quick.GetUpdateSQL() + " where MsgTitle=@title", quick);
            }
            return title;
        }

        static string Action(string action, string file, string pram)
        {
            Storage s = new Storage();
            s.SelectNodeBySet();
            s.SetAttrValue("ActionId", action);
            s.SetAttrValue("File", file);
            s.SetAttrValue("Pram", pram);
            s.SetAttrValue("sound_on", false);
            return s.XMLText;
        }

        static RyTimeClock NewClock()
        {
            Obvitec_Db.CreateTable();
            // Setting is emptied before the clock is built, so no stored settings from earlier
            // tests reach it.
            Exec("delete from Setting");
            Obvitec_Info.IsRestNowing = false;
            RyTimeClock clock = new RyTimeClock(new Form());
            // Set after the constructor, so it replaces whatever value the constructor loaded.
            Obvitec_Info.RestTip_On = false;
            return clock;
        }

        [Fact]
        public void Start_opens_the_main_window_and_the_notes_left_on_the_desktop()
        {
            Obvitec_Db.CreateTable();
            Exec("delete from Setting");
            // All existing notes are hidden first, so the one inserted next is the only note on
            // screen; Single below relies on that.
            Exec("update Sticky set DeskShow=0");
            RyQuickSQL quick = new RyQuickSQL("Sticky");
            quick.AddField("Content", "left on the desktop");
            quick.AddField("DeskShow", 1);
            quick.AddField("Setting", "");
            Exec(quick.GetInsertSQL(), quick);

            Form1 main = new Form1();
            main.Show();
            Assert.Equal("定时提醒助手", main.Text);
            Assert.Equal(new[] { "提醒管理", "快速添加提醒", "日历", "新建便签", "设置" },
                main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.True(main.ryTimeClock1.Enabled);
            Assert.StartsWith("距离休息还有 ", Find<Label>(main, "LblRest").Text);
            Assert.Equal("left on the desktop", Find<Control>(Open<FrmSticky>().Single(), "TxtContent").Text);
            // The clock is stopped and the note is hidden again, so later tests start without
            // either of them.
            main.ryTimeClock1.Enabled = false;
            Exec("update Sticky set DeskShow=0");
            CloseAll();
        }

        [Fact]
        public void Overdue_tips_pop_up_as_expired_and_move_on()
        {
            RyTimeClock clock = NewClock();
            string once = AddTip(DateTime.Now.AddHours(-2));
            // The daily tip started three days ago is expected to get a NextTipTime later than
            // now.
            string daily = AddTip(DateTime.Now.AddDays(-3), "modtype", 2, "StartTime", DateTime.Now.AddDays(-3));
            // February 30th never comes: the row holds the never-expire date and is no overdue tip.
            DateTime never = new DateTime(2100, 1, 1);
            // Month 1 with day 29 is zero-based, which makes it February 30th.
            string feb30 = AddTip(never, "modtype", 6, "SetXML", NextTipTimeTests.Xml("Month", "1", "day", "29"));

            clock.UpdateTipTime();

            FrmTip tip = Open<FrmTip>().Single(f => f.TxtTitle.Text == once);
            Assert.StartsWith("【已过期】【", tip.Text);
            Assert.Equal("text of " + once, tip.labelTx1.Text);
            Assert.Equal(1, Row(once)["TipClose"].ToInt());
            Assert.True(Row(daily)["NextTipTime"].ToDateTime() > DateTime.Now);
            Assert.DoesNotContain(Open<FrmTip>(), f => f.TxtTitle.Text == feb30);
            Assert.Equal(never, Row(feb30)["NextTipTime"].ToDateTime());
            CloseAll();
        }

        [Fact]
        public void The_minute_tick_fires_due_tips_their_actions_and_usage_logging()
        {
            // The per-minute work runs in seconds 0-19 of a minute.
            while (DateTime.Now.Second < 1 || DateTime.Now.Second > 8)
            {
                Thread.Sleep(200);
            }
            // The loop above waits for seconds 1 to 8, so the setup and the tick both fit inside
            // the 0-19 window of the same minute. minute is now without seconds; for example,
            // 10:07:42.3 gives 10:07:00.
            DateTime now = DateTime.Now, minute = now.Date.AddHours(now.Hour).AddMinutes(now.Minute);
            string script = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sh"), mark = script + ".ran";
            // The script appends its first argument to mark, so each file or address an action
            // opens leaves one line.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> " + mark + "\n");
            Process("chmod", "+x " + script);
            // Documents and URLs go to the desktop's opener: here the script, as xdg-open.
            string bin = Directory.CreateDirectory(script + ".bin").FullName, path = Environment.GetEnvironmentVariable("PATH");
            // The copy named xdg-open sits in a directory placed first on PATH, so it is found
            // before any other opener.
            File.Copy(script, Path.Combine(bin, "xdg-open"));
            File.WriteAllText(mark + ".txt", "");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            string ryLineLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RyLine.log");
            File.Delete(ryLineLog);
            // Existing tips are all disabled, so only the tips added below can fire.
            Exec("update Dingshi set Enabled=0");

            RyTimeClock clock = NewClock();
            // With CalcWorkInfo set, the tick is expected to write the WorkInfo row that is
            // checked below.
            Obvitec_Info.CalcWorkInfo = true;
            string once = AddTip(now);
            // early is due ten minutes from now with ten minutes of early notice, so its early
            // time is this minute. It is expected to pop up while keeping TipClose at 0 for its
            // real time.
            string early = AddTip(now.AddMinutes(10), "EarlierMinute", 10, "EarlierTipTime", minute);
            string open = AddTip(now, "SetXML", Action("OpenFile", script, "arg1"));
            string shutdown = AddTip(now, "SetXML", Action("Shutdown", "", ""));
            AddTip(now, "SetXML", Action("OpenUrl", "http://127.0.0.2:1/x", ""));
            AddTip(now, "SetXML", Action("OpenFile", mark + ".txt", ""));
            // soft_startTime is moved six minutes back before UpdateTipTime_start recomputes the
            // tips that count from start. The modtype 7 tip is expected to pop up on this tick.
            string afterStart = AddTip(now.AddDays(1), "modtype", 7, "Interval", 5);
            Obvitec_Info.soft_startTime = minute.AddMinutes(-6);
            clock.UpdateTipTime_start(false);
            // The postponed tip is added after the recompute. The tick is expected to show it
            // under its 08:00 text and delete its row.
            Obvitec_Db.AddTip("postponed", "text", now, 1, "08:00");

            Tick(clock);

            List<FrmTip> tips = Open<FrmTip>();
            Assert.Equal("【" + Row(once)["RunTimeStr"] + "】的提醒", tips.Single(f => f.TxtTitle.Text == once).Text);
            Assert.Equal(1, Row(once)["TipClose"].ToInt());
            Assert.Contains(tips, f => f.TxtTitle.Text == early);
            Assert.Equal(0, Row(early)["TipClose"].ToInt());
            Assert.Equal("【08:00】推迟的提醒", tips.Single(f => f.TxtTitle.Text == "postponed").Text);
            Assert.Null(Row("postponed"));
            Assert.Contains(tips, f => f.TxtTitle.Text == afterStart);
            // The actions finish outside the tick. This waits up to 10 seconds for the log and for
            // three lines in mark, one each from the script, the address and the text file.
            Pump(() => File.Exists(ryLineLog) && File.Exists(mark) && File.ReadAllLines(mark).Length == 3, 10000);
            Environment.SetEnvironmentVariable("PATH", path);
            // Ordinal sorting makes the check independent of which action finished first.
            Assert.Equal(new[] { mark + ".txt", "arg1", "http://127.0.0.2:1/x" }, File.ReadAllLines(mark).OrderBy(l => l, StringComparer.Ordinal));
            // The shutdown action is checked only through its entry in RyLine.log.
            Assert.Contains("Shutdown", File.ReadAllText(ryLineLog));
            RyQuickSQL work = new RyQuickSQL("WorkInfo");
            work.AddParameter("@EndTime", minute);
            DataRow logged = new DataProvider().GetData(DbTests.Read(Obvitec_Db.WorkInfo_ConnStr, "select * from WorkInfo where EndTime=@EndTime", work));
            // The usage row covers the minute that just ended: 60 seconds, from minute minus one
            // up to minute.
            Assert.Equal(60, logged["totalSecond"].ToInt());
            Assert.Equal(minute.AddMinutes(-1), logged["StartTime"].ToDateTime());
            CloseAll();

            // With FullScreenTip on, the full-screen window shows instead.
            Exec("update Dingshi set Enabled=0");
            RyTimeClock full = NewClock();
            // The earlier tips were disabled just before, so only shown can fire on this tick, and
            // FullScreenTip sends it to the full-screen window.
            Obvitec_Info.FullScreenTip = true;
            string shown = AddTip(now);
            Tick(full);
            FrmFullScreenTip fs = Open<FrmFullScreenTip>().Single(f => f.TxtTitle.Text == shown);
            Assert.Equal("【" + Row(shown)["RunTimeStr"] + "】的提醒", fs.LblRunTimeStr.Text);
            Assert.DoesNotContain(Open<FrmTip>(), f => f.TxtTitle.Text == shown);
            Exec("update Dingshi set Enabled=0");
            CloseAll();
            File.Delete(script);
            File.Delete(mark);
            File.Delete(mark + ".txt");
            Directory.Delete(bin, true);
        }

        static void Process(string file, string args)
        {
            // Waits for the process to exit, so its effect on file mode, pointer or focus is in
            // place before the next step.
            System.Diagnostics.Process.Start(file, args).WaitForExit();
        }

        [Fact]
        public void Rest_cycle_prompts_rests_and_records()
        {
            RyTimeClock clock = NewClock();
            List<RestInfo> records = Obvitec_Db.list_rest;
            int changed = 0;
            clock.OnRestDataChanged += delegate { changed++; };
            Obvitec_Info.RestTip_On = true;
            Obvitec_Info.SoundBeforeRest = false;
            Obvitec_Info.StopRestByFullScreen = false;
            Obvitec_Info.StopRestByIdle = false;
            Obvitec_Info.Rest = 1;
            Obvitec_Info.RestInteval = 2;

            // Each tick takes one from Timer_index, as 120 becoming 119 below shows. The value is
            // set again before the second tick, so both ticks start from the same point.
            Obvitec_Info.Timer_index = 61;
            Tick(clock);
            Obvitec_Info.Timer_index = 61;
            Tick(clock);
            Assert.Single(Open<FrmBeforeRestTip>());

            // From 1, the next tick starts the rest: IsRestNowing turns true and FrmRest opens.
            Obvitec_Info.Timer_index = 1;
            Tick(clock);
            Assert.True(Obvitec_Info.IsRestNowing);
            FrmRest rest = Open<FrmRest>().Single();
            Tick(clock);
            // Closing FrmRest ends the rest and restarts the countdown at 120, which is
            // RestInteval 2 times 60 seconds. The next tick records a mode 3 entry, raises
            // OnRestDataChanged once and lowers the count to 119.
            rest.Close();
            Assert.False(Obvitec_Info.IsRestNowing);
            Assert.Equal(120, Obvitec_Info.Timer_index);
            Tick(clock);
            Assert.Equal(1, changed);
            Assert.Equal(3, records.Last().Mode);
            Assert.Equal(119, Obvitec_Info.Timer_index);

            // Idle pause: the countdown stops while the X server reports no input for IdleMinute.
            Obvitec_Info.StopRestByIdle = true;
            // IdleMinute 0 makes any idle time count, so the tick pauses with the reason 空闲 and
            // Timer_index stays at 119.
            Obvitec_Info.IdleMinute = 0;
            Tick(clock);
            Assert.True(Obvitec_Info.IsStopCalcRestNowing);
            Assert.Equal("空闲", Obvitec_Info.IsStopCalcRestReason);
            Assert.Equal(119, Obvitec_Info.Timer_index);
            // xdotool moves the pointer so the X server sees new input. With IdleMinute back at 1
            // the pause ends, a mode 1 record is added, and counting resumes at 118.
            Process("xdotool", "mousemove_relative 1 1");
            Obvitec_Info.IdleMinute = 1;
            Tick(clock);
            Assert.False(Obvitec_Info.IsStopCalcRestNowing);
            Assert.Equal(1, records.Last().Mode);
            Assert.Equal(118, Obvitec_Info.Timer_index);

            // The idle counts from the last input, IdleMinute before it was seen: past
            // IdleOverMinute it counts as a rest, and the countdown starts over.
            Obvitec_Info.IdleMinute = 0;
            Tick(clock);
            Process("xdotool", "mousemove_relative 1 1");
            Obvitec_Info.IdleMinute = 1;
            // The idle time here passes IdleOverMinute, so it counts as a rest. Timer_index
            // restarts at 120, and this tick takes it to 119.
            Obvitec_Info.IdleOverMinute = 1;
            Tick(clock);
            Assert.Equal(119, Obvitec_Info.Timer_index);
            Obvitec_Info.StopRestByIdle = false;

            // Full-screen pause: a focused window that covers the screen stops the countdown.
            Obvitec_Info.StopRestByFullScreen = true;
            // A borderless form whose bounds equal the primary screen's bounds covers the whole
            // screen.
            Form cover = new Form() { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, Bounds = Screen.PrimaryScreen.Bounds };
            cover.Show();
            // With a condition that never turns true, Pump just runs the message loop for 300 ms,
            // so the window is mapped before it is focused.
            Pump(() => false, 300);
            Process("xdotool", "windowfocus --sync " + cover.Handle);
            Tick(clock);
            Assert.Equal("全屏", Obvitec_Info.IsStopCalcRestReason);
            Assert.Equal(119, Obvitec_Info.Timer_index);
            cover.Close();
            // Once the covering form is closed, the pause ends and the next tick lowers the count
            // to 118.
            Pump(() => false, 300);
            Tick(clock);
            Assert.False(Obvitec_Info.IsStopCalcRestNowing);
            Assert.Equal(118, Obvitec_Info.Timer_index);
            Obvitec_Info.StopRestByFullScreen = false;
            Obvitec_Info.RestTip_On = false;
            CloseAll();
        }
    }
}
