/*
 * Settings screen activity built on the SettingsView layout.
 */
using Android.App;
using Android.OS;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (Label = "$(Name}", Theme = "@style/KWLTheme")]
	public class SettingsView : KWLViewBase
	{
		public SettingsView() : base(Resource.Layout.SettingsView)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			// Binds after base.OnCreate, so that the view's NavItems follow the view model's
			// NavigationItems.
			this.CreateBindingSet<SettingsView, SettingsViewModel> ()
				.Bind (this).For (v => v.NavItems).To (vm => vm.NavigationItems)
				.Apply ();
		}
	}
}
