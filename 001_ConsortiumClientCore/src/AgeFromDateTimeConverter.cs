/*
 * Turns a DateTime into an age measured back from the current UTC time. A true parameter gives the
 * compact form (such as "5m") and false gives the sentence form (such as "3 hours ago"). Both
 * forms subtract the input's raw ticks from DateTime.UtcNow, so the input's Kind is not consulted,
 * and a future time gives "not yet".
 */
using System;

namespace Consortium.Client.Core
{
    public class AgeFromDateTimeConverter : BindingValueConverter<DateTime, bool, string>
    {
        protected override string Convert(DateTime time, bool brief)
        {
            if (brief)
                return BriefAge(time);
            else
                return FullAge(time);
        }

        /// <summary>
        /// Each band reports only its largest whole unit. E.g. 90 seconds gives span.Minutes 1 and
        /// "1m", and 10 days (864000 s) passes every threshold and gives 10 / 7 = 1, "1w".
        /// </summary>
        private string BriefAge(DateTime time)
        {
            TimeSpan span = new TimeSpan(DateTime.UtcNow.Ticks - time.Ticks);

            double seconds = span.TotalSeconds;

            if (seconds < 0)
                return "not yet";
            if (seconds < 6)
                return "Just now";
            if (seconds < 60)
                return span.Seconds + "s";
            if (seconds < 3600) // 60 * 60
                return span.Minutes + "m";
            if (seconds < 86400) // 24 * 60 * 60
                return span.Hours + "h";
            if (seconds < 604800) // 7 * 24 * 60 * 60
                return span.Days + "d";
            return (span.Days / 7) + "w";
        }

        private string FullAge(DateTime time)
        {
            DateTime now = DateTime.UtcNow;
            TimeSpan span = new TimeSpan(now.Ticks - time.Ticks);

            double seconds = span.TotalSeconds;

            if (seconds < 0)
                return "not yet";
            if (seconds < 6)
                return "Just now";
            if (seconds < 60)
                return span.Seconds + " seconds ago";
            if (seconds < 120)
                return "a minute ago";
            if (seconds < 2700) // 45 * 60
                return span.Minutes + " minutes ago";
            // From 45 to 90 minutes the text is rounded to "an hour ago", e.g. 3000 s (50 minutes)
            // lands here rather than "50 minutes ago".
            if (seconds < 5400) // 90 * 60
                return "an hour ago";
            if (seconds < 86400) // 24 * 60 * 60
                return span.Hours + " hours ago";
            if (seconds < 172800) // 48 * 60 * 60
                return "yesterday";
            if (seconds < 2592000) // 30 * 24 * 60 * 60
                return span.Days + " days ago";
            if (seconds < 31104000) // 12 * 30 * 24 * 60 * 60
            {
                int months = (int)Math.Floor((double)span.Days / 30);
                if (months > 1)
                    return months + " months ago";
                else 
                    return "one month ago";
            }
            else
            {
                // Reached from 360 days on, so 360 to 364 days give years 0 and still read "one
                // year ago".
                int years = (int)Math.Floor((double)span.Days / 365);
                if (years > 1)
                    return years + " years ago";
                else
                    return "one year ago";
            }
        }
    }
}
