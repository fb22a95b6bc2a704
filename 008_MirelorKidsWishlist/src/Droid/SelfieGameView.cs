/*
 * An Activity for a sticker game in which stickers from a pager are dragged onto a canvas. The
 * drag control hands each drop point and sticker to VM.AddDraggedSticker, and bindings keep the
 * canvas items, pager contents, scroll page and reset trigger in step with SelfieGameViewModel. As
 * an ICapturableView, it clears canvas selection before a screenshot and returns the full_canvas
 * view to capture.
 */
using System.Collections;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content.PM;
using Consortium.Client.Core;

using Android.Graphics;
using Android.Views;
using Android.Widget;
using Consortium.Controls.Droid;

using Consortium.Client.Droid;
using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
    [Activity(Label = "$(Name}")]
    public class SelfieGameView : KWLViewBase, ICapturableView
    {
        new public SelfieGameViewModel VM { get { return (SelfieGameViewModel)ViewModel; } }


        public SelfieGameView() : base(Resource.Layout.view_selfie_game)
	    { }


        /// <summary>
        /// The getter reads the view model, while the setter pushes the bound list into the pager.
        /// </summary>
        public IList StickerItems 
        { 
            get
            {
                return VM.Stickers;
            }
            set
            {
                m_stickerControl.Items = value;
            }
        }

        private DragSourcePagerControl m_stickerControl;
        private DragToFromControl m_dragControl;

        public int ScrollIndex
        {
            get
            {
                return VM.StickerScrollIndex;
            }
            set 
            {
                // Scrolling is skipped until the pager exists and holds items.
                if (m_stickerControl != null && m_stickerControl.Items != null && m_stickerControl.Items.Count > 0)
                    m_stickerControl.ScrollToPage(value, true);
            }
        }

        /// <summary>
        /// A write-only trigger whose getter always returns false. When the view model sets true, a
        /// reset runs, and ResetStickerPagerControl sets the view model flag back to false so that
        /// the next true is seen as a change.
        /// </summary>
        public bool ResetStickerPager
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                    ResetStickerPagerControl();
            }
        }


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must be set before SetVisibleChldren, which reads it: 4 stickers per page on phones,
            // 5 otherwise.
            VM.VisibleStickerCount = IsPhone ? 4 : 5;

            var canvasControl = FindViewById<TransformCollectionControl>(Resource.Id.canvas);
            canvasControl.RegisterCell<MoodboardCell>();

            m_stickerControl = FindViewById<DragSourcePagerControl>(Resource.Id.stickers);
            m_stickerControl.SetVisibleChldren(VM.VisibleStickerCount);

            m_dragControl = FindViewById<DragToFromControl>(Resource.Id.drag);
            m_dragControl.DragEnabled = true;
            // Users can't swipe the pager, so pages change only through ScrollIndex.
            m_stickerControl.ScrollEnabled = false;
 
            m_dragControl.Source = m_stickerControl;

            // The drop point is passed as X and Y, and the dragged object is cast to TabCellItem.
            m_dragControl.OnItemAdded = (System.Drawing.PointF p, object s) => VM.AddDraggedSticker((TabCellItem)s, p.X, p.Y);

            var bindingSet = this.CreateBindingSet<SelfieGameView, SelfieGameViewModel>();
            bindingSet.Bind(this).For(v => v.NavItems).To(vm => vm.NavigationItems);
            bindingSet.Bind(canvasControl).For(b => b.CustomAction1).To("OnDeleteObject");
            bindingSet.Bind(canvasControl).For(b => b.Items).To(vm => vm.ActiveStickers);
            bindingSet.Bind(this).For(b => b.StickerItems).To(vm => vm.Stickers);
            bindingSet.Bind(this).For(v => v.ScrollIndex).To(vm => vm.StickerScrollIndex);
            bindingSet.Bind(this).For(v => v.ResetStickerPager).To(vm => vm.ResetStickerPager);
            bindingSet.Apply();
        }

        public void PrepareForScreenshot()
        {
            var canvasControl = FindViewById<TransformCollectionControl>(Resource.Id.canvas);
            // Clears the selection on the canvas control before capture. The view returned for
            // capture is full_canvas, not canvas.
            canvasControl.DeselectAll();

        }

        public View GetScreenshotView()
        {
            return this.FindViewById(Resource.Id.full_canvas);
        }

        public void ResetStickerPagerControl()
        {
            DragSourcePagerControl pager = FindViewById<DragSourcePagerControl>(Resource.Id.stickers);
			// Returns if the pager or view model isn't available yet.
			if (pager == null || VM == null)
				return;
			
           	pager.ResetPosition();
            VM.ResetStickerPager = false;

        }
    }
}
