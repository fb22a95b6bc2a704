/*
 * Collection cell for a wishlist whose delete button runs the cell's CustomCommand1 with the
 * cell's bound item. The button is found after inflation, and its click handler is added on attach
 * and removed on detach.
 */
using System;

using Android.Content;
using Android.Widget;

using Consortium.Client.Droid;
using Consortium.Controls.Droid;

using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	public class WishlistDetailsCell : CollectionItemView
	{
		private ImageButton m_delete;

		public WishlistDetailsCell(Context context, object bindContext) : base(context, bindContext)
		{
			
		}
		
		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();

			m_delete = FindViewById<ImageButton>(Resource.Id.delete);
		}

		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();

			// Paired with the removal in OnDetachedFromWindow, so a cell that is attached again
			// holds one handler.
			if(m_delete != null)
				m_delete.Click += OnDelete;
		}

		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();

			if(m_delete != null)
				m_delete.Click -= OnDelete;
		}

		private void OnDelete(object s, EventArgs e)
		{
			// Does nothing when no command is set or when the command refuses this context.
			if(CustomCommand1 != null && CustomCommand1.CanExecute(BindContext))
				CustomCommand1.Execute(BindContext);
		}
	}
}
