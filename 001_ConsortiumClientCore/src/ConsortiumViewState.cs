/*
 * Lists view lifecycle states from creating and opening through closing, invalidation and
 * destruction.
 */
namespace Consortium.Client.Core
{
    public enum ConsortiumViewState
    {
        Opening,
        Opened,
        Closing,
        Closed,
        Invalidated,
        Creating,
        Created,
        Destroyed
    }
}
