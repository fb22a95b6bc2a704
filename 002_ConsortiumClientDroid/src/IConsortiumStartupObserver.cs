using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Support initialization process that must wait until the initialize has
    /// been completed.
    /// </summary>
    public interface IConsortiumStartupObserver
    {
        /// <summary>
        /// Called when the consortium application has completed all core loading processes and
        /// has displayed the initial view.
        /// </summary>
        void InitializationComplete();
        /// <summary>
        /// Called when the application is setup to use a splash but the initial view as completed
        /// and is displayed.
        /// </summary>
        void SplashComplete();
    }
}
