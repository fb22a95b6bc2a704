namespace Consortium.Client.Core
{
    public enum ViewShowType
    {
        Default,
        Popover,
        Modal,
        Overlay,
        /// <summary>
        /// Shown over the current view with the platform's transition animation, the current view stays beneath it.
        /// </summary>
        Transition,
        /// <summary>
        /// The views stacked over the root are cleared, then the new view is pushed.
        /// </summary>
        ClearStackAndPush
    }

    public enum ViewCloseType
    {
        CurrentView,
        ToCurrentView,
        ToRootView
    }
}
