using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Consortium.Client.Core;
using Consortium.Controls.Droid;

namespace Mirelor.KidsWishlist.Droid
{
	public class ImageTintControl : ImageControl
	{
		private Android.Graphics.Color _CurrentTintColor;

		#region Constructors
		public ImageTintControl (Context context)
			: base (context)
		{
		}

		public ImageTintControl (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
		}

		public ImageTintControl (Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
		}
		#endregion

		/// <summary>
		/// Sets the color of the tint.
		/// </summary>
		/// <value>The color of the tint.</value>
		public Android.Graphics.Color CurrentTintColor
		{
			get { return _CurrentTintColor; }
			set
			{
				_CurrentTintColor = value;
				SetSelectedTint (value);
			}
		}

		/// <summary>
		/// Sets the selected tint.
		/// </summary>
		/// <param name="newColor">New color.</param>
		private void SetSelectedTint(Android.Graphics.Color newColor)
		{
			this.SetColorFilter(newColor);
		}
	}
}
