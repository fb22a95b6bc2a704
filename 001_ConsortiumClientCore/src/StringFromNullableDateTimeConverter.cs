/*
 * Formats a nullable date as text for binding. Null stays null. A parameter containing {ds} yields
 * only the day with an English ordinal suffix. Any other parameter goes to DateTime.ToString, with
 * the short time format "t" as the default.
 */
using System;

namespace Consortium.Client.Core
{
    public class StringFromNullableDateTimeConverter : BindingValueConverter<DateTime?, string, string>
    {
        protected override string Convert(DateTime? time, string parameter)
        {
            if (time.HasValue)
            {
                // The rest of the parameter is ignored, so "{ds} MMM" on the 22nd gives just
                // "22nd".
                if (parameter != null && parameter.Contains("{ds}"))
                {
                    var daySuffix = GetDaySuffix(time.Value.Day);

                    return string.Format("{0}{1}", time.Value.Day, daySuffix);
                }
                else
                {
                    return time.Value.ToString(parameter ?? "t");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Days 11, 12 and 13 fall to the default and get "th", as in 13th.
        /// </summary>
        public static string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }
}
