/*
 * Yields true when the bound value is null; the parameter is ignored.
 */
using System;

namespace Consortium.Client.Core
{
    public class IsNullConverter : BindingValueConverter<object, bool>
    {
        protected override bool Convert(object target, object parameter)
        {
            return target == null;
        }
    }
}
