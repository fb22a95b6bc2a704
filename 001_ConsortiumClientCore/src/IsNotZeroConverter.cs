/*
 * Yields true only for positive ints, so negatives give false like zero.
 */
using System;

namespace Consortium.Client.Core
{
    public class IsNotZeroConverter : BindingValueConverter<int, bool>
    {
        protected override bool Convert(int value, object parameter)
        {
            return value > 0;
        }
    }
}
