/*
 * Yields true when the bound value is non-null; the parameter is ignored.
 */
using System;

namespace Consortium.Client.Core
{
    public class IsNotNullConverter : BindingValueConverter<object, bool>
    {
        protected override bool Convert(object target, object parameter)
        {
            return target != null;
        }
    }
}
