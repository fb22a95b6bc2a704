/*
 * A view that other views can attach to or detach from.
 */
namespace Consortium.Client.Core
{
    public interface IConsortiumViewTarget : IConsortiumView
    {
        bool Attach(IConsortiumViewSource source, ConsortiumViewRequest request);

        bool Detach(IConsortiumViewSource source);
    }
}
