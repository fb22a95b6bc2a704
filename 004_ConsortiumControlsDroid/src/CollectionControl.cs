/*
 * A GridView that shows a list through a CollectionAdapter and passes most of its settings
 * (templates, header, footer, search view, selection color, custom commands) on to that adapter,
 * which it creates on first access. Taps and long presses go through ExecuteCommandOnItem. That
 * method filters out search view, header, footer and section rows, marks the row selected and runs
 * SelectedCommand with the raw item. Scroll events do two jobs: they fire CellEnteredScope and
 * CellExitedScope for rows entering or leaving the visible range, and they arm a flag that fires
 * PageCommand once scrolling settles at the end of the list. Setting Expanded makes the grid
 * measure to its full content height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Util;
using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Core.Utility;
using Consortium.Client.Droid;
using Consortium.Controls.Core;
using Object = Java.Lang.Object;
using Color = Android.Graphics.Color;

using Consortium.Client.Droid.Extensions;

namespace Consortium.Controls.Droid
{
	public class CollectionControl : GridView, IDisposeExSubViews
	{
		private bool m_expanded;
		/// <summary>
		/// Set by OnScroll when the last row becomes visible and cleared by OnScrollStateChanged
		/// when it fires PageCommand, so paging happens once per settle rather than on every scroll
		/// callback.
		/// </summary>
		private bool m_shouldLoadMore;
		/// <summary>
		/// First and last visible positions seen at the previous scroll callback, both inclusive
		/// and both starting at 0. OnScrollCellScopeChange compares against them and
		/// OnViewCustomFocusChange replays them.
		/// </summary>
		private int m_oldFirstItemIndexVisible;
		private int m_oldLastItemIndexVisible;
		private ILogger m_logger;

		/// <summary>
		/// Reads and writes the adapter's ItemsSource. Because ItemAdapter creates an adapter when
		/// none is set, it returns null and ignores writes only when Adapter holds something that
		/// is not a CollectionAdapter.
		/// </summary>
		public virtual IList Items
		{
			get
			{ 
				if (ItemAdapter != null)
				{
					return ItemAdapter.ItemsSource;
				}

				return null;
			}
			set
			{
				if (ItemAdapter != null)
				{
					ItemAdapter.ItemsSource = value;
				}
			}
		}
		public ICommand SelectedCommand { get; set; }
		public ICommand PageCommand { get; set; }
		/// <summary>
		/// Forwarded to the adapter; ExecuteCommandOnItem also writes it for each tap it accepts.
		/// </summary>
		public int SelectedIndex
		{
			get { return ItemAdapter.SelectedIndex; }
			set { ItemAdapter.SelectedIndex = value; }
		}
		public Color SelectedColor
		{
			get { return ItemAdapter.SelectedColor; }
			set { ItemAdapter.SelectedColor = value; }
		}
		public bool AllowsSelection { get; set; }
		/// <summary>
		/// Creates a CollectionAdapter on first read, so the forwarding properties below work
		/// before any adapter is assigned. A subclass can override it to supply a different
		/// adapter.
		/// </summary>
		protected virtual CollectionAdapter ItemAdapter
		{
			get
			{
				if (this.Adapter == null)
				{
					Adapter = new CollectionAdapter (Context);
				}

				return Adapter as CollectionAdapter;
			}
			set { Adapter = value; }
		}

		public IMemoryCache<Drawable> MemoryCache { 
			get { return ItemAdapter.MemoryCache; }
			set { ItemAdapter.MemoryCache = value; }
		}

		public ICommand CustomCommand1 {
			get { return ItemAdapter.CustomCommand1; }
			set { ItemAdapter.CustomCommand1 = value; }
		}

		public ICommand CustomCommand2 {
			get { return ItemAdapter.CustomCommand2; }
			set { ItemAdapter.CustomCommand2 = value; }
		}

		public ICommand CustomCommand3 {
			get { return ItemAdapter.CustomCommand3; }
			set { ItemAdapter.CustomCommand3 = value; }
		}

		public ICommand CustomCommand4 {
			get { return ItemAdapter.CustomCommand4; }
			set { ItemAdapter.CustomCommand4 = value; }
		}

		public ICommand CustomCommand5 {
			get { return ItemAdapter.CustomCommand5; }
			set { ItemAdapter.CustomCommand5 = value; }
		}

		public ICommand CustomCommand6 {
			get { return ItemAdapter.CustomCommand6; }
			set { ItemAdapter.CustomCommand6 = value; }
		}

		/// <summary>
		/// Run with the raw item when a row enters or leaves the visible range while scrolling, and
		/// for the whole last known visible range on OnViewWillAppear and OnViewWillDisappear.
		/// </summary>
		public ICommand CellEnteredScope { get; set; }

		public ICommand CellExitedScope { get; set; }

		public object SearchViewItem
		{
			get { return ItemAdapter.SearchViewItem; }
			set { ItemAdapter.SearchViewItem = value; }
		}

		public object HeaderItem
		{
			get { return ItemAdapter.HeaderItem; }
			set { ItemAdapter.HeaderItem = value; }
		}

		public object FooterItem
		{
			get { return ItemAdapter.FooterItem; }
			set { ItemAdapter.FooterItem = value; }
		}
		public object ParentViewModel
		{
			get { return ItemAdapter.ParentViewModel; }
			set { ItemAdapter.ParentViewModel = value; }
		}
		public bool HasHeader
		{
			get { return ItemAdapter.HasHeader; }
			set { ItemAdapter.HasHeader = value; }
		}
		public bool HasSearchView
		{
			get { return ItemAdapter.HasSearchView; }
			set { ItemAdapter.HasSearchView = value; }
		}

		/// <summary>
		/// Upper bound, in pixels, for the search view height grown by SetupSearchView.
		/// </summary>
		public int SearchViewHeight { get; set; }

		/// <summary>
		/// With a search view enabled, a zero or negative deltaY (pulling past the top) first grows
		/// the search view and then runs the normal overscroll handling; positive deltas go
		/// straight to the base.
		/// </summary>
		protected override bool OverScrollBy(int deltaX, int deltaY, int scrollX, int scrollY, int scrollRangeX, int scrollRangeY, int maxOverScrollX, int maxOverScrollY, bool isTouchEvent)
		{
			if (!HasSearchView || deltaY > 0)
			{
				return base.OverScrollBy (deltaX, deltaY, scrollX, scrollY, scrollRangeX, scrollRangeY, maxOverScrollX, maxOverScrollY, isTouchEvent);
			}

			SetupSearchView (deltaY);
			return base.OverScrollBy(deltaX, deltaY, scrollX, scrollY, scrollRangeX, scrollRangeY, maxOverScrollX, maxOverScrollY, isTouchEvent);
		}

		/// <summary>
		/// Expects the first child to be the CollectionItemView that wraps the search view. It
		/// grows that view by |deltaY|, capped at SearchViewHeight: at height 40 with a limit of
		/// 100, deltaY -30 gives 70 and deltaY -80 gives 120, clamped to 100. Once the view reaches
		/// the limit, nothing changes.
		/// </summary>
		protected void SetupSearchView(int deltaY)
		{
			var searchViewContainer = this.GetChildAt(0) as CollectionItemView;
			var searchView = searchViewContainer?.GetChildAt(0);
			if (searchView != null)
			{
				if (searchView.Height < SearchViewHeight)
				{
					var newPixelHeight = searchView.Height + Math.Abs (deltaY);
					// FrameLayout params are used because the search view's parent is a
					// CollectionItemView, which is a FrameLayout.
					searchView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
						newPixelHeight > SearchViewHeight ? SearchViewHeight : newPixelHeight);
				}
			}
		}

		public bool HasFooter
		{
			get { return ItemAdapter.HasFooter; }
			set { ItemAdapter.HasFooter = value; }
		}


		/// <summary>
		/// A change forces a new layout pass so OnMeasure picks the expanded or the normal height
		/// spec; assigning the current value does nothing.
		/// </summary>
		public bool Expanded { get
			{ return m_expanded; }
			set { 
				if (m_expanded == value)
					return;

				m_expanded = value;
				RequestLayout ();
			}
		}

		/// <summary>
		/// Cells the adapter has created, exposed through IDisposeExSubViews.
		/// </summary>
		public View[] DisposeExSubviews { get { return ItemAdapter.UsedCells; } }
		/// <summary>
		/// Resolved from the TinyIoC container on first use and cached in m_logger.
		/// </summary>
		protected ILogger Logger
		{
			get
			{
				if (m_logger == null)
				{
					m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
				}

				return m_logger;
			}
		}

    public CollectionControl(Context context) : base(context)
    {
      Initialize(null, 0);
    }

    public CollectionControl(Context context, IAttributeSet attrs) : base(context, attrs)
    {
      Initialize(attrs, 0);
    }

    public CollectionControl(Context context, IAttributeSet attrs, int defStyle)
      : base(context, attrs, defStyle)
    {
      Initialize(attrs, defStyle);
    }

    /// <summary>
    /// Called from every constructor. It reads the CollectionControl styleable attributes with
    /// these defaults: template resource ids 0, selected color LightSkyBlue, header, footer and
    /// search view flags false, and AllowsSelection true. It then hooks the scroll, click and drag
    /// events.
    /// </summary>
    public virtual void Initialize(IAttributeSet attrs, int defStyle)
		{
			// A transparent selector removes the GridView's default press highlight.
			this.SetSelector (Android.Resource.Color.Transparent);

			var styleableAttrs = Context.Theme.ObtainStyledAttributes(
				attrs, Resource.Styleable.CollectionControl, defStyle, 0);
			ItemAdapter.ItemTemplateId = styleableAttrs.GetResourceId(
				Resource.Styleable.CollectionControl_itemLayout, 0);
			ItemAdapter.SectionTemplateId = styleableAttrs.GetResourceId(
				Resource.Styleable.CollectionControl_sectionLayout, 0);
			ItemAdapter.HeaderTemplateId = styleableAttrs.GetResourceId(
				Resource.Styleable.CollectionControl_headerLayout, 0);
			ItemAdapter.SearchViewTemplateId = styleableAttrs.GetResourceId(
				Resource.Styleable.CollectionControl_searchViewLayout, 0);
			ItemAdapter.FooterTemplateId = styleableAttrs.GetResourceId(
				Resource.Styleable.CollectionControl_footerLayout, 0);
			ItemAdapter.SelectedColor = styleableAttrs.GetColor(
				Resource.Styleable.CollectionControl_selectedColor, (int)Color.LightSkyBlue);
			ItemAdapter.HasHeader = styleableAttrs.GetBoolean(
				Resource.Styleable.CollectionControl_hasHeader, false);
			ItemAdapter.HasFooter = styleableAttrs.GetBoolean(
				Resource.Styleable.CollectionControl_hasFooter, false);
			ItemAdapter.HasSearchView = styleableAttrs.GetBoolean(
				Resource.Styleable.CollectionControl_hasSearchView, false);
			AllowsSelection = styleableAttrs.GetBoolean(
				Resource.Styleable.CollectionControl_allowsSelection, true);
			// The TypedArray must be recycled after reading so the platform can reuse it.
			styleableAttrs.Recycle();

			ScrollStateChanged += new EventHandler<ScrollStateChangedEventArgs> (this.OnScrollStateChanged);
			Scroll += new EventHandler<ScrollEventArgs> (this.OnScroll);
			ItemClick += new EventHandler<ItemClickEventArgs> (OnItemClick);
			ItemLongClick += new EventHandler<ItemLongClickEventArgs> (OnItemLongClick);
			Drag += new EventHandler<DragEventArgs>(OnDrag);
		}

		/// <summary>
		/// Removes the handlers added in Initialize (a new delegate for the same method and target
		/// compares equal, so removal matches), disposes the adapter and drops the command
		/// references.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ScrollStateChanged -= new EventHandler<ScrollStateChangedEventArgs>(this.OnScrollStateChanged);
				Scroll -= new EventHandler<ScrollEventArgs>(this.OnScroll);
				ItemClick -= new EventHandler<ItemClickEventArgs>(OnItemClick);
				ItemLongClick -= new EventHandler<ItemLongClickEventArgs>(OnItemLongClick);
				Drag -= new EventHandler<DragEventArgs>(OnDrag);

				if (ItemAdapter != null)
				{
					ItemAdapter.Dispose ();
					ItemAdapter = null;
				}

				SelectedCommand = null;
				PageCommand = null;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Taps and long presses both run SelectedCommand for the row at the given adapter
		/// position.
		/// </summary>
		public virtual void OnItemClick(object sender, ItemClickEventArgs args)
		{
			ExecuteCommandOnItem (SelectedCommand, args.Position);
		}

		public virtual void OnItemLongClick(object sender, ItemLongClickEventArgs args)
		{
			ExecuteCommandOnItem (SelectedCommand, args.Position);
		}

		/// <summary>
		/// Drag events are ignored unless a subclass overrides this, as DraggableCollectionControl
		/// does.
		/// </summary>
		public virtual void OnDrag(object sender, DragEventArgs args)
		{

		}

		public void RegisterView<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterView<T>();
			}
		}

		/// <summary>
		/// Registers the cell type and then sets the template id used to inflate it; the header,
		/// section and search view variants below follow the same order.
		/// </summary>
		public void RegisterViewWithResourceID<T>(int id) where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterView<T>();
			}
			ItemAdapter.ItemTemplateId = id;
		}

		public void RegisterHeaderWithResourceID<T>(int id) where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterHeader<T>();
			}
			ItemAdapter.HeaderTemplateId = id;
		}

		public void RegisterSectionWithResourceID<T>(int id) where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterSection<T>();
			}
			ItemAdapter.SectionTemplateId = id;
		}

		public void RegisterSearchViewWithResourceID<T>(int id) where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterSearchView<T>();
			}
			ItemAdapter.SearchViewTemplateId = id;
		}


		public void RegisterHeader<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterHeader<T>();
			}
		}

		public void RegisterSearchView<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterSearchView<T>();
			}
		}

		public void RegisterFooter<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterFooter<T>();
			}
		}

		public void RegisterSection<T>() where T : CollectionItemView
		{
			var adapter = ItemAdapter;
			if (adapter != null)
			{
				adapter.RegisterSection<T>();
			}
		}

		#region Item Click

		/// <summary>
		/// The checks run in order, and each one can end the call: no command or selection
		/// disabled, the search view row, the header row, the footer row, a null item, and a
		/// section item. The row is marked selected before CanExecute is asked, so a command that
		/// refuses still leaves SelectedIndex changed.
		/// </summary>
		protected virtual void ExecuteCommandOnItem(ICommand command, int position)
		{
			if (command == null || AllowsSelection == false)
				return;

			if (HasSearchView && position == CollectionAdapter.SearchViewPosition)
				return;

			if (HasHeader && position == ItemAdapter.HeaderPosition)
				return;

			// The footer is taken to be the last position; with 10 rows and a footer, position 9
			// is ignored.
			if (HasFooter && position == Count - 1)
				return;

			var item = ItemAdapter.GetRawItem (position);

			if (item == null)
				return;

			if (item is ISection)
			{
				Logger.Warn ("Can't select Headers in Collection Control yet");
				return;
			}
			ItemAdapter.SelectedIndex = position;

			if (command.CanExecute (item) == false)
				return;

			command.ExecuteWithRethrow(item);
		}
		#endregion

		#region Expanded Width
		/// <summary>
		/// When Expanded, the height spec becomes AT_MOST with a very large size, so the GridView
		/// measures all its rows and takes their full height instead of scrolling. The width spec
		/// is kept as given.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			if (Expanded == true)
			{
				// MeasureSpec stores its mode in the top two bits, so the size is shifted right by
				// 2 to fit in the remaining 30.
				var expandSpec = MeasureSpec.MakeMeasureSpec(Int32.MaxValue >> 2, MeasureSpecMode.AtMost);
				base.OnMeasure(widthMeasureSpec, expandSpec);
			}
			else
			{
				base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			}
		}
		#endregion Expanded Width


		private void SetGridViewHeightBasedOnChildren()
		{
			if (ItemAdapter == null)
				return;

			int totalHeight = 0;
			int dataCenter = ItemAdapter.Count;
			View lastDummyview = null;
			for (var i = 0; i < dataCenter; i++)
			{
				lastDummyview = ItemAdapter.GetView(i, null, this);
				lastDummyview.Measure(0, ViewGroup.LayoutParams.WrapContent);
				totalHeight += lastDummyview.MeasuredHeight;
			}
			if (lastDummyview != null)
				lastDummyview.Dispose();

			this.LayoutParameters.Height = totalHeight;
		}

		#region ICollectionSupported

		/// <summary>
		/// Paging is armed once the last visible position reaches the item total (first 20 plus 5
		/// visible equals 25 of 25). The command itself waits for OnScrollStateChanged, so it runs
		/// only after the scroll stops.
		/// </summary>
		private void OnScroll(object sender, ScrollEventArgs args)
		{
			var lastVisible = args.FirstVisibleItem + args.VisibleItemCount;
			if (lastVisible == args.TotalItemCount && m_shouldLoadMore == false)
			{
				m_shouldLoadMore = true;
			}

			OnScrollCellScopeChange(args.FirstVisibleItem, args.VisibleItemCount);
		}

    /// <summary>
    /// Compares the new inclusive visible range with the previous one. Example: old range 3..8,
    /// then first 5 with 6 visible gives 5..10, so rows 3 and 4 get CellExitedScope and rows 9 and
    /// 10 get CellEnteredScope. Scrolling the other way fires the mirror cases. The new range is
    /// stored only after all commands run.
    /// </summary>
    private void OnScrollCellScopeChange (int firstVisibleItemIndex, int visibleItemCount)
    {
      if (firstVisibleItemIndex > m_oldFirstItemIndexVisible)
      {
        for (int i = m_oldFirstItemIndexVisible; i < firstVisibleItemIndex; i++)
        {
          OnCellScopeChanged(i, CellExitedScope);
        }
      }
      if (firstVisibleItemIndex < m_oldFirstItemIndexVisible)
      {
        for (int i = firstVisibleItemIndex; i < m_oldFirstItemIndexVisible; i++)
        {
          OnCellScopeChanged(i, CellEnteredScope);
        }
      }
      int lastItemIndexVisible = firstVisibleItemIndex + visibleItemCount - 1;
      if (lastItemIndexVisible < m_oldLastItemIndexVisible)
      {
        for (int i = m_oldLastItemIndexVisible; i > lastItemIndexVisible; i--)
        {
          OnCellScopeChanged(i, CellExitedScope);
        }
      }
      if (lastItemIndexVisible > m_oldLastItemIndexVisible)
      {
        for (int i = m_oldLastItemIndexVisible + 1; i <= lastItemIndexVisible; i++)
        {
          OnCellScopeChanged(i, CellEnteredScope);
        }
      }
      m_oldFirstItemIndexVisible = firstVisibleItemIndex;
      m_oldLastItemIndexVisible = lastItemIndexVisible;
    }

    public void OnViewWillAppear()
    {
      OnViewCustomFocusChange (true);
    }

    public void OnViewWillDisappear()
    {
      OnViewCustomFocusChange(false);
    }

    /// <summary>
    /// Uses the range stored at the last scroll callback, so it covers whichever rows were visible
    /// then.
    /// </summary>
    private void OnViewCustomFocusChange(bool gainFocus)
    {
      for (int i = m_oldFirstItemIndexVisible; i <= m_oldLastItemIndexVisible; i++)
      {
        OnCellScopeChanged(i, gainFocus ? CellEnteredScope : CellExitedScope);
      }
    }

    /// <summary>
    /// Skips indices past the end of Items, a null command, and a command whose CanExecute rejects
    /// the item.
    /// </summary>
    private void OnCellScopeChanged(int i, ICommand action)
    {
      if (Items != null && Items.Count > i && action != null && action.CanExecute(Items[i]))
      {
        action.Execute(Items[i]);
      }
    }

		/// <summary>
		/// Acts only when scrolling becomes idle and the event comes from a CollectionControl. If
		/// paging is armed, the flag is cleared before PageCommand is tried with a null parameter,
		/// so a refused command does not stay pending for the next settle.
		/// </summary>
		public void OnScrollStateChanged(object sender, ScrollStateChangedEventArgs args)
		{
			if (args.ScrollState != ScrollState.Idle)
				return;

			var collectionControl = args.View as CollectionControl;
			if (collectionControl == null)
				return;

			if (m_shouldLoadMore)
			{
				m_shouldLoadMore = false;
				if (PageCommand != null && PageCommand.CanExecute (null))
				{
					PageCommand.ExecuteWithRethrow (null);
				}
			}
		}
		#endregion
	}
}
