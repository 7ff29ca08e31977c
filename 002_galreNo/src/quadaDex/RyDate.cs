/*
 * Computes weeks that start on Monday: GetWeek_index turns Sunday's 0 into 7, and GetWeekInfo
 * steps back index minus 1 days from the date part, so a Sunday moves back 6 days to its Monday.
 * Week tests and week counts compare these Mondays.
 */
using System;

namespace quadaDex
{
    /// <summary>
    /// 周信息(周一为一周的第一天)
    /// </summary>
    public class WeekInfo
    {
        /// <summary>
        /// 本周周一(不含时间)
        /// </summary>
        public DateTime startDate;
    }
    /// <summary>
    /// 日期计算,周一为1,周日为7
    /// </summary>
    public class RyDate
    {
        /// <summary>
        /// 星期几的序号:周一为1,周日为7
        /// </summary>
        public static int GetWeek_index(DateTime dt)
        {
            return dt.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dt.DayOfWeek;
        }
        public static WeekInfo GetWeekInfo(DateTime dt)
        {
            return new WeekInfo() { startDate = dt.Date.AddDays(1 - GetWeek_index(dt)) };
        }
        /// <summary>
        /// 两个日期所在周相差的周数
        /// </summary>
        public static int GetWeekCount(DateTime start, DateTime end)
        {
            // Both Mondays are at midnight, so the difference is a whole multiple of 7 days; the
            // count is negative when end is earlier.
            return (int)((GetWeekInfo(end).startDate - GetWeekInfo(start).startDate).TotalDays / 7);
        }
        /// <summary>
        /// 两个日期所在月相差的月数
        /// </summary>
        public static int GetMonthCount(DateTime start, DateTime end)
        {
            // Days are ignored: the last day of one month to the first of the next counts as 1.
            return (end.Year - start.Year) * 12 + end.Month - start.Month;
        }
        /// <summary>
        /// 月初(1日 00:00)
        /// </summary>
        public static DateTime GetMonthStart(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }
        public static bool InSameMonth(DateTime dt1, DateTime dt2)
        {
            return dt1.Year == dt2.Year && dt1.Month == dt2.Month;
        }
        public static bool InSameWeek(DateTime dt1, DateTime dt2)
        {
            return GetWeekInfo(dt1).startDate == GetWeekInfo(dt2).startDate;
        }
        public static bool InSameDay(DateTime dt1, DateTime dt2)
        {
            return dt1.Date == dt2.Date;
        }
        /// <summary>
        /// 星期名称,0和7都为日
        /// </summary>
        public static string GetWeekName(int week)
        {
            // Indexes 0 and 7 both give 日; any value outside 0 to 7 makes Substring throw.
            return "日一二三四五六日".Substring(week, 1);
        }
    }
}
