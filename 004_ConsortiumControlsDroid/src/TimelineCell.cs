/*
 * Shows one timeline event in a collection list. Once the layout has been inflated, a binding
 * keeps the like label in step with the event's LikeCount.
 */
using System;
using Android.Content;
using Android.App;
using Android.Util;
using Android.Widget;
using Consortium.Client.Core;
using Exception = System.Exception;

namespace Consortium.Controls.Droid
{
    public class TimelineCell : CollectionItemView
	{
		private TextView m_likeLabel;

		public string LikeText
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Values that arrive before the label is found are dropped, and a null count is
				// shown as "0".
				if (m_likeLabel != null)
				{
					m_likeLabel.Text = string.Format ("Likes: {0}", value ?? "0");
				}
			}
		}



		public TimelineCell (Context context, object dataContext) : base (context, dataContext)
		{}

		protected override void OnFinishInflate ()
		{
			base.OnFinishInflate ();
			m_likeLabel = FindViewById (Resource.Id.likesLabel) as TextView;

            var bindings = this.CreateBindingSet<TimelineCell, Consortium.Controls.Core.TimelineEvent>();

            bindings.Bind(this).For(b => b.LikeText).To(m => m.LikeCount);
            
			bindings.Apply (); 
		}
	}
}
