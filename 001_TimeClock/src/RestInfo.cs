/*
 * Holds one idle or rest event as a timestamp, a duration in seconds and a mode code, and renders
 * it as display text. Mode_Str picks a label by mode and embeds the duration formatted by GetTime.
 * Time_Str builds a start–end span: mode 4 starts at Time, while every other mode ends at Time.
 */
using quadaDex;
using System;

namespace TimeClock
{
    public class RestInfo
    {
        public DateTime Time = DateTime.Now;
        public int UserSecondTime = 0;
        public int Mode = 0;

        /// <summary>
        /// Recursively formats seconds; 3725 gives "1小时" plus GetTime(125), i.e. "1小时2分钟5秒". At
        /// 86400 or more it returns a fixed text.
        /// </summary>
        private string GetTime(int second)
        {
            if (second < 60)
            {
                return second.ToString() + "秒";
            }
            else if (second < 3600)
            {
                int g = second / 60;
                int m = second % 60;
                // Whole minutes drop the seconds part, so 120 gives "2分钟".
                if (m == 0)
                {
                    return g.ToString() + "分钟";
                }
                else
                {
                    return g.ToString() + "分钟" + m.ToString() + "秒";
                }
            }
            else if (second < 86400)
            {
                int x = second / 3600;
                // The remainder is under an hour and is formatted by the same rules.
                int y = second - (x * 3600);
                return x.ToString() + "小时" + GetTime(y);
            }
            else return "超过一天";
        }

        public string Mode_Str
        {
            get
            {
                switch (Mode)
                {
                    case 0:
                        return "开始空闲";
                    case 1:
                        return $"空闲,共空闲[{GetTime(UserSecondTime)}]";
                    case 2:
                        return "提早进入休息";
                    case 3:
                        return $"休息,共休息[{GetTime(UserSecondTime)}]";
                    case 4:
                        return $"推迟休息[{GetTime(UserSecondTime)}]";
                    default:
                        return "未知";
                }
            }
        }

        public string Time_Str {
            get
            {
                // With 300 seconds, mode 4 spans Time to Time+5min; other modes span Time−5min to
                // Time.
                DateTime start = Mode == 4?Time : Time.AddSeconds(-UserSecondTime);
                DateTime end = Mode == 4 ? Time.AddSeconds(UserSecondTime) : Time;
                string txt = "";
                if (start.Date == end.Date)
                {
                    // When the IsInTime check passes, only the start is printed.
                    if(start.IsInTime(end.Hour, end.Minute, end.Second))
                    {
                        txt = start.ToString("yyyy年MM月dd日 HH:mm:ss");
                    }
                    else
                    {
                        txt = start.ToString("yyyy年MM月dd日 HH:mm:ss") + " - " + end.ToString("HH:mm:ss");
                    }
                }
                else if(start.Date.AddDays(1) == end.Date)
                {
                    // The end falls on the next calendar day, so only its clock time is printed
                    // after "次日".
                    txt = start.ToString("yyyy年MM月dd日 HH:mm:ss") + " - 次日 " + end.ToString("HH:mm:ss");
                }
                else
                {
                    txt = start.ToString("yyyy年MM月dd日 HH:mm:ss") + " - " + end.ToString("yyyy年MM月dd日 HH:mm:ss");
                }
                return txt;
            }
        }
    }
}
