/*
 * Drives the tip manager, the quick-add dialog and the calendar tab through their controls,
 * checking both the screen and the Dingshi rows behind them. AnswerMessageBox arms a timer before
 * an action that shows a message box, so the box is answered from inside its own modal loop. Row
 * reads a tip back by title and gives null when there is none. Item finds a list entry by its
 * text. Guid titles keep leftover rows in the shared database out of the way.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using quadaDex;
using talveVik;
using TimeClock.DbOp;
using Xunit;
using static TimeClock.Tests.RestFormsTests;

namespace TimeClock.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Answers the next message box with the given result, as the user's click would.
        /// </summary>
        internal static void AnswerMessageBox(DialogResult answer)
        {
            // Polling every 100 ms lets the timer be armed before the box exists. It keeps polling
            // until a box appears.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += delegate
            {
                // The box is matched by its type name rather than by type.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    // The timer is disposed first, so one arming answers only one box. Setting
                    // DialogResult then ends that box's modal loop.
                    timer.Dispose();
                    box.DialogResult = answer;
                }
            };
            timer.Start();
        }

        internal static DataRow Row(string title)
        {
            RyQuickSQL quick = new RyQuickSQL("Dingshi");
            quick.AddParameter("@title", title);
            return new DataProvider().GetData(DbTests.Read(Obvitec_Db.SQLConnStr, "select * from Dingshi where MsgTitle=@title", quick));
        }

        static ListViewItem Item(ListView lv, string title)
        {
            // FirstOrDefault gives null when no entry has that text, which the tests use to check
            // that a tip is absent.
            return lv.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == title);
        }

        [Fact]
        public void QuickAdd_refuses_an_empty_title_then_stores_a_one_time_tip()
        {
            Obvitec_Db.CreateTable();
            string title = "quick " + Guid.NewGuid();
            DateTime due = DateTime.Now.AddMinutes(5);
            FrmQuickAdd frm = new FrmQuickAdd();
            // mr wraps the form so ShowModal can run it. The Shown handler then drives the form
            // from inside that modal loop.
            frm.mr = new ModalForm(null, frm);
            frm.Shown += delegate
            {
                Find<galreNo.DateTimePickerEX>(frm, "DtTipTime").Value = due;
                // The first click comes before any title is typed. The armed OK answers the
                // warning box, and the form is expected to stay visible.
                AnswerMessageBox(DialogResult.OK);
                Find<Button>(frm, "BtnOK").PerformClick();
                Assert.True(frm.Visible);
                Find<galreNo.TextBoxEx2>(frm, "TxtTitle").Text = title;
                Find<galreNo.TextBoxEx2>(frm, "TxtText").Text = "text";
                Find<Button>(frm, "BtnOK").PerformClick();
            };
            Assert.Equal(DialogResult.OK, frm.mr.ShowModal());
            DataRow row = Row(title);
            Assert.Equal(3, row["modtype"].ToInt());
            // The stored time is expected without seconds, trimmed to hour and minute; for
            // example, 10:07:42 is stored as 10:07:00.
            Assert.Equal(due.Date.AddHours(due.Hour).AddMinutes(due.Minute), row["NextTipTime"].ToDateTime());
            // The absence of any empty-title row shows that the refused first click stored
            // nothing.
            Assert.Equal(0, DbTests.Read(Obvitec_Db.SQLConnStr, "select count(*) from Dingshi where MsgTitle=''").Tables[0].Rows[0][0].ToInt());
        }

        [Fact]
        public void Manager_disables_enables_and_deletes_tips()
        {
            Obvitec_Db.CreateTable();
            string a = "tip a " + Guid.NewGuid(), b = "tip b " + Guid.NewGuid(), temp = "postponed " + Guid.NewGuid();
            DateTime due = DateTime.Now.Date.AddDays(3).AddHours(8);
            Obvitec_Db.AddTip(a, "", due);
            Obvitec_Db.AddTip(b, "", due);
            // The extra arguments make temp a postponed tip, which the manager list is expected to
            // leave out.
            Obvitec_Db.AddTip(temp, "", due, 1, "");
            FrmTimeView frm = new FrmTimeView();
            frm.Show();
            ListView lv = Find<ListView>(frm, "LvTip");
            Assert.Equal(Obvitec_Db.GetNextTipTimeStr(due, false), Item(lv, a).SubItems[2].Text);
            Assert.Null(Item(lv, temp));
            // dr becomes OK only after a change. The unchanged form at the end checks the other
            // case.
            Assert.NotEqual(DialogResult.OK, frm.dr);

            Item(lv, a).Selected = true;
            Find<Button>(frm, "BtnDisable").PerformClick();
            Assert.Equal("提醒已禁用", Item(lv, a).SubItems[2].Text);
            Assert.Equal(0, Row(a)["Enabled"].ToInt());
            Assert.Equal(DialogResult.OK, frm.dr);

            // Enabling works the next time out again from the row.
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            db.ConnDb(Obvitec_Db.SQLConnStr);
            // NextTipTime is pushed into the past before enabling. Getting due back shows that
            // enabling recomputes the time from the row instead of keeping the stored value.
            db.ExecuteNonQuery("update Dingshi set NextTipTime='2000-01-01 00:00:00.000' where id=" + Row(a)["id"]);
            db.Free();
            Item(lv, a).Selected = true;
            Find<Button>(frm, "BtnEnable").PerformClick();
            Assert.Equal(1, Row(a)["Enabled"].ToInt());
            Assert.Equal(due, Row(a)["NextTipTime"].ToDateTime());

            Item(lv, b).Selected = true;
            // Yes is armed before the click because PerformClick blocks while the confirmation box
            // is open.
            AnswerMessageBox(DialogResult.Yes);
            Find<Button>(frm, "BtnDelete").PerformClick();
            Assert.Null(Row(b));
            Assert.Null(Item(lv, b));
            frm.Close();

            FrmTimeView unchanged = new FrmTimeView();
            unchanged.Show();
            unchanged.Close();
            Assert.NotEqual(DialogResult.OK, unchanged.dr);
        }

        [Fact]
        public void Open_manager_refreshes_when_the_engine_changes_tips()
        {
            // ShowMsgManage returns while the manager stays open, so the test finds the manager
            // among the open forms.
            RyTimeClock clock = new RyTimeClock(new Form());
            clock.ShowMsgManage();
            FrmTimeView frm = Application.OpenForms.OfType<FrmTimeView>().Single();
            ListView lv = Find<ListView>(frm, "LvTip");
            string title = "fired " + Guid.NewGuid();
            // The tip due five minutes ago is added directly to the table. After UpdateTipTime
            // handles it as overdue, the open manager is expected to reload and show it as
            // finished.
            Obvitec_Db.AddTip(title, "", DateTime.Now.AddMinutes(-5));

            clock.UpdateTipTime();
            Pump(() => Item(lv, title) != null, 5000);
            Assert.Equal("已执行完毕", Item(lv, title)?.SubItems[2].Text);
            frm.Close();
            // Closing the manager is expected to clear the handle kept in Obvitec_Info.
            Assert.Equal(IntPtr.Zero, Obvitec_Info.TipViewHandle);
            // The overdue tip also opened a FrmTip. ToList copies the forms first because closing
            // changes OpenForms.
            foreach (FrmTip tip in Application.OpenForms.OfType<FrmTip>().ToList())
            {
                tip.Close();
            }
        }

        [Fact]
        public void Calendar_shows_lunar_days_and_holidays_added_in_the_list()
        {
            Obvitec_Db.CreateTable();
            string id = Guid.NewGuid().ToString("N");
            FrmTimeView frm = new FrmTimeView();
            frm.Show();
            frm.chromeTabControl1.SelectedTab = frm.TabCalendar;
            // Add fills in the name, type and code boxes, then clicks add. The id suffix lets Day
            // look for exact names that no other run produced.
            void Add(string name, int type, string code)
            {
                Find<galreNo.TextBoxEx2>(frm, "TxtHolidayName").Text = name + id;
                Find<ComboBox>(frm, "CbHolidayType").SelectedIndex = type;
                Find<galreNo.TextBoxEx2>(frm, "TxtHolidayCode").Text = code;
                Find<Button>(frm, "BtnAddHoliday").PerformClick();
            }
            // GetDayText joins the day's lines with newlines: the day number, then the lunar text,
            // then any holiday names. Day splits them apart.
            string[] Day(int month, int day) => frm.GetDayText(new DateTime(2026, month, day)).Split('\n');

            Assert.Equal(new[] { "1", "十五" }, Day(5, 1).Take(2));
            // The lunar line can hold a month name instead of a lunar day.
            Assert.Equal("四月", Day(5, 17)[1]);
            // Types are picked by index in the type box. Type 1 takes a lunar code, so 0815 lands
            // on a solar day in September. Under types 0 and 2, 0500 and 0501 are expected to give
            // the month's last day and its last Monday.
            Add("劳动节", 0, "0501");
            Add("中秋节", 1, "0815");
            Add("母亲节", 2, "0520");
            Add("月末", 0, "0500");
            Add("最后周一", 2, "0501");
            Add("节气", 3, "");
            // The malformed code 5-1 is expected to raise a message box and add nothing, which is
            // why six of the seven names reach the list.
            AnswerMessageBox(DialogResult.OK);
            Add("错误", 0, "5-1");
            Assert.Contains("劳动节" + id, Day(5, 1));
            Assert.Contains("中秋节" + id, Day(9, 25));
            Assert.Contains("母亲节" + id, Day(5, 10));
            Assert.Contains("月末" + id, Day(5, 31));
            Assert.Contains("最后周一" + id, Day(5, 25));
            // A week before the 2nd Sunday is the 1st Sunday, which the 2nd-Sunday code must not
            // match.
            Assert.DoesNotContain("母亲节" + id, Day(5, 3));
            ListView list = Find<ListView>(frm, "LvHoliday");
            Assert.Equal(6, list.Items.Cast<ListViewItem>().Count(i => i.Text.EndsWith(id)));

            // Only this run's entries are selected, so one click and one Yes delete them all.
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = item.Text.EndsWith(id);
            }
            AnswerMessageBox(DialogResult.Yes);
            Find<Button>(frm, "BtnDelHoliday").PerformClick();
            Assert.DoesNotContain("劳动节" + id, Day(5, 1));
            Assert.Equal(0, list.Items.Cast<ListViewItem>().Count(i => i.Text.EndsWith(id)));
            frm.Close();
        }
    }
}
