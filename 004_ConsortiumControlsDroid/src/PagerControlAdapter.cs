/*
 * PagerAdapter that creates one PagerControlItem view for each entry of ItemsSource. It builds the
 * registered item type through its (Context, object) constructor and inflates the cell layout into
 * it. Live views are kept in a list and by position, so the adapter can tell a page it was
 * selected and tear down all pages when the source is swapped. Page clicks are forwarded to
 * OnClicked.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Support.V4.View;
using Android.Content;
using Consortium.Client.Droid.Extensions;
using Java.Lang;
using Consortium.Client.Core;
using System.Windows.Input;

namespace Consortium.Controls.Droid
{
	public class PagerControlAdapter : PagerAdapter
	{
		private int m_cellLayoutId;
		/// <summary>
		/// Set by RegisterView. The constructor call registers the base PagerControlItem type
		/// first.
		/// </summary>
		private ConstructorInfo m_itemConstructor;
		private IList m_source;
		private List<PagerControlItem> m_views = new List<PagerControlItem> ();
		/// <summary>
		/// Latest view for each position, used by ItemSelected to find the page to notify.
		/// </summary>
		private Dictionary<int, PagerControlItem> m_positions = new Dictionary<int, PagerControlItem> ();

		public Action<object> OnClicked
		{
			get;
			set;
		}

		public ICommand CustomCommand
		{
			get;
			set;
		}

		public virtual IList ItemsSource
		{
			get {
				return m_source;
			}
			set {
				SetItemsSource (value);
			}
		}

		public override int Count
		{
			get
			{
				if (m_source == null)
					return 0;
				return m_source.Count;
			}
		}

		public PagerControlAdapter (int cellLayoutId)
		{
			m_cellLayoutId = cellLayoutId;
			RegisterView<PagerControlItem> ();
		}

		public void RegisterView<T> () where T : PagerControlItem
		{
			// A type without a public (Context, object) constructor falls back to the base item
			// type.
			m_itemConstructor = GetConstructor (typeof(T));

			if (m_itemConstructor == null) {
				m_itemConstructor = GetConstructor (typeof(PagerControlItem));
			}
		}

		/// <summary>
		/// The list is only stored here. PagerControl makes the pager reload by detaching the
		/// adapter and assigning it again.
		/// </summary>
		protected virtual void SetItemsSource (IList value)
		{
			m_source = value;
		}

		public override bool IsViewFromObject (View view, Java.Lang.Object @object)
		{
			// The object returned by InstantiateItem is the page view itself.
			return view == (View)@object;
		}

		public override Java.Lang.Object InstantiateItem (View container, int position)
		{
			if (ItemsSource == null || position >= ItemsSource.Count)
				return null;

			var item = InflateItem (container.Context, ItemsSource [position]);
			item.OnClicked += OnItemClicked;
			
			var pager = container as ViewPager;
			// The container must be a ViewPager. Pages to the left of the current one are inserted
			// first among the children.
			if (position < pager.CurrentItem)
				pager.AddView (item, 0);
			else
				pager.AddView (item);
			
			m_views.Add (item);
			m_positions [position] = item;
			return item;
		}

		public PagerControlItem InflateItem (Context context, object bindContext)
		{
			// The list entry becomes the page's bind context. CustomCommand is copied into the
			// page at this moment.
			var item = m_itemConstructor.Invoke (new [] { context, bindContext }) as PagerControlItem;
			item.Inflate (m_cellLayoutId);
			item.CustomCommand = CustomCommand;
			item.OnShow ();
			return item;
		}

		private void OnItemClicked (object obj)
		{
			if (OnClicked != null)
				OnClicked (obj);
		}

		public void ItemSelected (int index)
		{
			PagerControlItem selected;
			if (m_positions.TryGetValue (index, out selected)) {
				selected.OnSelected ();
			}
		}

		public void RemoveAllItems ()
		{
			if (m_views != null && m_views.Count > 0) {
				// Each view is detached and disposed, and then both tracking collections are
				// emptied.
				for (int i = 0; i < m_views.Count; i++)
					RemoveItem (m_views [i]);
				m_views.Clear ();
				m_positions.Clear ();
			}
		}

		public override void DestroyItem (View container, int position, Java.Lang.Object @object)
		{
			var item = @object as PagerControlItem;
			m_views.Remove (item);
			PagerControlItem current;
			// The position entry is dropped only if it still points to this view, so a newer page
			// at the same position stays tracked.
			if (m_positions.TryGetValue (position, out current) && current == item)
				m_positions.Remove (position);
			RemoveItem (item);
		}

		private void RemoveItem (PagerControlItem item)
		{
			item.OnClicked -= OnItemClicked;
			if (item.Parent != null)
				(item.Parent as ViewGroup).RemoveView (item);
			item.Dispose ();
		}

		private ConstructorInfo GetConstructor (Type t)
		{
			var ctors = t.GetConstructors ();
			foreach (var ctor in ctors) {
				var parameters = ctor.GetParameters ();
				// The parameter types must match exactly. For example, a (Context, string)
				// constructor is not chosen.
				if (!ctor.ContainsGenericParameters && parameters.Length == 2
				    && parameters [0].ParameterType == typeof(Context)
				    && parameters [1].ParameterType == typeof(object))
					return ctor;
			}
			return null;
		}
	}
}
