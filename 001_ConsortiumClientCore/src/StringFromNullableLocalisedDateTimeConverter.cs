/*
 * Formats an optional DateTime for binding, returning null when no value is present. With a value
 * it behaves like the non-nullable converter: {ds} markers in the parameter become the ordinal day
 * between formatted pieces. Any other parameter is resolved through IStringService into a format
 * string, defaulting to short time.
 */
namespace Consortium.Client.Core
{
    using System;
    
    public class StringFromNullableLocalisedDateTimeConverter : BindingValueConverter<DateTime?, string, string>
	{
		protected override string Convert(DateTime? time, string parameter)
        {
            if (time != null)
            {
                if (parameter != null && parameter.Contains("{ds}"))
                {
                    string suffix = String.Format("{0}{1}", time.Value.Day, GetDaySuffix(time.Value.Day));
                    var parts = parameter.Split(new string[] { "{ds}" }, StringSplitOptions.None) ;

                    string result = string.Empty;
                    // For '{ds} MMMM' on 2 May the parts are '' and ' MMMM', giving '2nd' plus '
                    // May', so '2nd May'.
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(parts[i]))
                            result += time.Value.ToString(parts[i]);

                        if (i != (parts.Length - 1))
                            result += suffix;
                    }

                    return result;
                }
                else
                {
                    var service = TinyIoC.TinyIoCContainer.Current.Resolve<IStringService>();

                    if (service != null)
                    {
                        // The parameter is a lookup key; a null result uses the short time pattern
                        // 't'.
                        string messageParameter = service.Get(parameter, null);
                        return time.Value.ToString(messageParameter ?? "t");
                    }
                    else
                    {
                        return time.Value.ToString(parameter ?? "t");
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Days 1, 21 and 31 take 'st', 2 and 22 take 'nd', 3 and 23 take 'rd'; all others,
        /// including 11, 12 and 13, take 'th'.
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
