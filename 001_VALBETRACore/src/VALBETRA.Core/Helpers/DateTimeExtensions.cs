using System;

namespace VALBETRA.Core.Helpers
{
    /// <summary>
    /// Dates as the counters and the finance screens show and send them.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The day with the month's full name, such as "3 May 2024"; null for no date.
        /// </summary>
        public static string GetMonthsFullDate(this DateTime? date)
        {
            return date?.ToString("d MMMM yyyy");
        }

        /// <summary>
        /// The calendar day as it was picked, sent without a time zone.
        /// </summary>
        public static DateTime ToDateWithoutTimeZone(this DateTime date)
        {
            return DateTime.SpecifyKind(date.Date, DateTimeKind.Unspecified);
        }
    }
}
