/*
 * A view with name, request, lifecycle state and view model that presents or closes itself.
 */
namespace Consortium.Client.Core
{
    public interface IConsortiumView
    {
        string ViewName { get; }

        ConsortiumViewRequest ViewRequest { get; set; }

        ConsortiumViewState ViewState { get; set; }

        IConsortiumViewModel ViewModel { get; }

        bool Present();

        void Close();
    }
}
