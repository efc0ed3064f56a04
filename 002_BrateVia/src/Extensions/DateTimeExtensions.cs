using System;

namespace BrateVia.Extensions
{
    /// <summary>
    /// Offers extended functionality that is imagined to be useful for library users, but not necessarily used in teh library itself 
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Convert a Date Time to Unix Time
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long ToUnixTimeMilliseconds(this DateTime dateTime)
        {
            // A Local or Unspecified DateTime is subtracted as if it were UTC, since DateTime
            // subtraction ignores Kind.
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Fractional milliseconds are rounded, not truncated; 1.5 ms becomes 2.
            return Convert.ToInt64((dateTime - epoch).TotalMilliseconds);
        }

        /// <summary>
        /// Convert Unix timestamp to a date time.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(this DateTime dateTime, long unixTime)
        {
            // The receiver value is ignored; only unixTime matters, and the result is always Kind
            // Utc.
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // unixTime is in milliseconds: 86400000 gives 1970-01-02 00:00:00 UTC.
            return epoch.AddMilliseconds(unixTime);
        }
    }
}
