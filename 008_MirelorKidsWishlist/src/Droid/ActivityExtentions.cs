/*
 * Extension helpers that put an activity into sticky immersive full-screen mode and fill a
 * ConsortiumActivity's navigation bar from NavigationItem descriptions. SetupNavigationItems
 * routes each item by its alignment. Left and right items become tinted image buttons from
 * CreateButton. A center item replaces the middle layout's contents with a view from
 * BuildCenterItem. Each item's OnSelect callback is wired to a click event, so selection is
 * handled by whoever built the items.
 */
using System;
using Consortium.Client.Droid;
using Android.Widget;
using Android.Content;
using Android.App;
using Android.Views;
using Consortium.Controls.Droid;
using Android.Graphics;
using Android.Graphics.Drawables;

using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	public static class ActivityExtentions
	{
		/// <summary>
		/// Hides the status and navigation bars; with ImmersiveSticky the bars appear only briefly
		/// on a swipe and then hide again.
		/// </summary>
		public static void MakeStickyImmersive( this Activity activity )
		{
			const int VIEW_FLAGS = ( int )(
				SystemUiFlags.Fullscreen | 
				SystemUiFlags.HideNavigation |
				SystemUiFlags.ImmersiveSticky );
			
			activity.Immersive = true;
			var view = activity.Window.DecorView;
			view.SystemUiVisibility = ( StatusBarVisibility )VIEW_FLAGS;
		}

		public static void SetupNavigationItems( this ConsortiumActivity activity, NavigationItem[] items )
		{
			// Does nothing when the layout has no nav bar. A later item with the same alignment
			// replaces an earlier one, because each case overwrites the button or clears the
			// middle layout.
			if (null != activity.NavBar)
			{
				foreach( var item in items )
				{
					switch (item.Alignment)
					{
						case NavigationAlignment.Left:
							activity.NavBar.LeftButton = CreateButton ( item, activity );
							break;
						
						case NavigationAlignment.Center:
							activity.NavBar.MiddleLayout.RemoveAllViews ();
							activity.NavBar.MiddleLayout.AddView ( BuildCenterItem( item, activity ));
							break;
						case NavigationAlignment.Right:
							activity.NavBar.RightButton = CreateButton ( item, activity );
							break;
						
					}
				}
			}
		}

		private static View BuildCenterItem( NavigationItem item, Activity activity )
		{
			// A profile item gets a layout with a round image from the icon URI, a curved title
			// and a click button. Any other item gets an image resolved from a drawable name plus
			// text.
			if (item is ProfileNavigationItem)
			{
				var view = activity.LayoutInflater.Inflate (Resource.Layout.NavCenterProfile, null);

				var bitmapControl = view.FindViewById (Resource.Id.NavProfileBitmap) as RoundImageControl;
				if (null != bitmapControl)
				{
					bitmapControl.Uri = item.Icon;
				}

				var titleControl = view.FindViewById (Resource.Id.NavProfileTitle) as CurvedTextControl;
				if (null != titleControl)
				{
					// Shorten the name if its too long....
					var name = item.Text;
					// A name over 15 characters keeps its first 14 and gains an ellipsis, so a
					// 20-character name becomes 17 characters; a name of exactly 15 is left whole.
					if (name.Length > 15)
					{
						name = name.Remove (14);
						name += "...";
					}

					titleControl.Text = name;
				}

				var button = view.FindViewById (Resource.Id.NavProfileButton) as Button;
				if (null != button && null != item.OnSelect )
				{
					button.Click += (sender, e ) => { item.OnSelect ();	};
				}

				return view;
			}
			else
			{
				var view = activity.LayoutInflater.Inflate (Resource.Layout.NavCenterNormal, null );

				var image = view.FindViewById ( Resource.Id.NavNormalImage ) as ImageView;
				if (null != image)
				{
					if (!string.IsNullOrEmpty (item.Icon))
					{
						var resourceId = activity.Resources.GetIdentifier (item.Icon, "drawable", activity.PackageName);
						image.SetImageResource (resourceId);
					}
					else
					{
						// With no icon the image is removed from layout, so it takes no space.
						image.Visibility = ViewStates.Gone;
					}
				}

				var text = view.FindViewById ( Resource.Id.NavNormalText ) as TextView;
				if (null != text)
				{
					text.Text = item.Text;
				}
				return view;
			}
		}

		public static BarButton CreateButton( NavigationItem item, Activity activity )
		{
			var button = new BarButtonTint (activity);
			// The icon name is lowercased to look up a drawable resource by name in this package,
			// and the button is sized to the nav_button_size dimension.
			var resourceId = activity.Resources.GetIdentifier (item.Icon.ToLower(), "drawable", activity.PackageName);
			var normalSize = activity.Resources.GetDimension (Resource.Dimension.nav_button_size);
			button.SetImageResource (resourceId);
			button.SetImageSize ((int)normalSize, (int)normalSize);
			button.Click += (sender, e ) => { item.OnSelect (); }; 
			if ( null != button.Background)
			{
				// The background is made fully transparent so only the tinted image shows.
				button.Background.Alpha = 0;
			}

			return button;
		}

	}
}
