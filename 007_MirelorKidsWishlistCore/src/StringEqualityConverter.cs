/*
 * Binding converter that returns true only when value and parameter are both non-null and their
 * ToString results match exactly, case included.
 */
namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    public class StringEqualityConverter : BindingValueConverter<object, bool>
    {
        public StringEqualityConverter()
        {
        }

        protected override bool Convert(object value, object parameter)
        {
            var valueString = value == null ? null : value.ToString();
            return valueString != null && parameter != null && valueString.Equals(parameter.ToString());
        }

    }
}
