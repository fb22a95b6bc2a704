/*
 * Page view that PagerControlAdapter creates for one list entry, which it holds in BindContext.
 * Inflate stores the template id, inflates it through the BindInflate extension with this view as
 * the target, and registers the view as its own click listener, so any tap raises OnClicked with
 * BindContext. OnShow and OnSelected are empty hooks that the adapter calls after inflation and
 * when the page is selected. Dispose clears bindings and the context before base disposal.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Consortium.Client.Core;
using Consortium.Client.Droid.Extensions;

namespace Consortium.Controls.Droid
{
	[Register("consortium.controls.droid.controls.PagerControlItem")]
	public class PagerControlItem : Android.Widget.FrameLayout, IBindTarget, View.IOnClickListener
	{
		public int TemplateId
		{
			get;
			protected set;
		}

		public bool ItemSelected
		{
			get;
			set;
		}

		public object BindContext
		{
			get;
			set;
		}

		public event Action<object> OnClicked;

		public ICommand CustomCommand
		{
			get;
			set;
		}

		/// <summary>
		/// A type passed to RegisterView needs a public constructor with exactly this signature.
		/// </summary>
		public PagerControlItem (Context context, object bindContext) : base(context)
		{
			BindContext = bindContext;
		}

		public PagerControlItem (Context context, object bindContext, IAttributeSet attrs, int defStyle, int styleRes) : base(context, attrs, defStyle, styleRes)
		{
			BindContext = bindContext;
		}

		public virtual void Inflate (int templateId)
		{
			TemplateId = templateId;
			this.BindInflate (TemplateId, this);
			OnFinishInflate ();
			SetOnClickListener (this);
		}

		public virtual void OnShow ()
		{
		}

		public virtual void OnSelected ()
		{
		}

		public void OnClick (View v)
		{
			if (OnClicked != null)
				OnClicked (BindContext);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				this.ClearAllBindings ();
				BindContext = null;
			}
			base.Dispose (disposing);
		}
	}
}
