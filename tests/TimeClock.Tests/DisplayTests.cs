/*
 * Checks the display strings that the RestInfo, CustomShowInfo and DateInfo getters build from
 * fixed inputs, each object made with an initializer and read once.
 */
using System;
using TimeClock.DbOp;
using Xunit;

namespace TimeClock.Tests
{
    public class DisplayTests
    {
        [Fact]
        public void RestInfo_labels_and_spans()
        {
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds, and the expected text lists all
            // three units; 120 seconds on the next line lists only minutes.
            Assert.Equal("空闲,共空闲[1小时2分钟5秒]", new RestInfo() { Mode = 1, UserSecondTime = 3725 }.Mode_Str);
            Assert.Equal("休息,共休息[2分钟]", new RestInfo() { Mode = 3, UserSecondTime = 120 }.Mode_Str);
            // 86400 seconds, one full day, is expected as the over-a-day wording instead of a
            // breakdown into units.
            Assert.Equal("推迟休息[超过一天]", new RestInfo() { Mode = 4, UserSecondTime = 86400 }.Mode_Str);
            Assert.Equal("未知", new RestInfo() { Mode = 9 }.Mode_Str);
            DateTime t = new DateTime(2026, 1, 1, 23, 50, 0);
            // With mode 4 the span runs forward from Time: 23:50 plus 1200 seconds passes midnight
            // to 00:10, which is marked 次日. With mode 3 on the next line the span ends at Time and
            // starts 60 seconds earlier.
            Assert.Equal("2026年01月01日 23:50:00 - 次日 00:10:00", new RestInfo() { Mode = 4, Time = t, UserSecondTime = 1200 }.Time_Str);
            Assert.Equal("2026年01月01日 23:49:00 - 23:50:00", new RestInfo() { Mode = 3, Time = t, UserSecondTime = 60 }.Time_Str);
            // Mode 2 is expected to print Time alone, with no span.
            Assert.Equal("2026年01月01日 23:50:00", new RestInfo() { Mode = 2, Time = t }.Time_Str);
        }

        [Fact]
        public void CustomShowInfo_and_DateInfo_texts()
        {
            // A fresh CustomShowInfo is expected to give a solar default date. With IsLunar set,
            // Month 12 and Day 23 print as lunar month and day names.
            Assert.Equal("阳历2019年1月1日", new CustomShowInfo().DateStr);
            Assert.Equal("农历2019年腊月廿三", new CustomShowInfo() { IsLunar = true, Month = 12, Day = 23 }.DateStr);
            Assert.Equal("纪念日", new CustomShowInfo() { Type = 1 }.TypeStr);
            Assert.Equal("未知", new CustomShowInfo() { Type = 5 }.TypeStr);
            DateTime s = new DateTime(2026, 1, 1, 8, 0, 0), e = new DateTime(2026, 1, 2, 17, 30, 0);
            Assert.Equal("每天 08:00 到 17:30", new DateInfo() { start = s, end = e }.TimeStr);
            Assert.Equal("2026-01-01 08:00 到 2026-01-02 17:30", new DateInfo() { iType = 1, start = s, end = e }.TimeStr);
            // In iType 2, week numbers map to day names. Start and end of 0 give the single 每周日,
            // so 0 is Sunday here.
            Assert.Equal("周一 到 周日", new DateInfo() { iType = 2, start_week = 1, end_week = 7 }.TimeStr);
            Assert.Equal("每周日", new DateInfo() { iType = 2, start_week = 0, end_week = 0 }.TimeStr);
        }
    }
}
