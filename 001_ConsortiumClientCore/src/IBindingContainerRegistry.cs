/*
 * Stores and looks up binding value containers by name.
 */
namespace Consortium.Client.Core
{
    public interface IBindingContainerRegistry
    {
        void AddValueContainer(string name, IBindingValueContainer container);

        IBindingValueContainer GetValueContainer(string name);
    }
}
