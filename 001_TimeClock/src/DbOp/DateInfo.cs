/*
 * Holds one time range and formats it as text in a form chosen by iType: a full date-time span, a
 * weekday span, or a daily time-of-day span.
 */
using System;

namespace TimeClock.DbOp
{
    public class DateInfo
    {
        public string TimeStr {
            get
            {
                string str = "";
                if (iType == 1)
                {
                    str = this.start.ToString("yyyy-MM-dd HH:mm") + " 到 " + this.end.ToString("yyyy-MM-dd HH:mm");
                }
                else if (iType == 2)
                {
                    // Equal start and end weekdays collapse to one every-week label instead of a
                    // range.
                    if (start_week == end_week)
                    {
                        str = "每周" + quadaDex.RyDate.GetWeekName(start_week);
                    }
                    else
                    {
                        str = "周" + quadaDex.RyDate.GetWeekName(start_week) + " 到 周" + quadaDex.RyDate.GetWeekName(end_week);
                    }
                }
                else
                {
                    // Any iType other than 1 or 2, including the default 0, shows only the hours
                    // and minutes.
                    str = "每天 " + this.start.ToString("HH:mm") + " 到 " + this.end.ToString("HH:mm");
                }
                return str;
            }
        }

        public DateTime start;
        public DateTime end;

        public int start_week = 1;
        public int end_week = 1;

        public int iType = 0;
        public string des = "";
    }
}
