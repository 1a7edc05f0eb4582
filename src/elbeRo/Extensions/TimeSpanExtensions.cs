using System;

namespace elbeRo.Extensions
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Only the units that matter: "m:ss" below an hour, "h:mm:ss" below a day, otherwise the
        /// days followed by the day label (e.g. "D") and "hh:mm:ss" ("2D 03:04:05"). Negative
        /// spans show as zero.
        /// </summary>
        public static string ToDynamicTimeString(this TimeSpan span, string dayLabel)
        {
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }
            if (span.Days > 0)
            {
                return string.Format("{0}{1} {2:00}:{3:00}:{4:00}", span.Days, dayLabel, span.Hours, span.Minutes, span.Seconds);
            }
            if (span.Hours > 0)
            {
                return string.Format("{0}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
            }
            return string.Format("{0}:{1:00}", span.Minutes, span.Seconds);
        }
    }
}
