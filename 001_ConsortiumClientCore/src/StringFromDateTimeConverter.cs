/*
 * Formats a DateTime with the parameter as a .NET format string, defaulting to the short-time
 * pattern "t". A {ds} token becomes the day with its English ordinal suffix.
 */
using System;
using System.Linq;

namespace Consortium.Client.Core
{
    public class StringFromDateTimeConverter : BindingValueConverter<DateTime, string, string>
    {
        protected override string Convert(DateTime time, string parameter)
        {
            if (parameter != null && parameter.Contains("{ds}"))
            {
                string dayModifier = string.Format("{0}{1}", time.Day, StringFromDateTimeConverter.GetDaySuffix(time.Day));

                // E.g. "dddd {ds} MMMM" on the 3rd splits into "dddd " and " MMMM", and "3rd" goes
                // between their formatted texts. A one-letter segment is read as a standard
                // format.
                string[] split = parameter.Split(new string[] { "{ds}" }, StringSplitOptions.None);

                string str = string.Empty;

                for(int i = 0; i < split.Length; i++)
                {
                    if (!string.IsNullOrEmpty(split[i]))
                        str += time.ToString(split[i]);

                    if (i != (split.Length - 1))
                        str += dayModifier;
                }
                return str;
            }
            else
                return time.ToString(parameter ?? "t");
        }


        /// <summary>
        /// 11, 12 and 13 fall to the default, giving "th".
        /// </summary>
        public static string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31: return "st";
                case 2:
                case 22: return "nd";
                case 3:
                case 23: return "rd";
                default: return "th";
            }
        }
    }
}
