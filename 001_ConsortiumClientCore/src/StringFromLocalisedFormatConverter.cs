/*
 * Formats a value with a localised format string looked up by the parameter; for example, a format
 * "{0} items" with 3 gives "3 items". With a string service present, a null value gives null and a
 * missing format gives value.ToString(). Without a service, value.ToString() is returned.
 */
using TinyIoC;

namespace Consortium.Client.Core
{
    public class StringFromLocalisedFormatConverter : BindingValueConverter<object, string, string>
    {
        protected override string Convert(object value, string parameter)
        {
            var stringService = TinyIoCContainer.Current.Resolve<IStringService>();
            if (stringService != null)
            {
                var localisedFormat = stringService.Get(parameter);

                if (value == null)
                {
                    return null;
                }

                if (localisedFormat == null)
                {
                    return value.ToString();
                }

                return string.Format(localisedFormat, value);
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
