/*
 * Tests Obvitec_Db.GetNextTipTime, GetNextTipTime2, CanTip and GetNextTipTimeStr on rows built in
 * memory instead of read from the database. Row builds a single-row table with RunTime equal to
 * StartTime and TempTip set to 0. Xml writes attribute pairs onto the set node of a Storage to
 * make SetXML and ExceptXML texts. Except builds an exception list that holds one range. Each case
 * passes its own current time, except the distance strings, which read the clock, and the
 * program-start case, which sets and then restores the shared start time.
 */
using System;
using System.Data;
using quadaDex;
using Xunit;

namespace TimeClock.Tests
{
    public class NextTipTimeTests
    {
        static DataRow Row(int modtype, int interval, DateTime start, string setXml = "", string exceptXml = "")
        {
            DataTable t = new DataTable();
            foreach (string c in new[] { "modtype", "Interval", "StartTime", "RunTime", "SetXML", "ExceptXML", "TempTip" })
            {
                // Columns added by name only are string-typed, so the int and DateTime values
                // reach the code under test as text.
                t.Columns.Add(c);
            }
            return t.Rows.Add(modtype, interval, start, start, setXml, exceptXml, 0);
        }

        internal static string Xml(params string[] pairs)
        {
            Storage s = new Storage();
            s.SelectNodeBySet();
            // pairs must have an even length, ordered as name then value.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                s.SetAttrValue(pairs[i], pairs[i + 1]);
            }
            return s.XMLText;
        }

        static DateTime D(int y, int m, int d, int h = 0, int min = 0) => new DateTime(y, m, d, h, min, 0);

        [Fact]
        public void Interval_types_align_to_StartTime()
        {
            // The comment's example: start 08:00, interval 30, now 09:10 gives 09:30.
            Assert.Equal(D(2026, 1, 1, 9, 30), Obvitec_Db.GetNextTipTime(Row(0, 30, D(2026, 1, 1, 8)), D(2026, 1, 1, 9, 10)));
            // A current time before StartTime gives StartTime itself.
            Assert.Equal(D(2026, 1, 1, 8), Obvitec_Db.GetNextTipTime(Row(0, 30, D(2026, 1, 1, 8)), D(2026, 1, 1, 7)));
            // Type 1 with interval 2 steps in hours from 08:00. At 11:30 the 10:00 step has
            // passed, so 12:00 is next.
            Assert.Equal(D(2026, 1, 1, 12), Obvitec_Db.GetNextTipTime(Row(1, 2, D(2026, 1, 1, 8)), D(2026, 1, 1, 11, 30)));
            // Type 2 steps in days: from the 1st at 08:00, 3-day steps reach the 4th and then the
            // 7th. At 09:00 on the 5th the 4th has passed, so the 7th is next.
            Assert.Equal(D(2026, 1, 7, 8), Obvitec_Db.GetNextTipTime(Row(2, 3, D(2026, 1, 1, 8)), D(2026, 1, 5, 9)));
            // Type 3 is expected to return StartTime even long after it, unlike the types that
            // step forward.
            Assert.Equal(D(2026, 3, 3, 3, 3), Obvitec_Db.GetNextTipTime(Row(3, 1, D(2026, 3, 3, 3, 3)), D(2027, 1, 1)));
        }

        [Fact]
        public void Weekly_finds_the_next_flagged_weekday()
        {
            // 2026-01-05 is a Monday; only Wednesday is flagged.
            DataRow row = Row(4, 1, D(2026, 1, 5, 8), Xml("week", "0010000"));
            // From Tuesday the answer is that week's flagged Wednesday. From Thursday it is the
            // next week's. Exactly at Wednesday 08:00 it also moves to the next week, so a time
            // equal to now counts as passed.
            Assert.Equal(D(2026, 1, 7, 8), Obvitec_Db.GetNextTipTime(row, D(2026, 1, 6, 9)));
            Assert.Equal(D(2026, 1, 14, 8), Obvitec_Db.GetNextTipTime(row, D(2026, 1, 8, 9)));
            Assert.Equal(D(2026, 1, 14, 8), Obvitec_Db.GetNextTipTime(row, D(2026, 1, 7, 8)));
            // Every second week: the week after the start's is skipped.
            Assert.Equal(D(2026, 1, 21, 8), Obvitec_Db.GetNextTipTime(Row(4, 2, D(2026, 1, 5, 8), Xml("week", "0010000")), D(2026, 1, 8, 9)));
            // Unreadable SetXML is expected to give a time earlier than the start instead of
            // throwing.
            Assert.True(Obvitec_Db.GetNextTipTime(Row(4, 1, D(2026, 1, 5, 8), "<bad"), D(2026, 1, 8)) < D(2026, 1, 1));
            // A StartTime later in this week (Friday) comes before the flagged days ahead of it.
            Assert.Equal(D(2026, 1, 9, 9), Obvitec_Db.GetNextTipTime(Row(4, 1, D(2026, 1, 9, 9), Xml("week", "1111111")), D(2026, 1, 7, 8)));
            // Past the last flagged day of an active week, the next active week is two weeks on.
            Assert.Equal(D(2026, 1, 25, 9), Obvitec_Db.GetNextTipTime(Row(4, 2, D(2026, 1, 5, 9), Xml("week", "0000001")), D(2026, 1, 11, 10)));
        }

        [Fact]
        public void Monthly_by_day_and_by_weekday_position()
        {
            // day 4 gives the 5th, so day is zero-based. In March the current time is already past
            // the 5th, so the April date follows.
            Assert.Equal(D(2026, 4, 5, 8), Obvitec_Db.GetNextTipTime(Row(5, 1, D(2026, 1, 1, 8), Xml("day", "4")), D(2026, 3, 10)));
            // With revday 1, day 0 counts from the end of the month and gives the last day, the
            // 28th in a 28-day February.
            Assert.Equal(D(2026, 2, 28, 8), Obvitec_Db.GetNextTipTime(Row(5, 1, D(2026, 1, 1, 8), Xml("day", "0", "revday", "1")), D(2026, 2, 10)));
            // April 2026 starts on a Wednesday (3); the second Friday (5) is 9 days later, as GetWeekIndexTime's comment says.
            Assert.Equal(D(2026, 4, 10, 8), Obvitec_Db.GetNextTipTime(Row(5, 1, D(2026, 1, 1, 8), Xml("month_mode", "1", "week_m", "5", "weekindex_m", "2")), D(2026, 4, 2)));
            // weekindex_m -1 is expected to give the month's last Friday.
            Assert.Equal(D(2026, 4, 24, 8), Obvitec_Db.GetNextTipTime(Row(5, 1, D(2026, 1, 1, 8), Xml("month_mode", "1", "week_m", "5", "weekindex_m", "-1")), D(2026, 4, 2)));
            // System weeks count from the Monday of the month's first week, here 2026-03-30.
            Assert.Equal(D(2026, 4, 3, 8), Obvitec_Db.GetNextTipTime(Row(5, 1, D(2026, 1, 1, 8), Xml("month_mode", "1", "week_m", "5", "weekindex_m", "1", "weektype_m", "1")), D(2026, 4, 2)));
        }

        [Fact]
        public void Yearly_solar_and_lunar()
        {
            // Month and day are both zero-based: Month 4 with day 0 gives May 1st. In June that
            // day has passed, so the next year's is returned.
            Assert.Equal(D(2027, 5, 1, 8), Obvitec_Db.GetNextTipTime(Row(6, 1, D(2020, 1, 1, 8), Xml("Month", "4", "day", "0")), D(2026, 6, 1)));
            // 正月初一 falls on 2026-02-17 and 2027-02-06.
            DataRow lunar = Row(6, 1, D(2020, 1, 1, 8), Xml("IsLunar", "1", "Month", "0", "day", "0"));
            Assert.Equal(D(2026, 2, 17, 8), Obvitec_Db.GetNextTipTime(lunar, D(2026, 1, 20)));
            Assert.Equal(D(2027, 2, 6, 8), Obvitec_Db.GetNextTipTime(lunar, D(2026, 3, 1)));
            // A StartTime on lunar 二月廿九 of 2026, a day February 2026 lacks.
            Assert.Equal(D(2027, 2, 6, 8), Obvitec_Db.GetNextTipTime(Row(6, 1, D(2026, 4, 16, 8), Xml("IsLunar", "1", "Month", "0", "day", "0")), D(2026, 5, 1)));
        }

        [Fact]
        public void After_start_type_counts_from_the_program_start()
        {
            DateTime saved = Obvitec_Info.soft_startTime;
            Obvitec_Info.soft_startTime = new DateTime(2026, 1, 1, 9, 0, 40);
            // 09:00:40 plus 30 minutes is 09:30:40. The expected 09:31 shows the leftover seconds
            // rounded up to the next whole minute.
            Assert.Equal(D(2026, 1, 1, 9, 31), Obvitec_Db.GetNextTipTime(Row(7, 30, D(2020, 1, 1)), D(2026, 1, 1, 9, 1)));
            Obvitec_Info.soft_startTime = saved;
        }

        static string Except(int type, int exType, string start, string end) =>
            Xml("ExceptionType", type.ToString(), "ExceptionCount", "1", "ExType1", exType.ToString(), "ExStart1", start, "ExEnd1", end);

        [Fact]
        public void CanTip_applies_time_weekday_and_date_ranges()
        {
            // A range whose end comes before its start wraps past midnight. 22:00 to 06:00 covers
            // 23:30 and also its end at 06:00, but not noon. Only the time of day is compared,
            // since the range is applied on another day.
            string night = Except(0, 0, "2000-01-01 22:00", "2000-01-01 06:00");
            Assert.False(Obvitec_Db.CanTip(D(2026, 1, 1, 23, 30), 0, night));
            Assert.False(Obvitec_Db.CanTip(D(2026, 1, 1, 6, 0), 0, night));
            Assert.True(Obvitec_Db.CanTip(D(2026, 1, 1, 12), 0, night));
            // Passing 1 instead of 0 is expected to let the same night time through.
            Assert.True(Obvitec_Db.CanTip(D(2026, 1, 1, 23, 30), 1, night));
            // 00:00 to 23:59 spans the whole day, so noon is excluded.
            Assert.False(Obvitec_Db.CanTip(D(2026, 1, 1, 12), 0, Except(0, 0, "2000-01-01 00:00", "2000-01-01 23:59")));
            // ExceptionType 1 turns the list into allowed times, here weekdays 1 to 5. A Friday
            // passes and the Saturday after it does not.
            string workdaysOnly = Xml("ExceptionType", "1", "ExceptionCount", "1", "ExType1", "2", "ExStartWeek1", "1", "ExEndWeek1", "5");
            Assert.True(Obvitec_Db.CanTip(D(2026, 1, 9), 0, workdaysOnly));
            Assert.False(Obvitec_Db.CanTip(D(2026, 1, 10), 0, workdaysOnly));
            // ExType 3 is a date-time range. A day inside it is refused, and the day after its end
            // is allowed.
            string holiday = Except(0, 3, "2026-02-01 00:00", "2026-02-07 23:59");
            Assert.False(Obvitec_Db.CanTip(D(2026, 2, 3, 12), 0, holiday));
            Assert.True(Obvitec_Db.CanTip(D(2026, 2, 8, 12), 0, holiday));
        }

        [Fact]
        public void GetNextTipTime2_skips_excepted_times()
        {
            // Daily at 08:00, weekends (6-7) excluded: from Friday 2026-01-09 the next is Monday the 12th.
            string weekend = Xml("ExceptionType", "0", "ExceptionCount", "1", "ExType1", "2", "ExStartWeek1", "6", "ExEndWeek1", "7");
            Assert.Equal(D(2026, 1, 12, 8), Obvitec_Db.GetNextTipTime2(Row(2, 1, D(2026, 1, 1, 8), "", weekend), D(2026, 1, 9, 9)));
            // Without ExceptXML the same row gives Saturday, so the skip comes from the exceptions
            // alone.
            Assert.Equal(D(2026, 1, 10, 8), Obvitec_Db.GetNextTipTime2(Row(2, 1, D(2026, 1, 1, 8)), D(2026, 1, 9, 9)));
            // Yearly on May 1st with 2027's excepted: the next is 2028's, solar and lunar (正月初一 2028 is 01-26).
            string year2027 = Except(0, 3, "2027-01-01 00:00", "2027-12-31 23:59");
            Assert.Equal(D(2028, 5, 1, 8), Obvitec_Db.GetNextTipTime2(Row(6, 1, D(2020, 1, 1, 8), Xml("Month", "4", "day", "0"), year2027), D(2026, 6, 1)));
            Assert.Equal(D(2028, 1, 26, 8), Obvitec_Db.GetNextTipTime2(Row(6, 1, D(2020, 1, 1, 8), Xml("IsLunar", "1", "Month", "0", "day", "0"), year2027), D(2026, 3, 1)));
        }

        [Fact]
        public void GetNextTipTimeStr_describes_the_distance()
        {
            // These cases read DateTime.Now. The extra half minute in 30.5 and 125.5 keeps the
            // whole-minute counts at 30 and 125 while the call runs, and 125 minutes is expected
            // as 2 hours 5 minutes.
            Assert.Equal("已执行完毕", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddMinutes(-1), true));
            Assert.EndsWith("(不足一分钟)", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddSeconds(30), true));
            Assert.EndsWith("(还有30分钟)", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddMinutes(30.5), true));
            Assert.EndsWith("(还有2小时5分钟)", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddMinutes(125.5), true));
            // With the flag set to false, the day count is expected to be left out.
            Assert.Contains("(还有3天)", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddDays(3).AddMinutes(1), true));
            Assert.DoesNotContain("天)", Obvitec_Db.GetNextTipTimeStr(DateTime.Now.AddDays(3).AddMinutes(1), false));
            DateTime tomorrow = DateTime.Now.Date.AddDays(1).AddHours(12);
            // A time tomorrow is expected to begin with 明天 and the clock time instead of a full
            // date.
            Assert.StartsWith("明天 12:00", Obvitec_Db.GetNextTipTimeStr(tomorrow, true));
        }
    }
}
