using System;
using VALBETRA.Core.Resources;

namespace VALBETRA.Core.Helpers
{
    /// <summary>
    /// Server times (unix milliseconds, UTC) to the device's local time, and the short texts the lists show for them.
    /// </summary>
    public static class DateConvertor
    {
        /// <summary>
        /// Now, in unix milliseconds (UTC).
        /// </summary>
        public static long GetCurrentTimeInUtc => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static DateTime UnixTimeStampToDateTime(this long unixTimeStamp) =>
            DateTimeOffset.FromUnixTimeMilliseconds(unixTimeStamp).LocalDateTime;

        public static long DateTimeInUtcMilliseconds(this DateTime dateTime) =>
            new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();

        /// <summary>
        /// The time alone for today, "yesterday" and the time for yesterday, else the date and the time; after <paramref name="prefix"/>.
        /// </summary>
        public static string AppropriateString(long unixTimeStamp, string prefix)
        {
            var date = UnixTimeStampToDateTime(unixTimeStamp);
            string text;
            if (date.Date == DateTime.Today)
            {
                text = date.ToString("HH:mm");
            }
            else if (date.Date == DateTime.Today.AddDays(-1))
            {
                text = $"{Translator.GetText("YesterdayString")} {date:HH:mm}";
            }
            else
            {
                text = date.ToString("dd.MM.yyyy HH:mm");
            }

            return string.IsNullOrEmpty(prefix) ? text : $"{prefix} {text}";
        }

        /// <summary>
        /// The time for today, the day and month for this year, else the full date.
        /// </summary>
        public static string AppropriateStringChat(DateTime date)
        {
            if (date.Date == DateTime.Today)
            {
                return date.ToString("HH:mm");
            }

            return date.Year == DateTime.Today.Year ? date.ToString("dd.MM") : date.ToString("dd.MM.yyyy");
        }

        public static string AppropriateStringChatList(long unixTimeStamp) => AppropriateStringChat(UnixTimeStampToDateTime(unixTimeStamp));

        /// <summary>
        /// When an item was created or updated: with the time when <paramref name="full"/>, else as the chat lists show it.
        /// </summary>
        public static string ItemCreatedUpdatedString(DateTime date, string prefix = "", bool full = false)
        {
            var text = full ? date.ToString("dd.MM.yyyy HH:mm") : AppropriateStringChat(date);
            return string.IsNullOrEmpty(prefix) ? text : $"{prefix} {text}";
        }
    }
}
