/*
 * A null value gives null and a null parameter gives plain ToString. Otherwise the parameter is a
 * composite format with the value as {0}.
 */
using System;

namespace Consortium.Client.Core
{
    public class StringFromFormatConverter : BindingValueConverter<object, string, string>
    {
        protected override string Convert(object value, string parameter)
        {
            if (value == null)
                return null;
            if (parameter == null)
                return value.ToString();
            return String.Format(parameter, value);
        }
    }
}
