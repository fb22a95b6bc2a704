/*
 * Fragment that inflates the ConfirmSendView layout and, once its view exists, greys out the frame
 * with id click_area through ViewUtility.GrayOut. The flag false and the value 120 are handed to
 * GrayOut as given.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;

using Consortium.Client.Droid;
using Consortium.Client.Core;
using Consortium.Controls.Droid;

using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity(Label = "$(Name}", Theme = "@style/KWLThemeNoActionBar")]
	public class ConfirmSendView : KWLFragmentBase
	{
		public ConfirmSendView() : base(Resource.Layout.ConfirmSendView)
		{
			
		}
		
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			FrameLayout target = view.FindViewById<FrameLayout>(Resource.Id.click_area);
			ViewUtility.GrayOut(target, false, 120);
		}		
	}
}
