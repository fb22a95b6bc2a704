namespace Consortium.Client.Core
{
    public enum ViewShowType
    {
        Default,
        Popover,
        Modal,
        Overlay
    }

    public enum ViewCloseType
    {
        CurrentView,
        ToCurrentView,
        ToRootView
    }
}
