/*
 * Section heading cell for the timeline; it adds nothing beyond what CollectionItemView provides.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Exception = System.Exception;

namespace Consortium.Controls.Droid
{
	public class TimelineSectionCell : CollectionItemView
	{
		public TimelineSectionCell (Context context, object dataContext) : base(context, dataContext)
		{ }

		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();
		}
	}
}
