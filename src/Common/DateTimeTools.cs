/*
 * Converts between DateTime values and counts of seconds or milliseconds since 1970-01-01, using
 * that epoch passed through the current time zone's ToLocalTime, so inputs and results are treated
 * as local times. Each method rebuilds the epoch on every call. Conversions use 10,000 ticks per
 * millisecond and 10,000,000 ticks per second.
 */
using System;

namespace MessageCenterUI.Common
{
    public class DateTimeTools
    {
        public static readonly long TOTAL_SECOND_PER_DAY = 24 * 60 * 60;
        /// <summary>
        /// 86,400,000 milliseconds, computed in int arithmetic and then widened to long; the
        /// product fits in an int.
        /// </summary>
        public static readonly long TOTAL_MILLION_SECOND_PER_DAY = 24 * 60 * 60 * 1000;

        public static DateTime GetDateTimeFromSec(long timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Example: 86,400 seconds times 10,000,000 gives 864,000,000,000 ticks, exactly one
            // day after the epoch.
            long lTime = timeStamp * 10000000;
            TimeSpan toNow = new TimeSpan(lTime);

            return dtStart.Add(toNow);
        }

        public static DateTime GetDateTimeFromMil(long timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = timeStamp * 10000;
            TimeSpan toNow = new TimeSpan(lTime);

            return dtStart.Add(toNow);
        }

        public static long GetNowZeroTimestampWithMil()
        {
            // Midnight of the current local day, with the time of day dropped.
            DateTime dt_zero = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = dt_zero.Subtract(dtStart);
            return toNow.Ticks / 10000;
        }

        public static long GetNowZeroTimestampWithSec()
        {
            DateTime dt_zero = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = dt_zero.Subtract(dtStart);
            return toNow.Ticks / 10000000;
        }

        public static long GetTimestampWithMil(DateTime dt)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(dtStart);
            // Integer division truncates toward zero, so sub-millisecond parts are lost and dates
            // before the epoch give negative results.
            return toNow.Ticks / 10000;
        }

        public static long GetTimestampWithSec(DateTime dt)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            TimeSpan toNow = dt.Subtract(dtStart);
            return toNow.Ticks / 10000000;
        }
    }
}
