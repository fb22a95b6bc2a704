/*
 * Vertical layout holding a CustomViewPager and an optional row of PageControlIndicator dots below
 * it. Initialize reads the page layout, the two indicator layouts, the page margin and the
 * offscreen page limit from attributes, and builds a PagerControlAdapter for the pages. Assigning
 * Items clears the adapter, rebuilds the indicators and scrolls back to Position. The pager's
 * page-change callbacks update Position and the indicators and run SelectedCommand and
 * StoppedCommand. Page clicks travel from the adapter to ClickedCommand.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Droid.Extensions;

namespace Consortium.Controls.Droid
{
	[Register ("consortium.controls.droid.controls.PagerControl")]
	public class PagerControl : LinearLayout, ViewPager.IOnPageChangeListener
	{
		private LinearLayout m_indicatorsParent;
		private int m_selectedIndicatorLayout;
		private int m_deselectedIndicatorLayout;
		private PageControlIndicator[] m_indicators;
		private PagerControlAdapter m_adapter;
		private CustomViewPager m_pager;
		/// <summary>
		/// Last state from OnPageScrollStateChanged. Zero is the pager's idle state.
		/// </summary>
		private int m_scrollState;

		/// <summary>
		/// Fraction of the way toward the next page, taken from the most recent OnPageScrolled
		/// call.
		/// </summary>
		public float PositionOffset
		{
			get;
			private set;
		}

		public int Position
		{
			get;
			private set;
		}

		public ICommand ClickedCommand
		{
			get;
			set;
		}

		public ICommand SelectedCommand
		{
			get;
			set;
		}

		public ICommand StoppedCommand
		{
			get;
			set;
		}

		/// <summary>
		/// The adapter copies this command into each page when the page is created, so a change
		/// reaches only pages created afterwards.
		/// </summary>
		public ICommand CustomCommand
		{
			get
			{
				return ItemAdapter.CustomCommand;
			}
			set
			{
				ItemAdapter.CustomCommand = value;
			}
		}

		protected PagerControlAdapter ItemAdapter
		{
			get {
				return m_adapter;
			}
		}

		/// <summary>
		/// This is a delegate property rather than an event, so assigning it replaces any earlier
		/// handler.
		/// </summary>
		public EventHandler OnScroll
		{
			get;
			set;
		}

		public IList Items
		{
			get
			{
				return m_adapter.ItemsSource;
			}
			set
			{
				// The adapter is detached, its old page views are removed and disposed, and then
				// it is attached again with the new list.
				m_pager.Adapter = null;
				m_adapter.RemoveAllItems ();
				m_adapter.ItemsSource = value;
				m_pager.Adapter = m_adapter;
				CreateIndicators ();

				if (m_adapter != null && m_adapter.ItemsSource != null) {
					// A position beyond the new list falls back to the first page. For example,
					// Position 5 with a three-item list becomes 0, and the pager jumps there
					// without animation.
					if (Position >= m_adapter.ItemsSource.Count)
						Position = 0;
					ScrollToPage (Position, false);
				}
			}
		}

		protected CustomViewPager Pager
		{
			get
			{
				return m_pager;
			}
		}

		public bool ScrollEnabled
		{
			get
			{
				return Pager.ScrollEnabled;
			}
			set
			{
				Pager.ScrollEnabled = value;
			}
		}

		public PagerControl (Context context) : base(context)
		{
			Initialize (context, null);
		}

		public PagerControl (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize (context, attrs);
		}

		private void Initialize (Context context, IAttributeSet attrs)
		{
			Orientation = Orientation.Vertical;
			this.SetClipChildren (false);
			this.SetClipToPadding (false);

			m_pager = new CustomViewPager (context);
			m_pager.SetOnPageChangeListener (this);
			m_pager.SetClipChildren (false);
			
			// Height 0 with weight 1 lets the pager fill whatever space the indicator row leaves.
			AddView (m_pager, new LayoutParams (LayoutParams.MatchParent, 0, 1.0f));
			
			var a = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.PagerControl, 0, 0);
			int pageLayout = a.GetResourceId (Resource.Styleable.PagerControl_pageLayout, 0);
			m_selectedIndicatorLayout = a.GetResourceId (Resource.Styleable.PagerControl_selectedIndicatorLayout, 0);
			m_deselectedIndicatorLayout = a.GetResourceId (Resource.Styleable.PagerControl_deselectedIndicatorLayout, 0);
			// The defaults are a margin of 0 and an offscreen limit of 2 pages.
			m_pager.PageMargin = (int)a.GetDimension (Resource.Styleable.PagerControl_pageMargin, 0);
			m_pager.OffscreenPageLimit = a.GetInt (Resource.Styleable.PagerControl_offscreenPageLimit, 2);
			a.Recycle ();
			
			m_adapter = new PagerControlAdapter (pageLayout);
			m_adapter.OnClicked = OnItemClicked;
		}

		public void RegisterView<T> () where T : PagerControlItem
		{
			if (m_adapter != null) {
				m_adapter.RegisterView<T> ();
			}
		}

		private void OnItemClicked (object item)
		{
			ExecuteCommandOnItem (ClickedCommand, item);
		}

		/// <summary>
		/// A null command or a null item runs nothing. Otherwise the command runs only when
		/// CanExecute allows it.
		/// </summary>
		protected virtual void ExecuteCommandOnItem (ICommand command, object item)
		{
			if (command == null)
				return;
			if (item == null)
				return;
			if (command.CanExecute (item)) {
				command.ExecuteWithRethrow (item);
			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);

			// After disposal the adapter is null, so Items, CustomCommand and the page callbacks
			// must not be used again.
			if (disposing) {
				m_adapter.OnClicked -= OnItemClicked;
				m_adapter.Dispose ();
				m_adapter = null;
			}
		}

		public void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels)
		{
			PositionOffset = positionOffset;
			
			if (OnScroll != null)
				OnScroll (this, EventArgs.Empty);

			// While the pager is idle, scroll callbacks also run StoppedCommand for the current
			// page when that page exists in the list. A settle can therefore trigger it from both
			// callbacks.
			if (m_scrollState == 0 && m_adapter.ItemsSource.Count > m_pager.CurrentItem)
				ExecuteCommandOnItem (StoppedCommand, m_adapter.ItemsSource [m_pager.CurrentItem]);
		}

		public void OnPageScrollStateChanged (int state)
		{
			m_scrollState = state;
			if (state == 0)
				ExecuteCommandOnItem (StoppedCommand, m_adapter.ItemsSource [m_pager.CurrentItem]);
		}

		public void OnPageSelected (int position)
		{
			// Position and the dots are updated first. Then the command runs, and then the adapter
			// calls the page's OnSelected.
			Position = position;
			SetIndicatorIndex (position);
			ExecuteCommandOnItem (SelectedCommand, m_adapter.ItemsSource [position]);
			m_adapter.ItemSelected (position);
		}

		private void CreateIndicators ()
		{
			if (m_indicatorsParent != null) {
				RemoveView (m_indicatorsParent);
				m_indicators = null;
			}
			
			// No indicator row is built when there are no items or when either indicator layout
			// attribute is missing. In every case the old row has already been removed, so rows do
			// not stack up.
			if (Items == null || Items.Count <= 0 || m_selectedIndicatorLayout == 0 || m_deselectedIndicatorLayout == 0)
				return;
			
			m_indicatorsParent = new LinearLayout (Context);
			m_indicatorsParent.Orientation = Orientation.Horizontal;
			m_indicatorsParent.SetGravity (GravityFlags.Center);

			m_indicators = new PageControlIndicator[Items.Count];
			for (int index = 0; index < Items.Count; index++) {
				m_indicators [index] = new PageControlIndicator (Context, m_selectedIndicatorLayout, m_deselectedIndicatorLayout);
				m_indicators [index].Inflate ();
				m_indicatorsParent.AddView (m_indicators [index], new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent));
			}

			// The row is added after the pager, so it sits below it.
			AddView (m_indicatorsParent, new LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent));
			SetIndicatorIndex (Position);
		}

		private void SetIndicatorIndex (int index)
		{
			if (m_indicators != null) {
				for (int i = 0; i < m_indicators.Length; i++) {
					// Exactly one dot is selected. An index outside the range selects none.
					m_indicators [i].OnSelected (index == i);
				}
			}
		}

		public void ScrollToPage (int index, bool animate)
		{
			// Position is not set here. It follows from OnPageSelected when the pager reports the
			// change.
			m_pager.SetCurrentItem (index, animate);
		}

		public void ResetPosition ()
		{
			// Only the stored value changes. The pager and the dots move on the next Items
			// assignment.
			Position = 0;
		}
	}
}
