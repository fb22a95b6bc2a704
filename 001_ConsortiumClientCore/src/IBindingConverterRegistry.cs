/*
 * Stores and looks up binding value converters under string names.
 */
namespace Consortium.Client.Core
{
    public interface IBindingConverterRegistry
    {
        void AddValueConverter(string name, IBindingValueConverter converter);

        IBindingValueConverter GetValueConverter(string name);
    }
}
