/*
 * Fragment that shows one product: a pager of its images plus a horizontal strip of thumbnails,
 * bound to ProductViewModel. Binding the image URLs resizes the thumbnail grid into a single row,
 * and binding SelectedIndex scrolls the pager. A grey overlay is applied at view creation
 * according to the view model's IsFull and cleared in OnStop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.PM;
using Mirelor.KidsWishlist.Core;
using Mirelor.KidsWishlist.Shared.Models;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Java.IO;
using NLog;


namespace Mirelor.KidsWishlist.Droid
{
    [Activity(Label = "$(Name}", Theme = "@style/KWLThemeNoActionBar")]
    public class ProductView : KWLFragmentBase
    {
        private CollectionControl m_thumbnailCollection;
        private HorizontalScrollView m_thumbnailScroller;
        private PagerControl m_pager;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductView() : base(Resource.Layout.ProductFragment)
        {
        }

        private Type AttachTarget
        {
            get
            {
                return typeof (ProductsView);
            }
        }

        /// <summary>
        ///     Gets the viewmodel
        /// </summary>
        private ProductViewModel VM
        {
            get { return ViewModel as ProductViewModel; }
        }
        /// <summary>
        /// Gets or sets the ThumbnailItems
        /// </summary>
        public IList ThumbnailItems
        {
            get
            {
                // Reads the image list straight from the view model's product rather than from the
                // thumbnail control.
                return VM.Product.ImageUrls;
            }
            set
            {
                // Items are assigned even when null, which clears the collection; the layout is
                // resized only for a non-null list.
                m_thumbnailCollection.Items = value;
                if (value != null)
                {
                    // One square cell per image in a single row: with a ThumbnailSize of 80 pixels
                    // and 4 images, the grid becomes 320x80 with 4 columns, so the scroller can
                    // pan a row wider than the screen.
                    LinearLayout.LayoutParams layoutParams =
                        new LinearLayout.LayoutParams((int)Resources.GetDimension(Resource.Dimension.ThumbnailSize) * (value.Count), 
                        (int)Resources.GetDimension(Resource.Dimension.ThumbnailSize));
                    m_thumbnailCollection.LayoutParameters = layoutParams;
                    m_thumbnailCollection.NumColumns = value.Count;
                    // Returns the strip to its start so that a new list does not keep the previous
                    // scroll position.
                    m_thumbnailScroller.ScrollTo(0, 0);
                }
             }
        }

        public int SelectedIndex
        {
            get { return VM.SelectedIndex; }
            // Scrolls the pager with animation; the getter reads the view model instead of the
            // pager.
            set { m_pager.ScrollToPage(value, true); }
        }

        /// <summary>
        /// Initialize the view
        /// </summary>
        /// <param name="view"></param>
        /// <param name="savedInstanceState"></param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // setup the list view
            m_thumbnailScroller = view.FindViewById<HorizontalScrollView>(Resource.Id.ScrollThumbnails);
            m_thumbnailCollection = view.FindViewById<CollectionControl>(Resource.Id.ThumbnailCollection);
            m_pager = view.FindViewById<PagerControl>(Resource.Id.Pager);
            var gray = view.FindViewById<FrameLayout>(Resource.Id.GreyContainer);
            // Reads VM.IsFull, so the view model must already be a ProductViewModel when the view
            // is created. The 120 is passed to GrayOut unchanged.
            gray.GrayOut(VM.IsFull, 120);

            // setup the databindings
            this.CreateBindingSet<ProductView, ProductViewModel>().Bind(v => v.ThumbnailItems).To(vm => vm.Product.ImageUrls)
                .Bind(v => (object) v.SelectedIndex).To(vm => vm.SelectedIndex)
                .Apply();

        }

        public override void OnStop()
        {
            base.OnStop();
            var gray = View.FindViewById<FrameLayout>(Resource.Id.GreyContainer);
            // Removes the overlay on stop; the null-conditional call skips this when the grey
            // container is not found.
            gray?.GrayOut(false, 120);
        }
    }
}
