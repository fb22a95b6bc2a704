/*
 * A disposable view model that holds its view id, parent id and presenter and receives lifecycle
 * callbacks: init and return with configuration values, then opened, closed, reload, pause and
 * resume.
 */
namespace Consortium.Client.Core
{
    using System;

    public interface IConsortiumViewModel : IDisposable
    {
        string ViewId { get; set; }

        string ViewParentId { get; set; }

        string Name { get; set; }

        string ReturnParameters { get; }

        IConsortiumPresenter Presenter { get; set; }

        void OnViewInit(IConfiguration values);

        void OnViewDidReturn(IConfiguration values);

        void OnViewWillReturn(IConfiguration values);

        void OnViewOpened();

        void OnViewClosed();

        void OnViewReload();

        void OnViewPaused();

        void OnViewResumed();
    }
}
