/*
 * Registers views to obtain their view models, relays open events and return parameters, finds
 * views by id and picks attach targets.
 */
namespace Consortium.Client.Core
{
    public interface IConsortiumViewResolver
    {
        IConsortiumViewModel Register(IConsortiumView view);

        void Unregister(IConsortiumView view);

        void SendReturnParamaters(IConsortiumView view);

        void Opened(IConsortiumView view);

        void OpenedAndVisible(IConsortiumView view);

        IConsortiumView GetView(string id);

        IConsortiumViewTarget GetAttachTarget(ConsortiumViewRequest request);
    }
}
