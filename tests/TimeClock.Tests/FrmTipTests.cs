/*
 * Exercises the FrmTip reminder window and the text properties of TipInfo and HolidayInfo. Open
 * makes sure the tables exist, sets the shared auto-close minutes, fills in the title and message,
 * shows the form and pumps messages once so its load code runs. Rows reads Dingshi rows back by
 * title to see what a snooze stored. Titles carry a new Guid, so rows left by earlier runs do not
 * match. Find and Pump come in from RestFormsTests through the static using.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using TimeClock.DbOp;
using Xunit;

using static TimeClock.Tests.RestFormsTests;

namespace TimeClock.Tests
{
    public class FrmTipTests
    {
        static FrmTip Open(string title, int autoCloseMinute)
        {
            Obvitec_Db.CreateTable();
            // Obvitec_Info holds this value statically, so it stays set for any test that runs
            // afterwards.
            Obvitec_Info.AutoCloseMinute = autoCloseMinute;
            FrmTip frm = new FrmTip { RunTimeStr = "每天 15:00" };
            frm.TxtTitle.Text = title;
            frm.labelTx1.Text = "三点开会";
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        static DataTable Rows(string title)
        {
            talveVik.IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            db.ConnDb(Obvitec_Db.SQLConnStr);
            talveVik.RyQuickSQL sql = new talveVik.RyQuickSQL("Dingshi");
            sql.AddField("MsgTitle", title);
            DataTable table = db.ReadData("select * from Dingshi where MsgTitle=@MsgTitle", sql).Tables[0];
            db.Free();
            return table;
        }

        [Fact]
        public void Ok_closes_the_tip()
        {
            FrmTip frm = Open("确定关闭", 0);
            // With autoCloseMinute 0 the snooze box is expected to start on its no-snooze entry.
            Assert.Equal("无需推迟提醒", Find<ComboBox>(frm, "ryComboBox1").Text);
            Find<Button>(frm, "BtnOK").PerformClick();
            Assert.True(frm.IsDisposed);
        }

        [Fact]
        public void Snoozing_stores_a_one_time_tip_and_closes()
        {
            string title = "推迟" + Guid.NewGuid().ToString("N");
            FrmTip frm = Open(title, 0);
            DateTime before = DateTime.Now.AddMinutes(5);
            // Setting SelectedIndex to 1 picks a snooze. The form is expected to store the tip and
            // close itself within this one assignment, so before and after bracket the due time.
            Find<ComboBox>(frm, "ryComboBox1").SelectedIndex = 1;
            DateTime after = DateTime.Now.AddMinutes(5);
            Assert.True(frm.IsDisposed);
            DataRow row = Rows(title).Rows[0];
            Assert.Equal("三点开会", row["MsgText"].ToString());
            Assert.Equal(1, Convert.ToInt32(row["TempTip"]));
            Assert.Equal("每天 15:00", row["RunTimeStr"].ToString());
            DateTime due = Convert.ToDateTime(row["NextTipTime"]);
            // The lower bound is widened by one minute because the stored due time may land up to
            // a minute earlier than five minutes from the selection.
            Assert.InRange(due, before.AddMinutes(-1), after);
        }

        [Fact]
        public void The_no_snooze_entry_keeps_the_tip_open()
        {
            string title = "不推迟" + Guid.NewGuid().ToString("N");
            FrmTip frm = Open(title, 0);
            ComboBox combo = Find<ComboBox>(frm, "ryComboBox1");
            // Raising OnSelectedIndexChanged through reflection runs the handler while the index
            // stays on the no-snooze entry. The form must then stay open and store no row.
            typeof(ComboBox).GetMethod("OnSelectedIndexChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
            Assert.False(frm.IsDisposed);
            Assert.Equal(0, Rows(title).Rows.Count);
            frm.Close();
        }

        [Fact]
        public void Auto_close_counts_down_and_closes_at_zero()
        {
            FrmTip frm = Open("自动关闭", 1);
            Label label = Find<Label>(frm, "LblCloseTime");
            // Pump waits up to 3 seconds for the first countdown update. With one minute set, 59
            // seconds are expected to be left after the first tick.
            Pump(() => label.Text != "未知", 3000);
            Assert.Equal("本界面将在 59秒 后关闭", label.Text);
            // Setting the private _CloseSecond to 2 shortens the wait, so the close at zero
            // happens within the 4-second pump.
            typeof(FrmTip).GetField("_CloseSecond", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, 2);
            Pump(() => frm.IsDisposed, 4000);
            Assert.True(frm.IsDisposed);
        }

        [Fact]
        public void TipInfo_texts_follow_their_rules()
        {
            // 90 minutes is expected as 1 hour, with the other 30 dropped. 1500 minutes, which is
            // 25 hours, is expected as 1 day.
            TipInfo tip = new TipInfo { EarlierMinute = 90 };
            Assert.Equal("提前1小时", tip.Attr);
            tip.EarlierMinute = 1500;
            Assert.Equal("提前1天", tip.Attr);
            // A past EndTime takes priority over a future StartTime. Once EndTime is cleared, the
            // not-started text is left.
            tip.EndTime = DateTime.Now.AddDays(-1);
            tip.StartTime = DateTime.Now.AddDays(1);
            Assert.Equal("任务已过期", tip.State_Str);
            tip.EndTime = null;
            Assert.Equal("任务未开始", tip.State_Str);
            tip.state = 5;
            Assert.Equal("", tip.State_Str);
            // Modtype 7 with a past NextTipTime gives the finished text, but Enabled set to false
            // is expected to override it.
            tip.Modtype = 7;
            tip.NextTipTime = DateTime.Now.AddMinutes(-1);
            Assert.Equal("本次已执行完毕", tip.NextTipTimeStr);
            tip.Enabled = false;
            Assert.Equal("提醒已禁用", tip.NextTipTimeStr);
        }

        [Fact]
        public void HolidayInfo_update_reads_the_time_code()
        {
            // The code is the month followed by a two-digit day part. Under Type 0, 00 gives the
            // month's last day. Under Type 2, 20 gives the 2nd Sunday, so those digits read as
            // position then weekday, with 0 for Sunday. The three-character 520 is expected to
            // give empty text.
            HolidayInfo day = new HolidayInfo { Type = 0, Holiday_Time = "0500" };
            day.Update();
            Assert.Equal("5月最后一天", day.Holiday_Time_str);
            day.Type = 2;
            day.Holiday_Time = "0520";
            day.Update();
            Assert.Equal("5月第2个周日", day.Holiday_Time_str);
            day.Holiday_Time = "520";
            day.Update();
            Assert.Equal("", day.Holiday_Time_str);
            Assert.Equal("星期节日", day.TypeStr);
        }
    }
}
