/*
 * Drives the rest-reminder windows in-process. Each test sets the shared static fields of
 * Obvitec_Info (Timer_index, IsRestNowing, RestInteval, StickyList) and opens a form. It then
 * clicks the form's buttons with PerformClick or lets its timers run through Pump, and checks what
 * the form wrote back to those fields. Because that state is static and shared, each test resets
 * the fields it relies on before opening a form. Pump and Find are also used by the other test
 * classes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using TimeClock.DbOp;
using Xunit;

namespace TimeClock.Tests
{
    public class RestFormsTests
    {
        /// <summary>
        /// Runs the message loop until done returns true or ms milliseconds pass, sleeping 20 ms
        /// between rounds so form timers can tick; it returns silently on timeout, so callers
        /// assert the outcome themselves.
        /// </summary>
        internal static void Pump(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches the whole control tree by name; a missing name throws from the [0] index
            // rather than giving null.
            return (T)parent.Controls.Find(name, true)[0];
        }

        static FrmBeforeRestTip OpenPrompt(long timer_index)
        {
            // IsRestNowing must be false first, since the prompt closes itself once a rest is
            // under way, as the second test shows.
            Obvitec_Info.IsRestNowing = false;
            Obvitec_Info.Timer_index = timer_index;
            FrmBeforeRestTip frm = new FrmBeforeRestTip();
            frm.Show();
            frm.StartLoad();
            return frm;
        }

        [Fact]
        public void Prompt_postpones_or_starts_the_rest_and_follows_the_countdown()
        {
            FrmBeforeRestTip frm = OpenPrompt(60);
            Assert.Contains(frm, Obvitec_Info.StickyList);
            Assert.Contains("60", Find<Label>(frm, "LblTime").Text);
            Obvitec_Info.Timer_index = 42;
            // The label picks up the new counter only while the message loop runs, so the test
            // waits up to 5 s for the text to change.
            Pump(() => Find<Label>(frm, "LblTime").Text.Contains("42"), 5000);
            Assert.Equal("距离休息还有 42 秒", Find<Label>(frm, "LblTime").Text);
            Find<Button>(frm, "BtnDelay").PerformClick();
            Assert.Equal(5, frm.IsDelay);
            // Postponing adds IsDelay minutes to the counter: 42 + 5 × 60 = 342.
            Assert.Equal(342, Obvitec_Info.Timer_index);
            Assert.DoesNotContain(frm, Obvitec_Info.StickyList);

            frm = OpenPrompt(59);
            Find<Button>(frm, "BtnRestNow").PerformClick();
            Assert.Equal(-1, frm.IsDelay);
            // RyTimeClock's next tick counts down past 0 and opens the rest screens.
            Assert.Equal(0, Obvitec_Info.Timer_index);
        }

        [Fact]
        public void Prompt_closed_without_a_choice_or_by_the_rest_leaves_the_countdown()
        {
            FrmBeforeRestTip frm = OpenPrompt(55);
            frm.Close();
            // Closing with no button leaves IsDelay at 0 and the countdown untouched at 55.
            Assert.Equal(0, frm.IsDelay);
            Assert.Equal(55, Obvitec_Info.Timer_index);

            frm = OpenPrompt(1);
            Obvitec_Info.IsRestNowing = true;
            Pump(() => frm.IsDisposed, 5000);
            Assert.True(frm.IsDisposed);
            Assert.Equal(0, frm.IsDelay);
            Assert.DoesNotContain(frm, Obvitec_Info.StickyList);
        }

        [Fact]
        public void Rest_screens_count_down_and_the_primary_ends_the_rest()
        {
            // RestInteval 45 lets the reset be checked: after the rest the counter must hold 45 ×
            // 60 = 2700 seconds.
            Obvitec_Info.RestInteval = 45;
            Obvitec_Info.IsRestNowing = true;
            Obvitec_Info.Timer_index = 0;
            // The bool marks a secondary screen, which hides BtnEnd; the primary, ending in 3 s,
            // closes the secondary and clears IsRestNowing when it finishes.
            FrmRest primary = new FrmRest(DateTime.Now.AddSeconds(3), false);
            FrmRest secondary = new FrmRest(DateTime.Now.AddHours(1), true);
            primary.Show();
            secondary.Show();
            // By the first update under 3 s remain, so the label shows 00:00 to 00:02.
            Assert.Matches("^休息剩余 00:0[0-2]$", Find<Label>(primary, "LblTime").Text);
            Assert.False(Find<Button>(secondary, "BtnEnd").Visible);
            Pump(() => primary.IsDisposed, 8000);
            Assert.True(primary.IsDisposed);
            Assert.True(secondary.IsDisposed);
            Assert.False(Obvitec_Info.IsRestNowing);
            Assert.Equal(2700, Obvitec_Info.Timer_index);

            // Ended early by the user; a secondary screen alone reaching its end changes nothing.
            Obvitec_Info.IsRestNowing = true;
            Obvitec_Info.Timer_index = 0;
            secondary = new FrmRest(DateTime.Now.AddSeconds(1), true);
            secondary.Show();
            Pump(() => secondary.IsDisposed, 5000);
            Assert.True(secondary.IsDisposed);
            Assert.True(Obvitec_Info.IsRestNowing);
            primary = new FrmRest(DateTime.Now.AddHours(1), false);
            primary.Show();
            Find<Button>(primary, "BtnEnd").PerformClick();
            Assert.False(Obvitec_Info.IsRestNowing);
            Assert.Equal(2700, Obvitec_Info.Timer_index);
        }

        [Fact]
        public void FullScreenTip_shows_custom_dates_and_the_picture()
        {
            string gif = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gif");
            new Bitmap(20, 20).Save(gif, ImageFormat.Gif);
            FrmFullScreenTip frm = new FrmFullScreenTip();
            frm.gif_path = gif;
            // The day is fixed so the expected text is stable. Type 0, 1 and 2 render as birth
            // date with age, anniversary with years, and countdown with days. The lunar 1960 birth
            // date gives 65, one less than the year difference 66, because that lunar date falls
            // later in the year.
            frm.AddCustomShow("<root><item Name=\"妈妈\" IsLunar=\"1\" Type=\"0\" Year=\"1960\" Month=\"8\" Day=\"15\" />"
                + "<item Name=\"结婚\" Type=\"1\" Year=\"2010\" Month=\"5\" Day=\"1\" />"
                + "<item Name=\"春节\" IsLunar=\"1\" Type=\"2\" Year=\"2027\" Month=\"1\" Day=\"1\" /></root>", new DateTime(2026, 5, 1, 8, 30, 0));
            frm.Show();
            Assert.Equal("妈妈 出生日期:农历1960年八月十五 满65岁\n结婚 纪念日:阳历2010年5月1日 16周年\n春节 倒计时:农历2027年正月初一 还有281天",
                Find<Label>(frm, "LblCustomShow").Text);
            Assert.True(Find<Label>(frm, "LblCustomShow").Visible);
            Assert.NotNull(Find<PictureBox>(frm, "pictureBox1").Image);
            Assert.True(Find<PictureBox>(frm, "pictureBox1").Visible);
            Assert.Equal(Screen.PrimaryScreen.Bounds, frm.Bounds);
            Find<Button>(frm, "BtnOK").PerformClick();
            Assert.True(frm.IsDisposed);

            frm = new FrmFullScreenTip();
            // An empty string hides the custom-date label.
            frm.AddCustomShow("", DateTime.Now);
            Assert.False(Find<Label>(frm, "LblCustomShow").Visible);
            frm.Dispose();
        }
    }
}
