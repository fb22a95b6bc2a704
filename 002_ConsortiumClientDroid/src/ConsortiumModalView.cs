using Android.App;
using Android.OS;
using Android.Views;

namespace Consortium.Client.Droid
{
	/// <summary>
	/// A view that covers the entire screen and displays modeless in the window
	/// Which ensures no native chrome is applied to the view
	/// 
	/// NOTE This is Modal in the sense that it has no close buttons, not Modal in the
	///  sense that it blocks input
	/// </summary>
	public abstract class ConsortiumModalView : ConsortiumActivity
	{
		protected ConsortiumModalView(int layoutId) : base(layoutId)
		{
		}

		protected override void OnCreate (Android.OS.Bundle savedInstanceState)
		{
			// Modal dialog things
			RequestWindowFeature (WindowFeatures.NoTitle);

			base.OnCreate (savedInstanceState);
		}
	}
}
