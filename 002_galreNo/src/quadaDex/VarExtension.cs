using System;

namespace quadaDex
{
    /// <summary>
    /// 变量转换扩展
    /// </summary>
    public static class VarExtension
    {
        private static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// 转换为整数,小数部分截去,无法转换时为0
        /// </summary>
        public static int ToInt(this object value)
        {
            return (int)value.ToInt64();
        }
        /// <summary>
        /// 转换为长整数,小数部分截去,无法转换时为0
        /// </summary>
        public static long ToInt64(this object value)
        {
            if (value == null || value is DBNull)
            {
                return 0;
            }
            if (value is Enum || value is bool || value is int || value is long)
            {
                // These convert directly: true gives 1 and an enum gives its underlying value.
                return Convert.ToInt64(value);
            }
            // An exact parse keeps large integer strings free of double rounding.
            if (long.TryParse(value.ToString(), out long l))
            {
                return l;
            }
            // Decimal text is truncated toward zero: 12.7 gives 12, -3.9 gives -3, and abc gives
            // 0.
            return (long)value.ToDouble();
        }
        public static double ToDouble(this object value)
        {
            if (value == null || value is DBNull)
            {
                return 0;
            }
            try
            {
                // Strings are parsed in the current culture; a format or overflow error gives 0.
                return Convert.ToDouble(value);
            }
            catch
            {
                return 0;
            }
        }
        public static decimal ToDecimal(this object value)
        {
            if (value == null || value is DBNull)
            {
                return 0;
            }
            try
            {
                return Convert.ToDecimal(value);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 转换为布尔值,"1"和"true"为真
        /// </summary>
        public static bool ToBool(this object value)
        {
            if (value == null || value is DBNull)
            {
                return false;
            }
            if (value is bool b)
            {
                return b;
            }
            string str = value.ToString().Trim().ToLower();
            // Text is trimmed and lowercased first: TRUE gives true and 2 gives true, while 0, yes
            // and the empty string give false.
            return str == "true" || (str != "" && str.ToDouble() != 0);
        }
        /// <summary>
        /// 转换为日期,无法转换时为DateTime.MinValue
        /// </summary>
        public static DateTime ToDateTime(this object value)
        {
            return value.ToDateTime(DateTime.MinValue);
        }
        /// <summary>
        /// 转换为日期,空值或无法转换时为默认值
        /// </summary>
        public static DateTime ToDateTime(this object value, DateTime defValue)
        {
            if (value == null || value is DBNull)
            {
                return defValue;
            }
            if (value is DateTime dt)
            {
                return dt;
            }
            // Parsing uses the current culture; unparsable text gives defValue.
            return DateTime.TryParse(value.ToString(), out dt) ? dt : defValue;
        }
        /// <summary>
        /// 时间戳(毫秒)转换为本地时间,ToTimeStamp的逆运算
        /// </summary>
        public static DateTime ToDateTime(this long value)
        {
            // A stamp of 0 gives the epoch converted to local time.
            return UnixStart.AddMilliseconds(value).ToLocalTime();
        }
        /// <summary>
        /// 转换为时间戳(1970-01-01 UTC起的毫秒数)
        /// </summary>
        public static long ToTimeStamp(this DateTime value)
        {
            // ToUniversalTime treats an Unspecified value as local; the cast drops fractions of a
            // millisecond.
            return (long)(value.ToUniversalTime() - UnixStart).TotalMilliseconds;
        }
        /// <summary>
        /// 是否在范围内(含两端)
        /// </summary>
        public static bool IsInRange(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
        /// <summary>
        /// 时间(时分秒)是否与指定的时分秒相同
        /// </summary>
        public static bool IsInTime(this DateTime value, int hour, int minute, int second)
        {
            // The date and milliseconds are ignored.
            return value.Hour == hour && value.Minute == minute && value.Second == second;
        }
        /// <summary>
        /// 是否为数字
        /// </summary>
        public static bool IsDouble(this string value)
        {
            return double.TryParse(value, out _);
        }
    }
}
