/*
 * A null TimeSpan gives null. Otherwise the default "c" format renders 1h 2m 3s as "01:02:03".
 */
using System;

namespace Consortium.Client.Core
{
    public class StringFromTimeSpanConverter : BindingValueConverter<TimeSpan?, string, string>
    {
        protected override string Convert(TimeSpan? time, string parameter)
        {
            if (time.HasValue)
                return ((TimeSpan)time).ToString(parameter ?? "c");
            return null;
        }
    }
}
