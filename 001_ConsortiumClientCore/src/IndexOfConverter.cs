/*
 * Picks the list element at the integer parameter; for example, index 1 of [a, b] is b. It returns
 * null for a null list or an out-of-range index, and a missing parameter becomes index 0.
 */
using System.Collections;

namespace Consortium.Client.Core
{
    public class IndexOfConverter : BindingValueConverter<IList, int, object>
    {
        protected override object Convert(IList value, int parameter)
        {
            if ((value != null) && (parameter >= 0) && (value.Count > parameter))
            {
                return value[parameter];
            }

            return null;
        }
    }
}
