/*
 * Page indicator that adds a selected view and a deselected view, one over the other, inside a
 * frame, and shows only the one that matches its selection state. Inflate must run before Selected
 * is set or OnSelected is called, because both views stay null until then.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace Consortium.Controls.Droid
{
	public class PageControlIndicator : FrameLayout
	{
		private int SelectedLayoutId
		{
			get;
			set;
		}

		private int DeselectedLayoutId
		{
			get;
			set;
		}

		private View SelectedView
		{
			get;
			set;
		}

		private View DeselectedView
		{
			get;
			set;
		}

		/// <summary>
		/// Setting Selected also updates which of the two views is visible.
		/// </summary>
		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				base.Selected = value;
				OnSelected (value);
			}
		}

		public PageControlIndicator (Context context, int selectedLayout, int deselectedLayout) : base(context)
		{
			SelectedLayoutId = selectedLayout;
			DeselectedLayoutId = deselectedLayout;
		}

		public virtual void Inflate ()
		{
			// Each layout is inflated with no parent, so the frame's default layout parameters
			// apply when it is added.
			var inflater = Context.GetSystemService ("layout_inflater") as LayoutInflater;
			
			SelectedView = inflater.Inflate (SelectedLayoutId, null);
			AddView (SelectedView);
			
			DeselectedView = inflater.Inflate (DeselectedLayoutId, null);
			AddView (DeselectedView);
			
			OnFinishInflate ();
			// Visibility is synced once to the current state, because no setter call has done it
			// yet.
			OnSelected (Selected);
		}

		public void OnSelected (bool selected)
		{
			// Invisible rather than Gone keeps both views measured, so the frame is sized to the
			// larger one in either state.
			SelectedView.Visibility = selected ? ViewStates.Visible : ViewStates.Invisible;
			DeselectedView.Visibility = selected ? ViewStates.Invisible : ViewStates.Visible;
		}
	}
}
