/*
 * Shows one moodboard item whose bound object sets the image source: a product loads its media
 * through the web image control, while a profile photo or a sticker goes to the local image
 * control. The favourite and delete buttons run the cell's custom commands on the bound object,
 * and appear only while the cell is selected and the item allows it.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Consortium.Controls.Droid;
using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// A moodboard item (a product, the profile photo or a sticker) that can be moved, favourited and deleted
	/// </summary>
	public class MoodboardCell : TransformCell
	{
		private View m_favourite;
		private View m_delete;

		public MoodboardCell (Context context, object bindContext) : base (context, bindContext)
		{
		}

		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();

			var image = FindViewById<ImageControl> (Resource.Id.Image);
			var webImage = FindViewById<WebImageControl> (Resource.Id.WebImage);
			m_favourite = FindViewById (Resource.Id.favourite);
			m_delete = FindViewById (Resource.Id.delete);

			var product = BindContext as WishlistProduct;
			var profile = BindContext as WishlistProfile;
			var sticker = BindContext as WishlistSticker;

			if (product != null)
				webImage.Uri = product.Media;
			else if (profile != null)
				image.Uri = profile.PhotoUri;
			else if (sticker != null)
				image.ResourceName = sticker.StickerId;

			m_favourite.Click += (sender, e) => Execute (CustomCommand2);
			m_delete.Click += (sender, e) => Execute (CustomCommand1);

			// Sets the buttons' first visibility and favourite state now that the views have been
			// found.
			OnSelectionToggled ();
		}

		protected override void OnSelectionToggled ()
		{
			// Returns until OnFinishInflate has looked up the buttons.
			if (m_delete == null)
				return;

			var product = BindContext as WishlistProduct;
			m_delete.Visibility = ItemSelected && TransformItem.CanDelete ? ViewStates.Visible : ViewStates.Gone;
			m_favourite.Visibility = ItemSelected && product != null && product.CanFavourite ? ViewStates.Visible : ViewStates.Gone;
			m_favourite.Selected = product != null && product.IsFavourited;
		}

		private void Execute (ICommand command)
		{
			// A command that is unset or refuses this item leaves the click with no effect.
			if (command != null && command.CanExecute (BindContext))
				command.Execute (BindContext);
		}
	}
}
