/*
 * A FrameLayout cell that inflates a layout template into itself with bindings against
 * BindContext, and that holds the image cache and custom commands handed down from its collection.
 * Inflate records the template id, binds and inflates it, optionally applies MinChildHeight to
 * every nested ViewGroup and then calls OnFinishInflate. The empty virtual hooks are left for
 * subclasses to fill.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Droid.Extensions;
using System.Windows.Input;

namespace Consortium.Controls.Droid
{
	public class CollectionItemView : FrameLayout, IBindTarget
	{
		public IMemoryCache<Drawable> MemoryCache { get; set; }

		public ICommand CustomCommand1 { get; set; }

		public ICommand CustomCommand2 { get; set; }

		public ICommand CustomCommand3 { get; set; }

		public ICommand CustomCommand4 { get; set; }

		public ICommand CustomCommand5 { get; set; }

		public ICommand CustomCommand6 { get; set; }

		public int TemplateId { get; protected set; }
		public object BindContext { get; set; }
		public virtual bool ItemSelected { get; set; }

	    public int? MinChildHeight { get; set; }

	    public int Position { get; set; }

        public CollectionItemView(Context context, object bindContext) : base(context)
		{
			BindContext = bindContext;
		}

		public CollectionItemView(Context context, object bindContext, IAttributeSet attrs, int defStyle, int styleRes) : base(context, attrs, defStyle, styleRes)
		{
			BindContext = bindContext;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ClearAllBindings();
				BindContext = null;

				MemoryCache = null;
				CustomCommand1 = null;
				CustomCommand2 = null;
				CustomCommand3 = null;
				CustomCommand4 = null;
				CustomCommand5 = null;
				CustomCommand6 = null;
			}

			base.Dispose(disposing);
		}

		public virtual void Inflate(int templateId)
		{
			TemplateId = templateId;

			this.BindInflate(TemplateId, this);

            // Applied after inflation, so the template's children already exist.
            if(MinChildHeight.HasValue)
                SetMinChildHeight(this);

            OnFinishInflate();
		}

        /// <summary>
        /// Walks the tree depth-first and sets the minimum height on every descendant ViewGroup.
        /// Leaf views such as text or images are left untouched.
        /// </summary>
        private void SetMinChildHeight(ViewGroup layout)
        {
            for (int i = 0; i < layout.ChildCount; i++)
            {
                var child = layout.GetChildAt(i);
                if (child is ViewGroup)
                {
                    child.SetMinimumHeight(MinChildHeight.Value);
                    SetMinChildHeight(child as ViewGroup);
                }
            }
        }

		public virtual void OnShow()
		{
		}

		public virtual void PrepareForReuse()
		{
		}

		public virtual void OnBindContextChanged()
		{
		}
	}
}
