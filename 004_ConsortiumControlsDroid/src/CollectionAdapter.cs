/*
 * Adapts a list of view models to an Android list or grid, building one CollectionItemView per row
 * from a layout template id. SetItemsSource copies the caller's list into an internal list, with
 * optional search-view, header and footer entries placed around the items. When the first real
 * item is an ISection, it also builds a flattened list in which each section is followed by its
 * items, and Source switches to that list. GetItemViewType and GetView classify each position as
 * search view, header, footer, section or item, then pick the matching template and constructor.
 * GetView either creates a new cell or rebinds a recycled one. HasHeader, HasFooter and
 * HasSearchView must be set before the items are assigned, because the extra entries are inserted
 * only at that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Consortium.Client.Core.Utility;
using Consortium.Controls.Core;
using Java.Lang;
using Orientation = Android.Widget.Orientation;
using System.Windows.Input;
using Consortium.Client.Core;

namespace Consortium.Controls.Droid
{
	public class CollectionAdapter : BaseAdapter
	{
		/// <summary>
		/// View-type codes returned by GetItemViewType; they stay within 0–4 to match
		/// ViewTypeCount. The search-view code is also its position, always 0, and the header code
		/// is also its position.
		/// </summary>
		public const int SearchViewPosition = 0;
		/// <summary>
		/// The header follows the search view when both exist, so its slot moves from 0 to 1.
		/// </summary>
		public int HeaderPosition
		{
			get
			{
				return HasSearchView ? 1 : 0;
			}
		}

		private const int FooterPosition = 2;
		private const int SectionPosition = 3;
		private const int ItemPosition = 4;

		protected Context Context { get; private set; }

		/// <summary>
		/// Counts the list in use, including search-view, header and footer entries and, with
		/// sections, the section rows; it is 0 before any items are set.
		/// </summary>
		public override int Count
		{
			get
			{
                if (Source == null) return 0;
				return Source.Count;
			}
		}
		/// <summary>
		/// When true, assigning the same list again still rebuilds and refreshes instead of taking
		/// SetItemsSource's early exit.
		/// </summary>
		public bool ReloadOnAllItemsSourceSets { get; set; }

		/// <summary>
		/// Layout parameters shared by every cell; GetView writes ChildWidth and ChildHeight into
		/// this one object before applying it.
		/// </summary>
		public ViewGroup.LayoutParams ParentParameters { get; set; }
		public int? ChildWidth { get; set; }
		public int? ChildHeight { get; set; }
		public int? MinChildHeight { get; set; }
		public float LayoutWeight { get; set; }
		public Color SelectedColor { get; set; }

		public bool HasHeader { get; set; }

		public bool HasFooter { get; set; }

		public bool HasSearchView { get; set; }

		public object HeaderItem { get; set; }
		public object FooterItem { get; set; }
		public object SearchViewItem { get; set; }

		/// <summary>
		/// Highlighted position in Source coordinates; the constructor sets it to -1 for none.
		/// </summary>
		private int m_selected;
		/// <summary>
		/// The setter redraws the list so both the old and the new selected cells repaint.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return m_selected;
			}
			set
			{
				m_selected = value;
				NotifyDataSetChanged();
			}
		}

		public object ParentViewModel { get; set; }
		public IMemoryCache<Drawable> MemoryCache { get; set; }

		public ICommand CustomCommand1 { get; set; }
		public ICommand CustomCommand2 { get; set; }
		public ICommand CustomCommand3 { get; set; }
		public ICommand CustomCommand4 { get; set; }
		public ICommand CustomCommand5 { get; set; }
		public ICommand CustomCommand6 { get; set; }

		private int m_cellTemplateId;
		/// <summary>
		/// Template ids are layout resources passed to CollectionItemView.Inflate, and a change
		/// redraws only once items exist. Cells inflated with an older id fail the TemplateId match
		/// in GetView and are rebuilt.
		/// </summary>
		public virtual int ItemTemplateId
		{
			get
			{
				return m_cellTemplateId;
			}
			set
			{
				if (m_cellTemplateId == value)
					return;
				m_cellTemplateId = value;
				if (Source != null)
					NotifyDataSetChanged();
			}
		}
		private int m_sectionTemplateId;
		public virtual int SectionTemplateId
		{
			get
			{
				return m_sectionTemplateId;
			}
			set
			{
				if (m_sectionTemplateId == value)
					return;
				m_sectionTemplateId = value;
				if (Source != null)
					NotifyDataSetChanged();
			}
		}

		private int m_headerTemplateId;
		/// <summary>
		/// A nonzero id switches HasHeader on, but setting 0 leaves it as it was. The header entry
		/// itself is inserted only by the next SetItemsSource, so set this before ItemsSource.
		/// </summary>
		public virtual int HeaderTemplateId
		{
			get
			{
				return m_headerTemplateId;
			}
			set
			{
				if (m_headerTemplateId == value)
					return;
				m_headerTemplateId = value;
				if (m_headerTemplateId != 0)
				{
					HasHeader = true;
				}
				if (Source != null)
					NotifyDataSetChanged();
			}
		}

		private int m_footerTemplateId;
		public virtual int FooterTemplateId
		{
			get
			{
				return m_footerTemplateId;
			}
			set
			{
				if (m_footerTemplateId == value)
					return;
				m_footerTemplateId = value;
				if (m_footerTemplateId != 0)
				{
					HasFooter = true;
				}
				if (Source != null)
					NotifyDataSetChanged();
			}
		}

		private int m_searchViewTemplateId;
		public virtual int SearchViewTemplateId
		{
			get
			{
				return m_searchViewTemplateId;
			}
			set
			{
				if (m_searchViewTemplateId == value)
					return;
				m_searchViewTemplateId = value;
				if (m_searchViewTemplateId != 0)
				{
					HasSearchView = true;
				}
				if (Source != null)
					NotifyDataSetChanged();
			}
		}

		private IList m_source;

		/// <summary>
		/// The getter returns the internal copy, which includes the search-view, header and footer
		/// entries, not the list that was assigned.
		/// </summary>
		public virtual IList ItemsSource
		{
			get
			{
				return m_source;
			}
			set
			{
				SetItemsSource(value);
			}
		}
		/// <summary>
		/// The list that every position refers to: the flattened section list when sections were
		/// detected, otherwise the wrapped copy.
		/// </summary>
		private IList Source
		{
			get
			{
				if (m_hasSections)
				{
					return m_sectionedList;
				}
				return m_source;
			}
		}

		protected IList SourceList
		{
			get
			{
				return m_source;
			}
		}

		protected IList SectionedList
		{
			get
			{
				return m_sectionedList;
			}
		}

		private bool m_hasSections;
		private bool m_viewInitialized;

		//ItemSource including sections
		private IList m_sectionedList;

		private ConstructorInfo m_itemConstructor;
		private ConstructorInfo m_sectionConstructor;
		private ConstructorInfo m_headerConstructor;
		private ConstructorInfo m_footerConstructor;

		private ConstructorInfo m_searchViewConstructor;

		/// <summary>
		/// Every cell GetView has returned, kept so UsedCells can hand them out; being a HashSet,
		/// it adds nothing when a recycled cell is rebound.
		/// </summary>
		protected HashSet<View> m_cellDispose;

		private ILogger m_logger;
		/// <summary>
		/// Resolved from the TinyIoC container on first use and cached after that.
		/// </summary>
		protected ILogger Logger
		{
			get
			{
				if (m_logger == null)
					m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
				return m_logger;
			}
		}

		public override int ViewTypeCount
		{
			get
			{
				return 5;
			}
		}

		/// <summary>
		/// Registers CollectionItemView for every row kind, so each constructor field is set until
		/// a caller replaces one with its own Register call.
		/// </summary>
		public CollectionAdapter(Context context)
		{
            m_selected = -1;
            m_cellDispose = new HashSet<View>();
			Context = context;
			RegisterView<CollectionItemView>();
			RegisterSection<CollectionItemView>();
			RegisterSearchView<CollectionItemView>();
			RegisterHeader<CollectionItemView>();
			RegisterFooter<CollectionItemView>();
			
		}

        /// <summary>
        /// Drops references to the context, cache, commands and lists so the adapter no longer
        /// holds them; the tracked cells are forgotten, not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (m_cellDispose != null)
                {
                    m_cellDispose.Clear();
                    m_cellDispose = null;
                }
                ParentViewModel = null;
                Context = null;
                MemoryCache = null;
                CustomCommand1 = null;
                CustomCommand2 = null;
                CustomCommand3 = null;
                CustomCommand4 = null;
                CustomCommand5 = null;
                CustomCommand6 = null;
				m_source = null;
				m_sectionedList = null;
            }
        }

		/// <summary>
		/// Checks run in the order search view, header, footer, section. For example, with a search
		/// view, a header and a footer, position 0 gives 0, position 1 gives 1 and the last
		/// position gives 2; any other row gives 3 if its entry is an ISection and 4 otherwise.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (HasSearchView && position == SearchViewPosition)
				return SearchViewPosition;

			if (HasHeader && position == HeaderPosition)
				return HeaderPosition;

			if (HasFooter && position == Count - 1)
				return FooterPosition;
			if (m_hasSections)
			{
				var obj = Source[position];
				if (obj is ISection)
				{
					return SectionPosition;
				}
			}
			return ItemPosition;
		}


		/// <summary>
		/// Uses T's (Context, object) constructor, falling back to CollectionItemView's when T has
		/// none with that exact signature.
		/// </summary>
		public void RegisterView<T>() where T : CollectionItemView
		{
			m_itemConstructor = GetConstructor(typeof(T));
			if (m_itemConstructor == null)
				m_itemConstructor = GetConstructor(typeof(CollectionItemView));
		}

		public void RegisterSection<T>() where T : CollectionItemView
		{
			m_sectionConstructor = GetConstructor(typeof(T));
			if (m_sectionConstructor == null)
				m_sectionConstructor = GetConstructor(typeof(CollectionItemView));
		}

		public void RegisterSearchView<T>() where T : CollectionItemView
		{
			m_searchViewConstructor = GetConstructor(typeof(T));
			if (m_searchViewConstructor == null)
				m_searchViewConstructor = GetConstructor(typeof(CollectionItemView));
		}

		public void RegisterHeader<T>() where T : CollectionItemView
		{
			m_headerConstructor = GetConstructor(typeof(T));
			if (m_headerConstructor == null)
				m_headerConstructor = GetConstructor(typeof(CollectionItemView));
		}

		public void RegisterFooter<T>() where T : CollectionItemView
		{
			m_footerConstructor = GetConstructor(typeof(T));
			if (m_footerConstructor == null)
				m_footerConstructor = GetConstructor(typeof(CollectionItemView));
		}

		/// <summary>
		/// m_source is replaced by a fresh list on every set, so the early exit fires only when
		/// both are null or the caller passes back the list read from ItemsSource.
		/// </summary>
		protected virtual void SetItemsSource(IList value)
		{
			if ((m_source == value) && !ReloadOnAllItemsSourceSets && !HasHeader && !HasFooter)
				return;

			// The copy is laid out as [search view][header] items [footer]. A missing
			// SearchViewItem, HeaderItem or FooterItem falls back to ParentViewModel as that row's
			// bind context.
			m_source = new List<object>();
			if (HasSearchView)
			{
				m_source.Add(SearchViewItem ?? ParentViewModel);
			}
			if (HasHeader)
			{
				m_source.Add(HeaderItem ?? ParentViewModel);
			}
			if (value != null)
			{
				foreach (var item in value)
				{
					m_source.Add(item);
				}
			}
			if (HasFooter)
			{
				m_source.Add(FooterItem ?? ParentViewModel);
			}

			// Sections are detected from the first real item only. Its index is 0 with no extras,
			// 1 after a search view or a header, and 2 after both; with both present,
			// HeaderPosition is 1, so index 2 is tested.
			m_hasSections = (m_source != null && m_source.Count > 0 && m_source.Count > (HasHeader ? HeaderPosition + 1 : HeaderPosition)) && m_source[HasHeader ? HeaderPosition + 1 : HeaderPosition] is ISection;

			if (m_hasSections)
			{
				m_sectionedList = new List<object>();
				if (HasSearchView)
				{
					m_sectionedList.Add(SearchViewItem ?? ParentViewModel);
				}
				if (HasHeader)
				{
					m_sectionedList.Add(HeaderItem ?? ParentViewModel);
				}
				if (m_source != null)
				{
					int sectionsEnd = HasFooter ? m_source.Count - 1 : m_source.Count;
					// itemsBegin is the same first-item index, and every entry from there up to
					// the footer must be an ISection or the cast throws. Each section is written
					// followed by its items, so sections [A(a1, a2), B(b1)] become [A, a1, a2, B,
					// b1] between the extras.
					int itemsBegin = HasHeader ? HeaderPosition + 1 : HasSearchView ? 1 : 0;
					for (int s = itemsBegin; s < sectionsEnd; s++)
					{
						var section = (ISection)m_source[s];
						m_sectionedList.Add(section);
						foreach (var item in section.Items)
						{
							m_sectionedList.Add(item);
						}
					}
				}
                if (HasFooter)
                {
                    m_sectionedList.Add(FooterItem ?? ParentViewModel);
                }
			}

			NotifyDataSetChanged();
		}

		/// <summary>
		/// Returns an index into Source, so with sections the count includes section rows; returns
		/// -1 when the item is absent.
		/// </summary>
		public int GetPosition(object item)
		{
			return Source.IndexOf(item);
		}

		public virtual object GetRawItem(int position)
		{
			return Source[position];
		}

		protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyDataSetChanged();
		}

		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}

        public View[] UsedCells
        {
            get
            {
                return m_cellDispose.ToArray();
            }
        }

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Logs and returns null when no items have been set.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (Source == null)
			{
				Logger.Error("GetView called when ItemsSource is null");
				return null;
			}

			var item = Source[position];

			// The template follows the row's kind, and the fixed slots below override it in the
			// same order GetItemViewType uses.
			int templateId = item is ISection ? SectionTemplateId : ItemTemplateId;

			if (HasSearchView && position == SearchViewPosition)
				templateId = SearchViewTemplateId;
			if (HasHeader && position == HeaderPosition)
				templateId = HeaderTemplateId;
			if (HasFooter && position == Count - 1)
				templateId = FooterTemplateId;

			// ChildWidth and ChildHeight are written into the shared ParentParameters, so every
			// cell, new or recycled, gets the current size; CalendarGrid updates ChildHeight each
			// time it measures.
			if (ParentParameters != null)
			{
				if (ChildWidth != null || ChildHeight != null)
				{
					if (ChildWidth != null)
					{
						ParentParameters.Width = (int) ChildWidth;
					}
					if (ChildHeight != null)
					{
						ParentParameters.Height = (int) ChildHeight;
					}
				}
			}

            CollectionItemView result = convertView as CollectionItemView;

			// If we don't have a real CollectionItemView, or they don't match, create a new one with appropriate template id
			if (result == null || result.TemplateId != templateId)
			{
				// Each registered constructor matches (Context, object), so the row's entry
				// becomes the new cell's bind context.
				if (HasSearchView && position == SearchViewPosition)
				{
					result = m_searchViewConstructor.Invoke(new object[] { Context, item }) as CollectionItemView;
				}
				else if (HasHeader && position == HeaderPosition)
				{
					result = m_headerConstructor.Invoke(new object[] { Context, item }) as CollectionItemView;
				}
				else if (HasFooter && position == Count - 1)
				{
					result = m_footerConstructor.Invoke(new object[] { Context, item }) as CollectionItemView;
				}
				else if (item is ISection)
				{
					result = m_sectionConstructor.Invoke(new object[] { Context, item }) as CollectionItemView;
					result.Enabled = false;
					result.Clickable = true;
				}
				else
				{
					result =
						m_itemConstructor.Invoke(new object[]
						{
							Context,
							item
						}) as CollectionItemView;
				}
				// The cache and commands are copied once, at creation; a recycled cell keeps the
				// values it was created with.
				result.MemoryCache = MemoryCache;
				result.CustomCommand1 = CustomCommand1;
				result.CustomCommand2 = CustomCommand2;
				result.CustomCommand3 = CustomCommand3;
				result.CustomCommand4 = CustomCommand4;
				result.CustomCommand5 = CustomCommand5;
				result.CustomCommand6 = CustomCommand6;

				result.MinChildHeight = MinChildHeight;
				result.Position = position;
				if (ParentParameters != null)
					result.LayoutParameters = ParentParameters;
				result.Inflate(templateId);
			}
			else
			{ // Reuse the CollectionItemView
				// A recycled cell with the same template is only rebound: it is reset, given the
				// new position and item, then told to refresh its bindings, so the layout is not
				// inflated again.
				result.PrepareForReuse();
				result.Position = position;
				result.BindContext = item;
				result.OnBindContextChanged();
				result.UpdateBindings();
			}

			// A recycled cell may still hold parameters from before ChildWidth or ChildHeight
			// changed, so it gets the shared ones whenever the sizes differ.
			if (ParentParameters != null && result.LayoutParameters != null)
			{
				if (ParentParameters.Height != result.LayoutParameters.Height ||
				    ParentParameters.Width != result.LayoutParameters.Width)
				{
					result.LayoutParameters = ParentParameters;
				}
			}

            //keep track of views in use for recycling purposes
            if (!m_cellDispose.Contains(result))
                m_cellDispose.Add(result);

            // Selection is set on every bind, so a reused cell that was highlighted at its old
            // position is cleared.
            if (position == m_selected)
            {
                result.ItemSelected = true;
                result.SetBackgroundColor(SelectedColor);
            }
            else
            {
                result.ItemSelected = false;
                result.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

			if(MinChildHeight != null)
				result.SetMinimumHeight((int)MinChildHeight);

			result.ForceLayout();
			result.OnShow();

            // Only the first search-view bind collapses that cell's first child to zero height;
            // m_viewInitialized stops later rebinds from collapsing it again.
            if (HasSearchView && position == SearchViewPosition && !m_viewInitialized)
            {   // 0 height so we don't see it, scroll up to reveal
                ((ViewGroup)result).GetChildAt(0).LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, 0);
                m_viewInitialized = true;
            }
			return result;
		}

		/// <summary>
		/// Picks the first public constructor whose parameters are exactly (Context, object); a
		/// constructor with a narrower second type or extra parameters does not match, and null is
		/// returned when none does.
		/// </summary>
		private ConstructorInfo GetConstructor(Type t)
		{
			var constructors = t.GetConstructors();
			foreach (var c in constructors)
			{
				var parameters = c.GetParameters();
				if (!c.ContainsGenericParameters && parameters.Length == 2 && parameters[0].ParameterType == typeof(Context) && parameters[1].ParameterType == typeof(object))
				{
					return c;
				}
			}
			return null;
		}
	}
}
