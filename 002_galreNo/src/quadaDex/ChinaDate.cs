/*
 * Converts between Gregorian and lunar dates through ChineseLunisolarCalendar, which numbers a
 * leap year's months 1 to 13 with the leap month in the slot after the month it repeats. Callers
 * see months 1 to 12 plus a leap flag: GetMonthIndex maps outward to the calendar's numbering and
 * GetLunarFromDay maps back. Lunar conversions that fail give false or 0 rather than an exception,
 * and GetMonth and GetDay build the Chinese names.
 */
using System;
using System.Globalization;

namespace quadaDex
{
    /// <summary>
    /// 农历转换(农历月份1-12,闰月单独标记)
    /// </summary>
    public class ChinaDate
    {
        private static readonly ChineseLunisolarCalendar cal = new ChineseLunisolarCalendar();
        /// <summary>
        /// 农历月在历法中的序号(闰月后的月份序号加1),不存在时为0
        /// </summary>
        private static int GetMonthIndex(int year, int month, bool leapMonth)
        {
            int leap = cal.GetLeapMonth(year);
            if (leapMonth)
            {
                // If GetLeapMonth returns 5, slot 5 is the leap copy of month 4: (4, leap) gives
                // 5, (5, not leap) gives 6, (4, not leap) stays 4. A leap request for a month that
                // has none gives 0, which the calendar rejects.
                return leap == month + 1 ? leap : 0;
            }
            return leap > 0 && month >= leap ? month + 1 : month;
        }
        /// <summary>
        /// 公历转农历
        /// </summary>
        public static void GetLunarFromDay(int year, int month, int day, out int lunarYear, out int lunarMonth, out int lunarDay, out bool leapMonth)
        {
            DateTime dt = new DateTime(year, month, day);
            lunarYear = cal.GetYear(dt);
            lunarMonth = cal.GetMonth(dt);
            lunarDay = cal.GetDayOfMonth(dt);
            int leap = cal.GetLeapMonth(lunarYear);
            leapMonth = leap > 0 && lunarMonth == leap;
            if (leap > 0 && lunarMonth >= leap)
            {
                // Months from the leap slot on move down one, so slot 5 above reads as month 4
                // with the flag set and slot 6 as month 5.
                lunarMonth--;
            }
        }
        /// <summary>
        /// 农历转公历,日期不存在时返回false
        /// </summary>
        public static bool GetDayFromLunar(int lunarYear, int lunarMonth, int lunarDay, bool leapMonth, out int year, out int month, out int day)
        {
            // Outputs are zeroed first so they hold 0 whenever the method returns false.
            year = month = day = 0;
            try
            {
                DateTime dt = cal.ToDateTime(lunarYear, GetMonthIndex(lunarYear, lunarMonth, leapMonth), lunarDay, 0, 0, 0, 0);
                year = dt.Year;
                month = dt.Month;
                day = dt.Day;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 农历月的天数,月份不存在时为0
        /// </summary>
        public static int GetLunarMonthDays(int lunarYear, int lunarMonth, bool leapMonth)
        {
            try
            {
                return cal.GetDaysInMonth(lunarYear, GetMonthIndex(lunarYear, lunarMonth, leapMonth));
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 农历月名称,如正月、腊月
        /// </summary>
        public static string GetMonth(int month)
        {
            string[] names = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
            return month >= 1 && month <= 12 ? names[month - 1] + "月" : "";
        }
        /// <summary>
        /// 农历日名称,如初一、廿五、三十
        /// </summary>
        public static string GetDay(int day)
        {
            string[] head = { "初", "十", "廿", "三" };
            string[] num = { "十", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
            if (day < 1 || day > 30)
            {
                return "";
            }
            if (day == 20)
            {
                return "二十";
            }
            // Twenty is special-cased because this rule would give 廿 followed by 十; 10 maps to 初十,
            // 15 to 十五 and 30 to 三十.
            return head[day == 10 ? 0 : day / 10] + num[day % 10];
        }
    }
}
