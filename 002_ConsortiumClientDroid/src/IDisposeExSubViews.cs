using Android.Views;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Sometimes a view doesn't mark all subviews for inclusion with the current view.
    /// This will read the subviews for disposal as if they were childs of the current view.
    /// </summary>
    public interface IDisposeExSubViews
    {
        // The extra disposal views
        View[] DisposeExSubviews { get; }
    }
}
