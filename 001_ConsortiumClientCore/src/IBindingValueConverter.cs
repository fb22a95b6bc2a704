/*
 * Converts a source value with a parameter, declaring its source and target types.
 */
namespace Consortium.Client.Core
{
    using System;

    public interface IBindingValueConverter
    {
        Type SourceType { get; }
        Type TargetType { get; }
        
        object ConvertValue(object source, object parameter);
    }
}
