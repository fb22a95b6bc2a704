/*
 * A null value gives an empty string rather than null; otherwise its ToString.
 */
using System;

namespace Consortium.Client.Core
{
    public class ToStringConverter : BindingValueConverter<object, string>
    {
        protected override string Convert(object value, object parameter)
        {
            if (value == null)
                return string.Empty;
            return value.ToString();
        }
    }
}
