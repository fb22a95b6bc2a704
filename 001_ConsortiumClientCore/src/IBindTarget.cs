/*
 * Marks an object that supplies a context object for bindings.
 */
namespace Consortium.Client.Core
{
    public interface IBindTarget
    {
        object BindContext { get; }
    }
}
