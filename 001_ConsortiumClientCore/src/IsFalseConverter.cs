/*
 * Negates a bound bool, so true binds as false and false as true.
 */
using System;

namespace Consortium.Client.Core
{
    public class IsFalseConverter : BindingValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, object parameter)
        {
            return !value;
        }
    }
}
