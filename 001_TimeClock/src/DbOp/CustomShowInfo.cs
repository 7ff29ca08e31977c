/*
 * Describes one user-defined date entry and turns its numeric fields into display text. TypeStr
 * labels the kind of entry, and DateStr picks lunar or solar wording by IsLunar.
 */
using System;
using quadaDex;

namespace TimeClock.DbOp
{
    public class CustomShowInfo
    {
        public string Name = "";
        public bool IsLunar = false;
        public int Type = 0;
        public int Year = 2019;
        public int Month = 1;
        public int Day = 1;
        /// <summary>
        /// Maps Type 0, 1 and 2 to the birth date, anniversary and countdown labels; any other
        /// value gives the unknown label.
        /// </summary>
        public string TypeStr {
            get
            {
                string str = "";
                switch (Type)
                {
                    case 0:
                        str = "出生日期";
                        break;
                    case 1:
                        str = "纪念日";
                        break;
                    case 2:
                        str = "倒计时";
                        break;
                    default:
                        str = "未知";
                        break;
                }
                return str;
            }
        }
        public string DateStr {
            get
            {
                string str = "";
                if (this.IsLunar)
                {
                    // The year stays numeric, while Month and Day go to ChinaDate for their lunar
                    // names.
                    str = "农历" + this.Year.ToString() + "年" + ChinaDate.GetMonth(this.Month) + ChinaDate.GetDay(this.Day);
                }
                else
                {
                    // Parts print unpadded, so Month 3 and Day 5 give 3月5日.
                    str = "阳历" + this.Year.ToString() + "年" + this.Month.ToString() + "月" + this.Day.ToString() + "日";
                }
                return str;
            }
        }
    }
}
