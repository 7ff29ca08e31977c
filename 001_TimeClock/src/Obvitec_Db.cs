/*
 * Static data and scheduling helpers for a reminder program. They load embedded PNG images, keep
 * name/value settings, create the tables of four SQLite database files, insert one-off reminders
 * and to-do log rows, and work out when a reminder row fires next. The database methods, apart
 * from the AddTodo_Log overload that takes a connection, make a provider with CreateDataProvider,
 * act only when ConnDb returns 1, then call Free either way. A Dingshi row goes to GetNextTipTime,
 * which picks a rule by its modtype column. GetNextTipTime2 re-runs that rule past any time CanTip
 * rejects, and GetNextTipTimeStr turns the result into display text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Media;
using System.Reflection;
using NAudio.Wave;
using quadaDex;
using quadaDex.Pram;
using talveVik;

namespace TimeClock
{
    /// <summary>
    /// Only static members; the connection strings, the provider type, the rest list and the
    /// weekday table are shared by every caller in the process.
    /// </summary>
    public class Obvitec_Db
    {

        ///获取加载群组等图片
        public static Bitmap GetGroupImg(string path)
        {
            Assembly myAssembly;
            Stream myStream;

            myAssembly = Assembly.GetExecutingAssembly();
            // Builds the manifest name TimeClock.images.group.<path>.png, so path "work" looks up
            // TimeClock.images.group.work.png; with no matching resource GetManifestResourceStream
            // returns null.
            myStream = myAssembly.GetManifestResourceStream("TimeClock.images.group." + path + ".png");

              // The stream is not closed here, because a Bitmap made from a stream keeps reading
              // from it for the bitmap's whole life.
              return new Bitmap(myStream);
        }
        ///获取加载皮肤图片
        public static Bitmap GetSkinImg(string path)
        {
            Assembly myAssembly;
            Stream myStream;

            myAssembly = Assembly.GetExecutingAssembly();
            // Same lookup as GetGroupImg but under the skin folder: path "blue" becomes
            // TimeClock.images.skin.blue.png.
            myStream = myAssembly.GetManifestResourceStream("TimeClock.images.skin." + path + ".png");

            return new Bitmap(myStream);
        }

        /// <summary>
        /// Main database file: CreateTable builds reminders, settings, hourly chimes, to-dos, their
        /// logs and sticky notes here, and SetSetting, GetSetting, AddTip and AddTodo_Log all open
        /// it.
        /// </summary>
        public static string SQLConnStr = "<app>\\UserDb\\TimeTip.dat|";
        /// <summary>
        /// Each of these three files gets one main table plus a Setting table of its own;
        /// GetSetting and SetSetting never read those, only the one in SQLConnStr.
        /// </summary>
        public static string Logs_SQLConnStr = "<app>\\UserDb\\logs.dat|";
        public static string WorkInfo_ConnStr = @"<app>\UserDb\WorkInfo.dat|";
        public static string Holidays_ConnStr = @"<app>\SysDb\Holidays.dat|";

        public static List<RestInfo> list_rest = new List<RestInfo>();


        /// <summary>
        /// 数据提供类型
        /// </summary>
        public static DataProvider.DataProviderType dataType = DataProvider.DataProviderType.SQLiteDataProvider;

        /// <summary>
        /// 创建数据提供{驱动}
        /// </summary>
        /// <param name="dataProviderType">数据库类型</param>
        /// <returns>数据对象</returns>
        public static IDbInterface CreateDataProvider(DataProvider.DataProviderType dataProviderType)
        {
            switch (dataProviderType)
            {
                // Only the SQLite type yields a provider; any other value falls through to the
                // null below.
                case DataProvider.DataProviderType.SQLiteDataProvider: return new SQLiteDataProvider();
            }

            return null;
        }

        /// <summary>
        /// Writes one name/value pair into the Setting table of the main file; if ConnDb does not
        /// return 1 nothing is written and no error is raised.
        /// </summary>
        public static void SetSetting(string name,string value)
        {

            IDbInterface db = CreateDataProvider(dataType);
            
            if (db.ConnDb(SQLConnStr) == 1)
            {

                RyQuickSQL quick_sql = new RyQuickSQL("Setting");
                quick_sql.AddField("sName",name);
                quick_sql.AddField("sValue",value);

                // Tries an update limited to rows whose sName equals the bound @sName; a result of
                // 0 is treated as no existing row, and the same two fields are inserted instead.
                // When several rows share the name, the where clause matches all of them.
                if (db.ExecuteNonQuery(quick_sql.GetUpdateSQL() + " where sName=@sName", quick_sql) == 0)
                {
                    db.ExecuteNonQuery(quick_sql.GetInsertSQL(), quick_sql);
                }

            }      

            // Runs whether or not the connection succeeded, so each call releases the provider it
            // created.
            db.Free();

        }
        
        /// <summary>
        /// Returns def_value when the connection fails or no row has this name; with duplicate
        /// names the first row of the result wins.
        /// </summary>
        public static string GetSetting(string name, string def_value)
        {
            // Used only for its HaveData check on the query result.
            DataProvider provider = new DataProvider();
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);
            string re_str = def_value;
            
            if (db.ConnDb(SQLConnStr) == 1)
            {
                RyQuickSQL quick_sql = new RyQuickSQL("Setting");
                quick_sql.AddField("sName", name);
          
                DataSet ds = db.ReadData("select * from Setting where sName=@sName", quick_sql);

                if (provider.HaveData(ds))
                {
                    DataRow reader = ds.Tables[0].Rows[0];

                    re_str = reader["sValue"].ToString();
                }

            }

            db.Free();

            return re_str;

        }

        /// <summary>
        /// Same calculation with the current clock as the base time.
        /// </summary>
        public static DateTime GetNextTipTime(DataRow reader)
        {
            return GetNextTipTime(reader, DateTime.Now);
        }


        /// <summary>
        /// 获取月份内的星期几的日期
        /// </summary>
        private static DateTime GetWeekIndexTime(DateTime month_start, bool weektype, int weekindex, int week, out bool OK)
        {
            // Finds, in the month month_start begins, the date of weekday index week: the
            // weekindex-th such day, or the last one when weekindex is 0 or less. OK reports
            // whether the date was accepted, and the time of day is copied from month_start.
            OK = false;
            DateTime dt = DateTime.Now;

            // Weekday index of the month's 1st; the offsets below treat indexes as running 1 to 7
            // in calendar order.
            int currentMonthFirstWeek = RyDate.GetWeek_index(month_start);

            //非勾选时，为自然周
            if (weektype == false)
            {
                //不大于0时，倒数
                if (weekindex > 0)
                {
                    // Example: the 1st has index 3 and the 2nd day of index 1 is wanted; 3 > 1, so
                    // the offset is 2*7 + 1 - 3 = 12, giving the 13th. For index 5 instead, the
                    // offset is (2-1)*7 + 5 - 3 = 9, giving the 10th.
                    if (currentMonthFirstWeek <= week)
                    {
                        dt = month_start.AddDays((weekindex - 1) * 7 + week - currentMonthFirstWeek);
                    }
                    else
                    {
                        dt = month_start.AddDays(weekindex * 7 + week - currentMonthFirstWeek);
                    }

                }
                else
                {
                    // Counts back from the month's last day: last-day index 2 and wanted index 5
                    // give 5 - 2 - 7 = -4, four days before the end; wanted index 2 gives the last
                    // day itself.
                    DateTime monthEndDay = month_start.AddMonths(1).AddDays(-1);
                    int monthEndWeek = RyDate.GetWeek_index(monthEndDay);
                    if (monthEndWeek >= week)
                    {
                        dt = monthEndDay.AddDays(week - monthEndWeek);
                    }
                    else
                    {
                        dt = monthEndDay.AddDays(week - monthEndWeek - 7);
                    }

                }

                // In this mode OK is true only when the offsets kept the date inside month_start's
                // month.
                if (RyDate.InSameMonth(dt, month_start))
                {
                    OK = true;
                }
            }
            //勾选时，为系统周
            else
            {
                // System-week mode counts from RyDate.GetWeekInfo(month_start).startDate, adding
                // weekindex-1 weeks and week-1 days; weekindex 2 with week 3 adds 9 days. OK is
                // set true here without a month check.
                if (weekindex > 0)
                {
                    DateTime currentStart = RyDate.GetWeekInfo(month_start).startDate;
                    dt = currentStart.AddDays(week - 1 + (weekindex - 1) * 7);

                }
                else
                {
                    // For the last occurrence it takes the week start of the day before next
                    // month's 1st, then adds week-1 days.
                    DateTime nextMonthStart = month_start.AddMonths(1);
                    DateTime nextLastStart = RyDate.GetWeekInfo(nextMonthStart.AddDays(-1)).startDate;
                    dt = nextLastStart.AddDays(week - 1);
                }
                OK = true;
            }

            // Keeps only the date and re-applies month_start's hour and minute, so any seconds are
            // dropped.
            DateTime re_dt = dt.Date;
            re_dt = re_dt.AddHours(month_start.Hour);

            return re_dt.AddMinutes(month_start.Minute);
        }

        /// <summary>
        /// 获取下次提醒时间
        /// </summary>
        /// <param name="reader">数据源对象</param>
        /// <param name="dt_Now">以此时间为基准</param>
        /// <returns></returns>
        public static DateTime GetNextTipTime(DataRow reader,DateTime dt_Now)
        {
            //开始时间
            DateTime dt_start = reader["StartTime"].ToDateTime();
            DateTime dt_re = dt_Now;
            //间隔
            int interval = reader["Interval"].ToInt();

            // h holds elapsed time from StartTime to dt_Now in each rule's own unit. The repeating
            // rules take h % interval, so their Interval must not be 0.
            int h = 0;

            switch (reader["modtype"].ToInt())
            {
                case 0://分钟
                    h = (dt_Now - dt_start).TotalMinutes.ToInt();
                    // A StartTime still in the future is itself the next time.
                    if (h < 0)
                        return dt_start;
                    else
                    {

                        // Rounds the elapsed minutes down to whole intervals added to the start.
                        // Example: start 08:00, interval 15, dt_Now 08:40 gives h 40 and 40 - 40 %
                        // 15 = 30, so 08:30; that is not after dt_Now, so 08:45 is returned.
                        dt_re = dt_start.AddMinutes(h - (h % interval));
                        if (dt_re <= dt_Now)
                        {
                            return dt_re.AddMinutes(interval);
                        }
                        else
                        {
                            return dt_re;
                        }
                    }
                case 1://小时
                    h = (dt_Now - dt_start).TotalHours.ToInt();
                    if (h < 0)
                        return dt_start;
                    else
                    {

                        // Same stepping in hours: start 09:00, interval 2, dt_Now 14:00 gives h 5,
                        // 5 - 1 = 4, so 13:00, already past, hence 15:00.
                        dt_re = dt_start.AddHours(h - (h % interval));
                        if (dt_re <= dt_Now)
                        {
                            return dt_re.AddHours(interval);
                        }
                        else
                        {
                            return dt_re;
                        }
                    }
                case 2://天
                    h = (dt_Now.Date - dt_start.Date).TotalDays.ToInt();
                    if (h < 0)
                        return dt_start;
                    else
                    {


                        // Days are counted between dates only, but the comparison uses the full
                        // time. Start 1 March 09:00, interval 3: at 8 March 10:00, h is 7,
                        // stepping to 7 March 09:00, past, so 10 March 09:00. At 7 March 08:00, h
                        // is 6 and 7 March 09:00 is returned.
                        dt_re = dt_start.AddDays(h - (h % interval));
                        if (dt_re <= dt_Now)
                        {
                            return dt_re.AddDays(interval);
                        }
                        else
                        {
                            return dt_re;
                        }
                    }

                case 4://每周
                    int currentWeek = RyDate.GetWeek_index(dt_Now);
                    int startWeek = RyDate.GetWeek_index(dt_start);
                    // Weekly rule: the week attribute of SetXML holds one character per weekday
                    // index 1 to 7 in order, with '1' marking an active day, and active weeks
                    // repeat every interval weeks from StartTime's week.
                    Storage xmlS = new Storage(reader["SetXML"].ToString());
                    xmlS.SelectNodeBySet();
                    string week_str = xmlS.GetAttrValue("week");

                    /// <summary>
                    /// 从dt_info的时间开始，根据系统周规律，获取下一个符合的日期
                    /// </summary>
                    DateTime GetNextWeek(DateTime dt_info)
                    {
                        // Searches week_str from dt_info's own position onward, so dt_info's day
                        // itself counts when active; the result keeps dt_info's time of day, which
                        // callers replace with StartTime's.
                        int d1 = RyDate.GetWeek_index(dt_info);

                        int weekIndex = week_str.IndexOf("1", d1 - 1);

                        if (weekIndex >= 0)
                        {
                            return dt_info.AddDays(weekIndex - d1 + 1);
                        }

                        // No active day left in this week, so take the first active day interval
                        // weeks ahead. Example: week_str 0100100, dt_info index 6, interval 2:
                        // nothing from position 5, first '1' at position 1, so 1 - 6 + 1 = -4 days
                        // plus 14.
                        weekIndex = week_str.IndexOf("1");
                        if (weekIndex >= 0)
                        {
                            return dt_info.AddDays(weekIndex - d1 + 1).AddDays(7 * interval);
                        }
                        // With no active day at all the result is 100 days before dt_Now, a time
                        // already past.
                        return dt_Now.AddDays(-100);
                    }

                    // Checked before any call to GetNextWeek; any other length returns the same
                    // past date.
                    if (week_str.Length != 7)
                    {
                        return dt_Now.AddDays(-100);
                    }

                    // Negative week counts are clamped to 0. start becomes the first day of the
                    // latest active week not after now: interval 2 and h 3 give 3 - 1 = 2, the
                    // week two weeks after StartTime's week.
                    h = RyDate.GetWeekCount(dt_start, dt_Now);
                    if (h < 0) h = 0;
                    DateTime start = RyDate.GetWeekInfo(dt_start).startDate.AddDays((h - (h % interval))*7);

                    // Now lies in the active week, so the search begins today, and the time of day
                    // comes from StartTime.
                    if (dt_start <= dt_Now && RyDate.InSameWeek(dt_Now, start))
                    {
                        DateTime next = GetNextWeek(dt_Now);

                        if (RyDate.InSameDay(next,dt_Now))
                        {
                             // Today is flagged but its alert time has already passed or is now,
                             // so the search restarts from tomorrow, or from the next active week
                             // when today is the week's last day.
                             if (dt_start.TimeOfDay <= dt_Now.TimeOfDay)
                             {
                                 next = RyDate.GetWeek_index(dt_Now) == 7 ? GetNextWeek(start.AddDays(7 * interval)) : GetNextWeek(dt_Now.AddDays(1));
                             }
                        }

                        return next.Date.AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);
                    }
                    else if (start < RyDate.GetWeekInfo(dt_Now).startDate)
                    {
                        // Now falls in an off week after the active one, so start jumps to the
                        // next active week; with the example above and now in week 3, start moves
                        // to week 4.
                        start = start.AddDays(7 * interval);
                    }

                    DateTime xn = DateTime.Now.AddDays(-100);
                    // A start still in the future searches from StartTime itself; otherwise the
                    // search runs from the first day of the active week found above.
                    if (dt_start > dt_Now)
                    {
                        xn = GetNextWeek(dt_start);
                    }
                    else
                    {
                        xn = GetNextWeek(start);
                    }

                    return xn.Date.AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);
                    
                case 5://每月
                    Storage xmlM = new Storage(reader["SetXML"].ToString());

                    xmlM.SelectNodeBySet();

                    // month_mode 0 picks a day number within the month; any other value picks a
                    // weekday occurrence.
                    int month_mode = xmlM.GetAttrValue("month_mode", 0);

                    // Months since StartTime's month, clamped at 0 and rounded down to whole
                    // intervals: interval 3 and h 7 give 6, the sixth month after StartTime's.
                    h = RyDate.GetMonthCount(dt_start, dt_Now);

                    if (h < 0) h = 0;

                    dt_re = RyDate.GetMonthStart(dt_start).AddMonths(h - (h % interval)).AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);

                    if (month_mode == 0)
                    {
                        // day is a zero-based offset, counted forward from the 1st or, with
                        // revday, back from the last day. Day 0 is the 1st or the last day.
                        // AddDays counts from the 1st, so an offset beyond the month's length
                        // lands in the next month.
                        int day = xmlM.GetAttrValue("day", 0);
                        bool revDay = xmlM.GetAttrValue("revday", false);

                        if (revDay)
                        {
                            // Next month's 1st minus day+1 days: in a 31-day month, day 2 gives
                            // the 29th.
                            dt_re = dt_re.AddMonths(1).AddDays(-day - 1);
                        }
                        else
                        {
                            dt_re = dt_re.AddDays(day);
                        }

                        if (dt_re <= dt_Now)
                        {
                            if (revDay)
                            {
                                // Counting back again from the later month's start keeps the
                                // position from the end. Example: day 1, interval 1, on 30 January
                                // gives 1 February, then 1 March minus 2 days, 27 February in a
                                // non-leap year; AddMonths(1) on the date would give 28 February.
                                dt_re = RyDate.GetMonthStart(dt_re).AddMonths(interval).AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);
                                return dt_re.AddMonths(1).AddDays(-day - 1);
                            }
                            else
                            {
                                return dt_re.AddMonths(interval);
                            }
                        }
                        else if (dt_re < dt_start)
                        {
                            // A date still ahead of now but before StartTime, in StartTime's own
                            // month, is skipped in favour of the next interval's month.
                            return dt_re.AddMonths(interval);
                        }
                        return dt_re;
                    }
                    else
                    {
                        // The weekday index falls back to 1 outside 1 to 7, and the occurrence
                        // number to 1 unless it is 1 to 4 or -1, the last one.
                        int week_m = xmlM.GetAttrValue("week_m", 1);

                        if (!week_m.IsInRange(1, 7)) week_m = 1;

                        int weekindex_m = xmlM.GetAttrValue("weekindex_m", 1);

                        if (!weekindex_m.IsInRange(1, 4) && weekindex_m != -1) weekindex_m = 1;

                        bool weektype_m = xmlM.GetAttrValue("weektype_m", false);                        
                        
                        DateTime monthStartTime = RyDate.GetMonthStart(dt_re).AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);

                        bool OK = false;   

                        // The occurrence in the cycle month is kept when OK and ahead of both now
                        // and StartTime; otherwise the occurrence interval months later is
                        // returned as computed.
                        dt_re = GetWeekIndexTime(monthStartTime, weektype_m, weekindex_m, week_m, out OK);

                        if (OK == true)
                        {
                            if (dt_re <= dt_Now)
                            {
                                dt_re = GetWeekIndexTime(monthStartTime.AddMonths(interval), weektype_m, weekindex_m, week_m, out OK);
                            }
                            else if (dt_re < dt_start)
                            {
                                dt_re = GetWeekIndexTime(monthStartTime.AddMonths(interval), weektype_m, weekindex_m, week_m, out OK);
                            }
                            return dt_re;
                        }
                        else
                        {
                            return GetWeekIndexTime(monthStartTime.AddMonths(interval), weektype_m, weekindex_m, week_m, out OK);
                        }
                    }
                case 6://每年
                    Storage xmlY = new Storage(reader["SetXML"].ToString());

                    xmlY.SelectNodeBySet();

                    // IsLunar 0 uses the Gregorian calendar; any other value uses lunar months and
                    // days through ChinaDate.
                    int year_mode = xmlY.GetAttrValue("IsLunar", 0);

                    // Month is zero-based, 0 for the first month, and day is the same zero-based
                    // offset as in the monthly rule, forward or, with revday, back from the month
                    // end.
                    int setMonth = xmlY.GetAttrValue("Month", 0);
                    int day2 = xmlY.GetAttrValue("day", 0);
                    bool revDay2 = xmlY.GetAttrValue("revday", false);

                    if (year_mode == 0)
                    {
                        // Whole years since StartTime's year, clamped at 0 and rounded down to the
                        // interval, give this cycle's year.
                        h = dt_Now.Year - dt_start.Year;
                        if (h < 0) h = 0;

                        dt_re = RyDate.GetMonthStart(dt_start).AddYears(h - (h % interval)).AddHours(dt_start.Hour).AddMinutes(dt_start.Minute);

                        // Moves to month setMonth+1 of that year: from May with setMonth 2 the
                        // shift is -5 + 1 + 2 = -2 months, giving March.
                        dt_re = dt_re.AddMonths(-dt_re.Month + 1 + setMonth);

                        // Up to five passes look for a month long enough for the offset, as day2
                        // must be below its day count. An offset of 28 in February fits only a
                        // 29-day February; after the fifth failing pass the fixed date 1 January
                        // 2100 is returned.
                        for (int n = 0; n <= 4;n++ )
                        {
                            if (day2 < dt_re.AddMonths(1).AddDays(-1).Day)
                            {
                                if (revDay2)
                                {
                                    dt_re = dt_re.AddMonths(1).AddDays(-day2 - 1);
                                }
                                else
                                {
                                    dt_re = dt_re.AddDays(day2);
                                }

                                // A date equal to now counts as past, as in the later check.
                                if (dt_re <= dt_Now)
                                {
                                    // A passed date moves on one interval of years, with revday
                                    // counting back again from the new month start; the loop then
                                    // ends and the checks below look at the moved date.
                                    if (revDay2)
                                    {
                                        dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                            AddMinutes(dt_start.Minute);
                                        dt_re = dt_re.AddMonths(1).AddDays(-day2 - 1);
                                    }
                                    else
                                    {
                                         dt_re = dt_re.AddYears(interval);
                                    }
                                  
                                }
                                else
                                {
                                    return dt_re;
                                }
                                break;
                            }
                            else
                            {
                                if (n >= 4)
                                {
                                    return new DateTime(2100, 1, 1);
                                }

                                if (revDay2)
                                {
                                    dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                         AddMinutes(dt_start.Minute);
                                }
                                else
                                {
                                    dt_re = dt_re.AddYears(interval);
                                }
                            }
                        }


                        // The date left by the loop is checked once more against now and
                        // StartTime, and either case moves it one more interval.
                        if (dt_re <= dt_Now)
                        {
                            if (revDay2)
                            {
                                dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                     AddMinutes(dt_start.Minute);
                                dt_re = dt_re.AddMonths(1).AddDays(-day2 - 1);
                            }
                            else
                            {
                                dt_re = dt_re.AddYears(interval);
                            }
                            return dt_re;
                        }
                        else if (dt_re < dt_start)
                        {
                            if (revDay2)
                            {
                                dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                     AddMinutes(dt_start.Minute);
                                dt_re = dt_re.AddMonths(1).AddDays(-day2 - 1);
                            }
                            else
                            {
                                dt_re = dt_re.AddYears(interval);
                            }
                            return dt_re;
                        }
                        return dt_re;
                    }
                    else//农历处理比较特别
                    {
                        int startLunarYear;
                        int startLunarMonth;
                        int startLunarDay;
                        bool startLunarLeapMonth;
                        
                        int nowLunarYear;
                        int nowLunarMonth;
                        int nowLunarDay;
                        bool nowLunarLeapMonth;

                        // Both StartTime and now become lunar dates, but only the years matter:
                        // the month is reset from setMonth below and the day is fixed at 1.
                        ChinaDate.GetLunarFromDay(dt_start.Year, dt_start.Month, dt_start.Day, out startLunarYear, out startLunarMonth, out startLunarDay, out startLunarLeapMonth);
                        ChinaDate.GetLunarFromDay(dt_Now.Year, dt_Now.Month, dt_Now.Day, out nowLunarYear, out nowLunarMonth, out nowLunarDay, out nowLunarLeapMonth);

                        h = nowLunarYear - startLunarYear;
                        if (h < 0) h = 0;

                        // This DateTime holds the lunar year and month, not a real calendar date;
                        // its day is 1, as a lunar day may not exist in the Gregorian month.
                        DateTime start_lunar_dt = new DateTime(startLunarYear, startLunarMonth, 1, dt_start.Hour, dt_start.Minute, 0);

                        dt_re = RyDate.GetMonthStart(start_lunar_dt).AddYears(h - (h % interval)).AddHours(start_lunar_dt.Hour).AddMinutes(start_lunar_dt.Minute);

                        // As in the Gregorian branch, the month becomes setMonth+1, here a lunar
                        // month number.
                        dt_re = dt_re.AddMonths(-dt_re.Month + 1 + setMonth);

                        // While the offset fits, the loop adds interval years until the converted
                        // date is after now. A month too short for it returns 1 January 2100 once
                        // n, which counts every pass, has reached 4.
                        for (int n = 0; ; n++)
                        {
                            int monthDays = ChinaDate.GetLunarMonthDays(dt_re.Year, dt_re.Month, false);

                            if (day2 < monthDays)
                            {
                                int year;
                                int month;
                                int day3;
                                bool suc = false;

                                if (revDay2)
                                {
                                    // With revday, offset 0 is the month's last lunar day,
                                    // monthDays - day2; otherwise the lunar day is day2+1. The
                                    // Gregorian result comes back through year, month and day3.
                                    suc = ChinaDate.GetDayFromLunar(dt_re.Year, dt_re.Month, monthDays - day2, false, out year, out month, out day3);
                                }
                                else
                                {
                                    suc = ChinaDate.GetDayFromLunar(dt_re.Year, dt_re.Month, day2 + 1, false, out year, out month, out day3);
                                }
                                if (suc)
                                {
                                    
                                    DateTime dt_tmp = new DateTime(year, month, day3, dt_re.Hour, dt_re.Minute, dt_re.Second);

                                    if (dt_tmp <= dt_Now)
                                    {
                                        if (revDay2)
                                        {
                                            dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                                 AddMinutes(dt_start.Minute);
                                        }
                                        else
                                        {
                                            dt_re = dt_re.AddYears(interval);
                                        }
                                    }
                                    else
                                    {
                                        return dt_tmp;
                                    }
                                }
                                else
                                {
                                    // A failed conversion returns the fixed date 1 January 2100.
                                    return new DateTime(2100, 1, 1);
                                }



                            }
                            else
                            {
                                if (n >= 4)
                                {
                                    return new DateTime(2100, 1, 1);
                                }

                                if (revDay2)
                                {
                                    dt_re = RyDate.GetMonthStart(dt_re).AddYears(interval).AddHours(dt_start.Hour).
                                         AddMinutes(dt_start.Minute);
                                }
                                else
                                {
                                    dt_re = dt_re.AddYears(interval);
                                }
                            }

                        }

                    }
                case 3://日期
                    // A one-time reminder, the modtype AddTip writes, returns its stored RunTime
                    // as is, past or not.
                    return reader["RunTime"].ToDateTime();
                case 7:

                    // Mode 7 fires interval minutes after Obvitec_Info.soft_startTime, not after
                    // StartTime.
                    DateTime dt_rest = Obvitec_Info.soft_startTime.AddMinutes(interval);

                    // Drops seconds and adds one minute: a start of 08:00:30 with interval 45
                    // gives 08:45:30, then 08:46:00.
                    dt_rest = dt_rest.Date.AddHours(dt_rest.Hour).AddMinutes(dt_rest.Minute + 1);

                    return dt_rest;
              
                default:
                    // Any other modtype returns StartTime unchanged.
                    return dt_start;

            }

        }

        /// <summary>
        /// 获取下次提醒时间
        /// </summary>
        /// <param name="reader">数据源对象</param>
        /// <param name="dt_now">以此时间为基准</param>
        /// <returns></returns>
        public static DateTime GetNextTipTime2(DataRow reader, DateTime dt_now)
        {
            //读出下次提醒时间
            DateTime dt = GetNextTipTime(reader, dt_now);

            //读出例外设置
            string strExcept = reader["ExceptXML"].ToString();

            // Without exception rules the first computed time stands.
            if (strExcept == "")
            {
                return dt;
            }

            // TempTip 1 makes CanTip accept any time, so such rows leave the loop on the first
            // pass.
            int isTemp = reader["TempTip"].ToInt();
            int i = 0;
            // At most eight checks, with i running 1 to 8. Each rejected time becomes the base of
            // the next computation, which the repeating rules push past it. If the eighth time is
            // still rejected it is returned anyway; for modtype 3 each recomputation gives the
            // same RunTime.
            while (i <= 7)
            {
                i++;

                if (!CanTip(dt, isTemp, reader["ExceptXML"].ToString()))
                {

                    dt = GetNextTipTime(reader, dt);
                }
                else
                {
                    break;
                }

            }

            return dt;
        }

        /// <summary>
        /// 取得下次提醒时间提示字符串
        /// </summary>
        /// <param name="dt">下次提醒时间</param>
        /// <param name="convert_day">是否转换为 今天/明天..</param>
        /// <returns>提示字符串</returns>
        public static string GetNextTipTimeStr(DateTime dt, bool convert_day)
        {
            // A time already passed returns the finished text alone, so the rest only sees times
            // from now on.
            if (dt < DateTime.Now)
            {
                return "已执行完毕";
            }

            // The default text shows the full date and the culture's weekday name; the branches
            // below replace it for near dates.
            string str = dt.ToString("yyyy-MM-dd dddd HH:mm");

            // Today, tomorrow and the day after get a fixed word plus the time.
            if (dt.Date == DateTime.Now.Date)
            {
                str = "今天 " + dt.ToString("HH:mm");
            }
            else if (dt.Date == DateTime.Now.Date.AddDays(1))
            {
                str = "明天 " + dt.ToString("HH:mm");
            }
            else if (dt.Date == DateTime.Now.Date.AddDays(2))
            {
                str = "后天 " + dt.ToString("HH:mm");
            }
            else if (dt.Date == DateTime.Now.Date.AddDays(-1))
            {
                str = "昨天 " + dt.ToString("HH:mm");
            }
            else if (dt.Date == DateTime.Now.Date.AddDays(-2))
            {
                str = "前天 " + dt.ToString("HH:mm");
            }
            else
            {
                // A date in the current or next system week, compared by RyDate week start, shows
                // a week label plus the week_day character; later dates keep the full text.
                WeekInfo dateInfo = RyDate.GetWeekInfo(dt);
                WeekInfo dateNowInfo = RyDate.GetWeekInfo(DateTime.Now);
                if (dateInfo.startDate == dateNowInfo.startDate)
                {
                    str = "本周" + week_day[dt.DayOfWeek.ToInt()] + " " + dt.ToString("HH:mm");
                }
                else if (dateInfo.startDate == dateNowInfo.startDate.AddDays(7))
                {
                    str = "下周" + week_day[dt.DayOfWeek.ToInt()] + " " + dt.ToString("HH:mm");
                }
            }


            TimeSpan timeSpan = dt - DateTime.Now;

            if (convert_day == true)
            {
                // With convert_day, a day-count suffix is added once the converted whole days
                // reach 2.
                int h = timeSpan.TotalDays.ToInt();
                if (h >= 2)
                {
                    str += "(还有" + h.ToString() + "天)";
                }
                else if (h <= -2)
                {
                    str += "(已过去" + (-h).ToString() + "天)";
                }

            }


            // Under an hour adds a minute suffix, or the less-than-a-minute text below one minute.
            // 60 to 599 minutes add hours and minutes: 135 gives 2 hours 15 minutes, 120 just 2
            // hours. At 600 or more nothing is added. The day suffix needs more than a day, so at
            // most one suffix appears.
            int h2 = timeSpan.TotalMinutes.ToInt();
            if (h2 < 60 && h2 >= 0)
            {
                if (h2 < 1)
                {
                    str += "(不足一分钟)";
                }
                else
                {
                    str += "(还有" + h2.ToString() + "分钟" + ")";
                }
            }
            else if (h2 < 600)
            {
                int h = h2 / 60;
                int m = h2 % 60;

                if (h2 < 0 && h2 >= -600)
                {
                    if (m == 0)
                    {
                        str += "(已过去" + (-h).ToString() + "小时)";
                    }
                    else
                    {
                        str += "(已过去" + (-h).ToString() + "小时" + (-m).ToString() + "分钟)";
                    }
                }
                else if (h2 > 0)
                {
                    if (m == 0)
                    {
                        str += "(还有" + h.ToString() + "小时)";
                    }
                    else
                    {
                        str += "(还有" + h.ToString() + "小时" + m.ToString() + "分钟)";
                    }
                }

            }
            return str;
        }

        /// <summary>
        /// 判断是否可以显示
        /// </summary>
        /// <param name="dt_now">当前时间</param>
        /// <param name="isTemp">是否是临时提醒</param>
        /// <param name="ExceptXML">例外设置</param>
        /// <returns>是否可以提醒</returns>
        public static bool CanTip(DateTime dt_now, int isTemp, string ExceptXML)
        {
            // Decides from the exception XML whether a reminder may fire at dt_now. ExceptionType
            // 0 lists times to skip, allowed unless an entry matches; any other type starts
            // blocked, and only type 1 turns a match into allowed.
            bool can_run = true;

            //如果为空的，直接返回True
            if (ExceptXML == "" || isTemp == 1)
            {
                return true;
            }
            else
            {

                Storage xml = new Storage(ExceptXML);
                xml.SelectNodeBySet();

                int type = xml.GetAttrValue("ExceptionType", 0);

                int exceptCount = xml.GetAttrValue("ExceptionCount", 0);

                //排除型
                if (type == 0)
                {
                    can_run = true;
                }
                else
                {
                    can_run = false;
                }

                // Entries use 1-based suffixes such as ExType1, ExStart1 and ExEnd1. A missing
                // start or end falls back to the current time, and a missing ExType to 1, the
                // date-range kind.
                for (int i = 0; i < exceptCount; i++)
                {
                    int exType = xml.GetAttrValue("ExType" + (i + 1), 1);
                    DateTime exStart = xml.GetAttrValue("ExStart" + (i + 1), DateTime.Now);
                    // One minute is added to the end so the end minute itself counts as inside the
                    // range; for times of day an end of 23:59 reaches 24:00, not 00:00.
                    DateTime exEnd = xml.GetAttrValue("ExEnd" + (i + 1), DateTime.Now).AddMinutes(1);
                    TimeSpan exEndTime = exEnd.AddMinutes(-1).TimeOfDay.Add(TimeSpan.FromMinutes(1));

                    //时间型
                    if (exType == 0)
                    {
                        // Time-of-day range that wraps past midnight when the start is later than
                        // the end: 22:00 to 06:00 matches from 22:00 on or up to 06:01, while
                        // 12:00 to 13:00 matches 12:00 through 13:01.
                        if (exStart.TimeOfDay <= exEndTime)
                        {
                            if (dt_now.TimeOfDay >= exStart.TimeOfDay && dt_now.TimeOfDay <= exEndTime)
                            {

                                can_run = (type == 1);
                            }
                        }
                        else
                        {
                            if (dt_now.TimeOfDay >= exStart.TimeOfDay || dt_now.TimeOfDay <= exEndTime)
                            {

                                can_run = (type == 1);

                            }
                        }
                    }
                    //星期型
                    else if (exType == 2)
                    {
                        // Weekday range by RyDate index, wrapping as well: start 6 and end 2 match
                        // indexes 6, 7, 1 and 2.
                        int weekIndexNow = RyDate.GetWeek_index(dt_now);

                        int weekS = xml.GetAttrValue("ExStartWeek" + (i + 1), 1);
                        int weekE = xml.GetAttrValue("ExEndWeek" + (i + 1), 1);

                        if (weekS <= weekE)
                        {
                            if (weekIndexNow >= weekS && weekIndexNow <= weekE)
                            {
                                can_run = (type == 1);
                            }
                        }
                        else
                        {
                            if (weekIndexNow >= weekS || weekIndexNow <= weekE)
                            {
                                can_run = (type == 1);

                            }
                        }
                    }
                    else
                    {
                        //某天型，
                        if (dt_now >= exStart && dt_now <= exEnd)
                        {
                            // Date-and-time range, its end also extended by one minute.
                            can_run = (type == 1);
                        }

                    }

                    // Stops at the first entry that leaves can_run equal to what a match would
                    // set; for types 0 and 1 that is the first matching entry, so later entries
                    // cannot undo it.
                    if (can_run == (type == 1))
                    {
                        break;
                    }
                }

            }

            return can_run;

        }

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="dataType">数据库类型</param>
        /// <param name="ConnStr">连接字符串</param>
        public static void CreateTable(DataProvider.DataProviderType dataType, string ConnStr)
        {
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);

            //连接数据库
            if (db.ConnDb(ConnStr) == 1)
            {
                //主表开始
                RyQuickSQL quick_sql = new RyQuickSQL("Dingshi");

                // These values go only to CreateDb; no row is inserted. Among the columns are
                // those the reminder code reads: StartTime, Interval, modtype, RunTime, SetXML,
                // ExceptXML and TempTip.
                quick_sql.AddField("MsgText", "");
                quick_sql.AddField("MsgTitle", "");
                quick_sql.AddField("modtype", 1);
                quick_sql.AddField("Interval", 1);
                quick_sql.AddField("RunTime", DateTime.Now);
                quick_sql.AddField("RunTimeStr", "");
                quick_sql.AddField("Enabled", 1);
                quick_sql.AddField("GroupKey", "");
                quick_sql.AddField("NoShow", 0);
                quick_sql.AddField("Clac_TipTime", 0);
                quick_sql.AddField("Clac_Time", DateTime.Now);
                quick_sql.AddField("NextTipTime", DateTime.Now);
                quick_sql.AddField("NextTipAddMinute", 0);
                quick_sql.AddField("EarlierMinute", 0);
                quick_sql.AddField("EarlierTipTime", DateTime.Now);
                quick_sql.AddField("TempTip", 0);
                quick_sql.AddField("TipClose", 0);
                quick_sql.AddField("StartTime", DateTime.Now);
                quick_sql.AddField("ExceptXML", "");
                quick_sql.AddField("CustomShow", "");
                quick_sql.AddField("SetXML", "");
                quick_sql.AddField("addTime", DateTime.Now);

                //创建表
                db.CreateDb(quick_sql);

                //配置表开始
                quick_sql.Clear();
                // Clear runs before each new table, so the previous table's fields are not carried
                // into it.
                quick_sql.TableName = "Setting";
                quick_sql.AddField("sName", "");
                quick_sql.AddField("sValue", "");

                //创建数据表
                db.CreateDb(quick_sql);
                quick_sql.Clear();
                //配置表结束

                //报时配置表开始
                quick_sql.TableName = "HourlyChime";
                quick_sql.AddField("TimeStr", "");
                quick_sql.AddField("Path", "");

                //创建数据表
                db.CreateDb(quick_sql);
                
                //报时配置表结束

                //待办事项主表
                quick_sql.Clear();
                quick_sql.TableName = "ToDo";
                quick_sql.AddField("name", "");
                quick_sql.AddField("Sorts", 0);
                quick_sql.AddField("des", "");
                quick_sql.AddField("des_rtf", "");
                // startTime and endTime are passed as long values (0L), unlike the int fields.
                quick_sql.AddField("startTime", 0L);
                quick_sql.AddField("endTime", 0L);
                quick_sql.AddField("state", 0);
                quick_sql.AddField("editTime", DateTime.Now);
                quick_sql.AddField("addTime", DateTime.Now);

                //创建数据表
                db.CreateDb(quick_sql);


                //待办事项日志表
                quick_sql.Clear();
                quick_sql.TableName = "ToDo_logs";
                quick_sql.AddField("log_text", "");
                quick_sql.AddField("log_type", "");
                quick_sql.AddField("todo_id", 0);
                quick_sql.AddField("addTime", DateTime.Now);

                //创建数据表
                db.CreateDb(quick_sql);

                //便签表开始
                quick_sql.Clear();
                quick_sql.TableName = "Sticky";
                quick_sql.AddField("Name", "");
                quick_sql.AddField("Title", "");
                quick_sql.AddField("RichContent", "");
                quick_sql.AddField("Content", "");
                quick_sql.AddField("DeskShow", 1);
                quick_sql.AddField("Setting", "");
                quick_sql.AddField("editTime", DateTime.Now);
                quick_sql.AddField("addTime", DateTime.Now);

                //创建数据表
                db.CreateDb(quick_sql);

                //便签表结束
            }
            //关闭数据库
            db.Free();
        }

        /// <summary>
        /// 向TODO表中添加日志
        /// </summary>
        /// <param name="todo_id"></param>
        /// <param name="log_type"></param>
        /// <param name="log_text"></param>
        public static void AddTodo_Log(int todo_id, string log_type, string log_text)
        {
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);

            // Opens the main file for a single log row; callers holding a connection can use the
            // overload below instead.
            if (db.ConnDb(SQLConnStr) == 1)
            {
                AddTodo_Log(db, todo_id, log_type, log_text);
            }
            db.Free();
        }

        public static void AddTodo_Log(IDbInterface db, int todo_id, string log_type, string log_text)
        {
            RyQuickSQL quick_sql = new RyQuickSQL("ToDo_logs");
            quick_sql.AddField("log_text", log_text);
            quick_sql.AddField("log_type", log_type);
            quick_sql.AddField("todo_id", todo_id);
            quick_sql.AddField("addTime", DateTime.Now);

            db.ExecuteNonQuery(quick_sql.GetInsertSQL(), quick_sql);
        }


        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="dataType">数据库类型</param>
        /// <param name="ConnStr">连接字符串</param>
        public static void CreateHolidaysTable(DataProvider.DataProviderType dataType, string ConnStr)
        {
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);

            //连接数据库
            if (db.ConnDb(ConnStr) == 1)
            {
                //节假日表开始
                RyQuickSQL quick_sql = new RyQuickSQL("Holidays");

                // Holiday table of the holidays file; its Setting table below is separate from the
                // main file's.
                quick_sql.AddField("Name", "");
                quick_sql.AddField("startYear", 0);
                quick_sql.AddField("endYear", 1);
                quick_sql.AddField("sType", 1);
                quick_sql.AddField("Holiday_Time", "");
                quick_sql.AddField("Des", "");
                quick_sql.AddField("Sorts", 0);
                quick_sql.AddField("NoShowRL", 0);
                quick_sql.AddField("addTime", DateTime.Now);

                //创建表
                db.CreateDb(quick_sql);

                //配置表开始
                quick_sql.Clear();
                quick_sql.TableName = "Setting";
                quick_sql.AddField("sName", "");
                quick_sql.AddField("sValue", "");

                //创建数据表
                db.CreateDb(quick_sql);

            }
            //关闭数据库
            db.Free();
        }

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="dataType">数据库类型</param>
        /// <param name="ConnStr">连接字符串</param>
        public static void CreateLogsTable(DataProvider.DataProviderType dataType, string ConnStr)
        {
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);

            //连接数据库
            if (db.ConnDb(ConnStr) == 1)
            {
                //日志表开始
                RyQuickSQL quick_sql = new RyQuickSQL("Logs");

                // Log table of the logs file, created with its own Setting table.
                quick_sql.AddField("LogsText", "");
                quick_sql.AddField("LogsType", 0);
                quick_sql.AddField("TipId", 1);
                quick_sql.AddField("RestTime", 1);
                quick_sql.AddField("addTime", DateTime.Now);

                //创建表
                db.CreateDb(quick_sql);

                //配置表开始
                quick_sql.Clear();
                quick_sql.TableName = "Setting";
                quick_sql.AddField("sName", "");
                quick_sql.AddField("sValue", "");

                //创建数据表
                db.CreateDb(quick_sql);

            }
            //关闭数据库
            db.Free();
        }

        /// <summary>
        /// 创建数据库表
        /// </summary>
        /// <param name="dataType">数据库类型</param>
        /// <param name="ConnStr">连接字符串</param>
        public static void CreateWorkInfoTable(DataProvider.DataProviderType dataType, string ConnStr)
        {
            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);
            //连接数据库
            if (db.ConnDb(ConnStr) == 1)
            {
                //工作信息表开始
                RyQuickSQL quick_sql = new RyQuickSQL("WorkInfo");

                // Work record table of the work-info file, created with its own Setting table.
                quick_sql.AddField("StartTime", DateTime.Now);
                quick_sql.AddField("EndTime", DateTime.Now);
                quick_sql.AddField("stype", 1);
                quick_sql.AddField("totalSecond", 1);

                //创建表
                db.CreateDb(quick_sql);

                //配置表开始
                quick_sql.Clear();
                quick_sql.TableName = "Setting";
                quick_sql.AddField("sName", "");
                quick_sql.AddField("sValue", "");

                //创建数据表
                db.CreateDb(quick_sql);

            }
            //关闭数据库
            db.Free();
        }

        /// <summary>
        /// 向数据库中添加临时提醒
        /// </summary>
        /// <returns></returns>
        public static void AddTip(string MsgTitle, string MsgText, DateTime dt, int isTemp, string RunTimeStr)
        {
            // Cuts the time to whole minutes, so 14:30:45.500 becomes 14:30:00; RunTime, StartTime
            // and NextTipTime all get this value.
            DateTime datetime = dt.Date.AddHours(dt.Hour).AddMinutes(dt.Minute);

            // The display text uses the date and time in this pattern, unless isTemp is 1, when
            // the caller's RunTimeStr is stored instead.
            String RunTime = dt.ToString("yyyy年MM月dd日") + " " + dt.ToString("HH:mm");
            if (isTemp == 1)
            {
                RunTime = RunTimeStr;
            }

            RyQuickSQL quick_sql = new RyQuickSQL("Dingshi");
            quick_sql.AddField("MsgTitle", MsgTitle);
            quick_sql.AddField("MsgText", MsgText);
            // modtype 3 makes GetNextTipTime return RunTime, a single firing.
            quick_sql.AddField("modtype", 3);
            quick_sql.AddField("Interval", 1);
            quick_sql.AddField("RunTime", datetime);
            quick_sql.AddField("StartTime", datetime);
            quick_sql.AddField("RunTimeStr", RunTime);
            quick_sql.AddField("Clac_TipTime", 1);
            quick_sql.AddField("NextTipAddMinute", 0);
            quick_sql.AddField("EarlierMinute", 0);
            quick_sql.AddField("TempTip", isTemp);
            quick_sql.AddField("TipClose", 0);
            quick_sql.AddField("NextTipTime", datetime);

            // SetXML gets a fresh Storage with ActionId NoAction and empty File and Pram
            // attributes.
            Storage setStorage = new Storage();

            setStorage.SelectNodeBySet();
            setStorage.SetAttrValue("ActionId", "NoAction");
            setStorage.SetAttrValue("File", "");
            setStorage.SetAttrValue("Pram", "");

            quick_sql.AddField("SetXML", setStorage.XMLText);

            quick_sql.AddField("Enabled", 1);
            quick_sql.AddField("NoShow", 0);

            //创建数据库接口
            IDbInterface db = CreateDataProvider(dataType);

            // If the connection fails the row is dropped without an error.
            if (db.ConnDb(SQLConnStr) == 1)
            {
                db.ExecuteNonQuery(quick_sql.GetInsertSQL(), quick_sql);

            }
            db.Free();
        }

        /// <summary>
        /// 向数据库中添加临时提醒
        /// </summary>
        /// <returns></returns>
        public static void AddTip(string MsgTitle, string MsgText, DateTime dt)
        {
            // isTemp 0 means the empty RunTimeStr is never used; the date text is built instead.
            AddTip(MsgTitle, MsgText, dt, 0, "");
        }


        /// <summary>
        /// Builds every schema in turn: main file, logs, work info and holidays, each method
        /// opening and freeing its own provider.
        /// </summary>
        public static void CreateTable()
        {
            CreateTable(dataType, Obvitec_Db.SQLConnStr);
            CreateLogsTable(dataType, Logs_SQLConnStr);
            CreateWorkInfoTable(dataType, WorkInfo_ConnStr);
            CreateHolidaysTable(dataType, Holidays_ConnStr);
        }

        /// <summary>
        /// Weekday characters indexed by (int)DayOfWeek, so index 0 is Sunday's; GetNextTipTimeStr
        /// reads them for the week labels.
        /// </summary>
        static string[] week_day = { "日", "一", "二", "三", "四", "五", "六", "日" };
    }

}
