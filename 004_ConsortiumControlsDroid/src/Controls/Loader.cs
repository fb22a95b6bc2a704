/*
 * Frame layout that inflates consortium_loader into itself and keeps the child with id text. Its
 * Text property reads and writes that view's text. Its only constructor takes an attribute set, as
 * layout inflation requires.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace Consortium.Controls.Droid.Controls
{
	[Register ("consortium.controls.droid.controls.Loader")]
	public class Loader : FrameLayout
	{
		public TextView TextView {get; set;}

		public Loader (Context context, IAttributeSet attributeSet) : base (context, attributeSet)
		{
			Inflate (Context, Resource.Layout.consortium_loader, this);
			TextView = FindViewById<TextView> (Resource.Id.text);
		}

		public string Text
		{
			get
			{
				return TextView.Text;
			}
			set
			{
				TextView.Text = value;
			}
		}
	}
}
