/*
 * Yields true for null or zero-length strings; whitespace-only strings count as not empty.
 */
using System;

namespace Consortium.Client.Core
{
    public class IsStringEmptyOrNullConverter : BindingValueConverter<string, bool>
    {
        protected override bool Convert(string target, object parameter)
        {
            return (string.IsNullOrEmpty(target));
        }
    }
}
