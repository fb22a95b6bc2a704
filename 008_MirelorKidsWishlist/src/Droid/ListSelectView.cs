/*
 * Wishlist selection screen bound to ListSelectViewModel. It grays out the create button when
 * wishlists are full and hides the action bar while a category loads for a new wishlist. State
 * changed through these bindings is reset on stop.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Android.Views;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (Label = "$(Name}", Theme = "@style/KWLTheme")]			
	public class ListSelectView : KWLViewBase
	{
		public ListSelectView() : base(Resource.Layout.ListSelectView)
		{
		}

		public bool WishlistFull { 
			// Ignores the bound value and reads WishlistsFull from the view model directly; the
			// getter always returns false.
			set { ViewUtility.GrayOut (m_createButton, VM.WishlistsFull); } 
			get { return false; } 
		}

		public bool NavBarHidden
		{
			get { return true; }
			set { if( value ) NavBar.ActionBar.Hide (); else NavBar.ActionBar.Show (); }
		}

		ListSelectViewModel VM { get { return ViewModel as ListSelectViewModel; } }

		protected override void OnCreate (Bundle bundle)
		{
			this.MakeStickyImmersive ();
			base.OnCreate (bundle);

			// Looked up before the bindings apply, because the WishlistFull setter uses it.
			m_createButton = FindViewById<FrameLayout>(Resource.Id.ListSelectCreate);

			this.CreateBindingSet<ListSelectView, ListSelectViewModel> ()
				.Bind (this).For (v => v.NavItems).To (vm => vm.NavigationItems)
				.Bind (this).For (v => v.WishlistFull).To (vm => vm.WishlistsFull)
				.Bind (this).For (v => v.NavBarHidden).To (vm => vm.LoadingCategoryForNewWishlist )
				.Apply ();

			// The pager starts on its first page.
			FindViewById<PagerControl>(Resource.Id.ListSelectPager).ScrollToPage ( 0, true );
		}

		protected override void OnStop ()
		{
			base.OnStop ();

			if (null != m_createButton)
				ViewUtility.GrayOut (m_createButton, false);
			
			// Restores the action bar so the screen returns in its normal state.
			NavBarHidden = false;
		}

		// event, disabled
		public override void OnBackPressed()
		{
		}

		private FrameLayout m_createButton;
	}
}
