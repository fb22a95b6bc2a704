/*
 * A view that attaches to a target of given type and id.
 */
namespace Consortium.Client.Core
{
    using System;

    public interface IConsortiumViewSource : IConsortiumView
    {
        Type AttachTarget { get; }

        String AttachId { get; set; }
    }
}
