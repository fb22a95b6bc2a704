/*
 * Pager cell that shows a wishlist product's image. OnFinishInflate finds the web image view and
 * binds the cell's Uri to the product's Media. Each change of Media sets the image address and the
 * container background: the noimage drawable when the value is null, transparent otherwise.
 */
using System;
using Android.Content;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Android.Views;
using Android.Graphics;
using Consortium.Client.Droid.Extensions;

namespace Mirelor.KidsWishlist.Droid
{
    using G = Mirelor.KidsWishlist.Droid.Resource;

    public class BasketCell : PagerControlItem
    {
        private WebImageControl m_webImage;

        public BasketCell(Context context, object bindContext) : base(context, bindContext)
        {
        }

        /// <summary>
        /// Null when the bind context is not a WishlistProduct.
        /// </summary>
        private WishlistProduct VM { get { return (this.BindContext as WishlistProduct); } }

        public string Uri
        {
            get
            {
                return VM.Media;
            }
            set
            {
                m_webImage.Uri = value;
                // The background is changed on the image's parent container, not on the image view
                // itself.
                var parent = m_webImage.Parent as ViewGroup;
                if (value == null)
                    parent.SetBackgroundResource(Resource.Drawable.noimage);
                else
                    parent.SetBackgroundColor(Color.Transparent);
            }

        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            m_webImage = FindViewById<WebImageControl>(G.Id.WebImage);

            // m_webImage must be found before Apply, since applying the binding can run the Uri
            // setter.
            var bindings = this.CreateBindingSet<BasketCell, WishlistProduct>();
            bindings.Bind<BasketCell>(this).For(cell => cell.Uri).To(vm => vm.Media);
            bindings.Apply();
        }
    }
}
