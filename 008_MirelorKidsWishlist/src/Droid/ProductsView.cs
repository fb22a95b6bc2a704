/*
 * Runs the product browsing screen: a browse collection of products above a basket pager linked to
 * a conveyor belt, with a helper character and star particles. Picking a browse product or a
 * basket item flies a copy of its image from its cell to a square frame near the top. Only then
 * does the view model act, and the detail fragment it presents arrives through Attach into the
 * Overlay. Detach pops that fragment and either flies the copy back, sends it to the screen
 * centre, or, for a newly added product, leaves it for the BasketItems setter, which flies it into
 * the basket's front cell. The selection fields carry state across these steps, and
 * m_blockViewInteractions swallows touches while any flight runs.
 */
namespace Mirelor.KidsWishlist.Droid
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;

  using Android.Animation;
  using Android.App;
  using Android.OS;
  using Android.Support.V4.App;
  using Android.Views;
  using Android.Views.Animations;
  using Android.Widget;

  using Mirelor.KidsWishlist.Core;

  using Consortium.Client.Core;
  using Consortium.Client.Droid;
  using Consortium.Controls.Droid;

  using TinyIoC;

  using View = Android.Views.View;

  [Activity(Label = "$(Name}", Theme = "@style/KWLThemeNoActionBar")]
  public class ProductsView : KWLViewBase, IConsortiumViewTarget
  {
    private ImageControl m_animationImage;

    private ViewGroup m_parent;
    private bool m_blockViewInteractions;

    private bool m_alreadyInWishlist;

    private object m_selectedItem;
    private RectangleF m_startFrame;

    private WishlistProduct m_frontBasketItem;
    private string m_frontBasketItemUrl;

    private PLPCollectionControl m_browseCollection;
    private PLPPagerControl m_basketCollection;

    /// <summary>
    /// Initializes a new instance of the ProductsView class.
    /// </summary>
    public ProductsView()
      : base(Resource.Layout.ProductsView)
    { }

    /// <summary>
    /// Hard cast, so any view model other than ProductsViewModel throws InvalidCastException.
    /// </summary>
    private ProductsViewModel VM
    {
      get { return (ProductsViewModel)this.ViewModel; }
    }

    public int BasketItemsCount
    {
      get { return this.m_basketItemsCount; }
      set
      {
        this.m_basketItemsCount = value;
      }
    }

    private int m_basketItemsCount = -1;
    public WishlistProduct[] BasketItems
    {
      // Reads come from the view model; writes go to the basket pager.
      get { return this.VM.BasketItems; }
      set
      {
        // Takes the add-to-basket path only while a browse product is selected that was not
        // already in the wishlist when it was opened, and only when the new list is non-empty.
        if ((this.m_selectedItem is ProductItem) && !this.m_alreadyInWishlist && (value != null) && (value.Length > 0))
        {
          // block interactions
          this.m_blockViewInteractions = true;

          // The front item's Media is held aside and cleared until the fly-in ends; OnItemAdded's
          // end action restores it and refreshes the basket.
          this.m_frontBasketItem = value[0];
          this.m_frontBasketItemUrl = this.m_frontBasketItem.Media;
          this.m_frontBasketItem.Media = null;

          // Jumps to page 0 without animation so that the front cell is on screen when OnItemAdded
          // measures it.
          if (this.m_basketCollection.Position != 0)
          {
            m_basketCollection.ScrollToPage(0, false);
          }
          this.m_basketCollection.Items = value;

          // The 100 ms delay lets the pager take the new items before their cell positions are
          // read.
          ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(100), () =>
          {
            this.OnItemAdded();
          });
        }
        else
        {
          this.m_basketCollection.Items = value;
        }
      }
    }

    public bool BoredHelper
    {
      get { return false; }
      set
      {
        if (value)
        {
          // Queued through TriggerHelperState, so the helper's current animation is cut short.
          this.TriggerHelperState(HelperStates.State.BoredBeneathBasket);
        }
      }
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      var helper = this.FindViewById<HelperControl>(Resource.Id.HelperImage);

      helper.SetOffset("Gil", 0, 20);

      if (this.IsPhone)
      {
        helper.SetOffset("Squidge", 0, -20);
      }
      else
      {
        helper.SetOffset("Squidge", 0, 20);
        helper.SetOffset("Mo", 0, 10);
        helper.SetOffset("Fly", 0, 10);
      }

      this.m_parent = helper.Parent as ViewGroup;

      var conveyorbelt = this.FindViewById<ConveyorControl>(Resource.Id.Conveyor);

      this.m_basketCollection = this.FindViewById<PLPPagerControl>(Resource.Id.ShoppingBasket);
      this.m_basketCollection.OnScroll += (sender, e) =>
      {
        // The conveyor belt follows the pager's scroll offset.
        conveyorbelt.Position = this.m_basketCollection.PositionOffset;
      };

      this.m_basketCollection.RegisterView<BasketCell>();
      this.m_basketCollection.ClickedCommand = new ConsortiumCommand<WishlistProduct>(this.OnSelectedBasket);

      var profile = (this.ViewModel as ProductsViewModel).Profile;

      var photo = this.FindViewById(Resource.Id.NavPhoto) as RoundImageControl;
      if (photo != null)
      {
        photo.Uri = profile.PhotoUri;
      }

      var name = this.FindViewById(Resource.Id.NavName) as CurvedTextControl;
      if (name != null)
      {
        var nameText = profile.Name;
        // Long names are cut to 14 characters plus "...": a 20-character name becomes 17
        // characters.
        if (nameText.Length > 15)
        {
          nameText = nameText.Remove(14);
          nameText += "...";
        }
        name.Text = nameText;
      }

      // create the animation control
      this.m_animationImage = new ImageControl(this);
      // Hidden 50x50 placeholder; OnItemSelected resizes it to the tapped cell each time.
      this.m_animationImage.Visibility = ViewStates.Gone;
      this.m_animationImage.SetScaleType(ImageView.ScaleType.FitCenter);
      this.m_animationImage.LayoutParameters = new ViewGroup.LayoutParams(50, 50);
      // It is added to the helper's parent, so every frame below is measured relative to m_parent.
      this.m_parent.AddView(m_animationImage);

      // find the browse collection first
      this.m_browseCollection = this.FindViewById<PLPCollectionControl>(Resource.Id.BrowsePagerView);
      m_browseCollection.SelectedCommand = new ConsortiumCommand<ProductItem>(this.OnSelectedBrowse);

      // setup bindings
      var bindings = this.CreateBindingSet<ProductsView, ProductsViewModel>();
      bindings.Bind(this).For(v => v.NavItems).To(vm => vm.NavigationItems);
      bindings.Bind(this.m_browseCollection).For(v => v.Items).To(vm => vm.Products);
      bindings.Bind(this).For(v => v.BasketItems).To(vm => vm.BasketItems);
      bindings.Bind(this).For(v => v.BasketItemsCount).To(vm => vm.BasketItemsCount);
      bindings.Bind(this).For(v => v.BoredHelper).To(vm => vm.BoredHelper);
      bindings.Apply();
    }

    private void TriggerHelperState(HelperStates.State state)
    {
      var helper = this.FindViewById<HelperControl>(Resource.Id.HelperImage);
      helper.State.QueueState(state, helper.Helper);
      helper.ExitCurrentAnimation();
    }

    private void TriggerStarParticles()
    {
      var particleFrame = this.FindViewById<ParticleControl>(Resource.Id.ParticleFrame);
      var content = this.FindViewById(Resource.Id.Overlay);

      // Centre of the overlay in root coordinates: an overlay at (100, 200) that is 400x600 gives
      // (300, 500).
      var location = new PointF(ViewUtility.GetRelativeLeft(content, content.RootView), ViewUtility.GetRelativeTop(content, content.RootView));
      location.X += content.Width * 0.5f;
      location.Y += content.Height * 0.5f;

      particleFrame.TriggerStarEffect(location, (this.ViewModel as ProductsViewModel).StarEffectSettings);
    }

    /// <summary>
    /// Attaches the specified source.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public bool Attach(IConsortiumViewSource source, ConsortiumViewRequest request)
    {
      // Trans in the info
      var transaction = this.SupportFragmentManager.BeginTransaction();
      // Adding to the back stack lets Detach remove the fragment with PopBackStack.
      transaction.AddToBackStack(null);
      transaction.SetCustomAnimations(Resource.Animation.SlideInUp, Resource.Animation.SlideOutDown);
      transaction.Add(Resource.Id.Overlay, source as Android.Support.V4.App.Fragment);
      transaction.Commit();
      return true;
    }

    /// <summary>
    /// Detaches the specified source.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public bool Detach(IConsortiumViewSource source)
    {
      // A negative index means the source is not among the current fragments, and the method
      // returns false.
      var fragmentIndex = this.GetFragmentIndex(source as ConsortiumFragment);

      if (fragmentIndex >= 0)
      {
        // Walks down from the top fragment, but returns after popping the first live one, so at
        // most one entry is popped.
        for (var i = this.SupportFragmentManager.Fragments.Count - 1; i >= fragmentIndex; --i)
        {
          // filter any destroyed fragments
          var check = this.SupportFragmentManager.Fragments[i] as ConsortiumFragment;
          if ((check != null) && (check.ViewState != ConsortiumViewState.Destroyed))
          {
            this.SupportFragmentManager.PopBackStack();

            if (this.m_selectedItem != null)
            {
              // Basket entries are looked up by ProductId, browse products by Id.
              var isBasketItem = m_selectedItem is WishlistProduct;
              var wishlistService = TinyIoCContainer.Current.Resolve<WishlistService>();
              // This is whether the product is in the wishlist now, as the fragment closes.
              var wasAlreadyInWishlist = wishlistService.HasProduct(isBasketItem ? ((WishlistProduct)this.m_selectedItem).ProductId : ((ProductItem)this.m_selectedItem).Id);

              // A basket item still in the wishlist flies back to its cell; a removed one goes to
              // the centre. A browse product not added in this visit flies back, and a newly added
              // one is left for the BasketItems setter and OnItemAdded.
              var stayOpen = isBasketItem ? wasAlreadyInWishlist : (!wasAlreadyInWishlist || this.m_alreadyInWishlist);
              var wasAdded = isBasketItem == false
              && wasAlreadyInWishlist
              && this.m_alreadyInWishlist == false;
              if (wasAdded == false)
              {
                this.OnItemDeselected(!stayOpen);
              }
            }
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Blocks the view interactions.
    /// </summary>
    public override bool DispatchTouchEvent(MotionEvent ev)
    {
      // Returning true consumes the event, so no child view sees touches during a flight.
      if (this.m_blockViewInteractions)
      {
        return true;
      }

      return base.DispatchTouchEvent(ev);
    }

    private void OnSelectedBrowse(ProductItem item)
    {
      // Remembers whether the product was in the wishlist before opening, for Detach and the
      // BasketItems setter to compare.
      this.m_alreadyInWishlist = item.IsAdded;
      this.OnItemSelected(item, this.m_browseCollection, () =>
      {
        VM.OnSelectedBrowse(item);

      });
    }

    private void OnSelectedBasket(WishlistProduct item)
    {
      this.OnItemSelected(item, this.m_basketCollection, () =>
      {
        VM.OnSelectedBasket(item);

      });
    }

    private void OnItemSelected(object item, IPLPAnimationSource collection, Action action)
    {
      this.m_selectedItem = item;

      float offset;
      var image = collection.GetCellImageControl(item, out offset);

      // define the until centered frame for a browse exit
      this.m_startFrame = new RectangleF(ViewUtility.GetRelativeLeft(image, this.m_parent) + offset, ViewUtility.GetRelativeTop(image, this.m_parent), image.MeasuredWidth, image.MeasuredHeight);

      // With the pivot at the top-left corner, scaling grows right and down, so the translation
      // targets set later are the frame's top-left.
      this.m_animationImage.SetX(this.m_startFrame.X);
      this.m_animationImage.SetY(this.m_startFrame.Y);
      this.m_animationImage.ScaleX = 1;
      this.m_animationImage.ScaleY = 1;
      this.m_animationImage.PivotX = 0;
      this.m_animationImage.PivotY = 0;

      // The copy takes the cell's measured size, and later scales are computed against this
      // height.
      var layoutParams = this.m_animationImage.LayoutParameters;
      layoutParams.Width = (int)this.m_startFrame.Width;
      layoutParams.Height = (int)this.m_startFrame.Height;
      this.m_animationImage.LayoutParameters = layoutParams;

      this.m_animationImage.SetImageBitmap(image.Image);
      this.m_animationImage.Visibility = ViewStates.Visible;

      // calc target
      this.m_blockViewInteractions = true;

      // calc start
      var display = WindowManager.DefaultDisplay;
      var size = new Android.Graphics.Point();
      display.GetSize(size);

      var navigationHeight = Resources.GetDimension(Resource.Dimension.nav_main_height) + Resources.GetDimension(Resource.Dimension.nav_posNav_height);
      // 38dp of padding off the top of the panel

      var minTop = Resources.GetDimension(Resource.Dimension.nav_Offset)
                 + Resources.GetDimension(Resource.Dimension.ProductsView_BasketTopBarHeight)
                 + navigationHeight
                 + UIUtility.ConvertDpToPixels(Resources, 38);

      // Used as both height and width, so the end frame is square.
      var bottomPadding = Resources.GetDimension(Resource.Dimension.ProductsView_BasketHeight)
                        - (Resources.GetDimension(Resource.Dimension.ProductsView_BasketTopBarHeight) // top bar of basket
                        + Resources.GetDimension(Resource.Dimension.ProductsView_BasketBottomBarHeight) // bottom bar of basket
                        + Resources.GetDimension(Resource.Dimension.nav_Height)
                        + Resources.GetDimension(Resource.Dimension.ProductsView_ConveyorHeight)
                        + navigationHeight
                        + UIUtility.ConvertDpToPixels(Resources, 100));

      var height = bottomPadding;
      var width = height;

      // Centred horizontally: on a screen 1080 wide with a 600 frame, X = 240.
      var endFrame = new RectangleF((size.X - width) / 2, minTop, width, height);
      // Scale from the cell's height: a 200 px cell growing to 600 gives 3.
      var scale = endFrame.Height / layoutParams.Height;

      this.m_animationImage.Animate()
                           .SetInterpolator(new AccelerateDecelerateInterpolator())
                           .SetDuration(300)
                           .ScaleX(scale)
                           .ScaleY(scale)
                           .TranslationX(endFrame.X)
                           .TranslationY(endFrame.Y)
                           .WithEndAction(new Java.Lang.Runnable(() =>
                           {
                             // The view model's selection runs only once the copy has arrived, and
                             // touches are unblocked after it.
                             action();
                             this.m_blockViewInteractions = false;

                             // ensure the shade is drawn above the basket!
                             ScheduledTimer.CreateOneShot(TimeSpan.FromSeconds(0.3), () =>
                             {
                               var contentView = FindViewById(Resource.Id.Overlay);
                               contentView.Parent.BringChildToFront(contentView);
                             });

                           }));
    }

    private void OnItemDeselected(bool toCenter)
    {
      // Selection state is cleared before the flight back, so a late BasketItems update no longer
      // takes the add path.
      this.m_selectedItem = null;
      this.m_alreadyInWishlist = false;
      this.m_blockViewInteractions = true;

      var endFrame = this.m_startFrame;

      if (toCenter)
      {
        var display = WindowManager.DefaultDisplay;
        var size = new Android.Graphics.Point();
        display.GetSize(size);
        // Zero-size frame at the screen centre; only its X and Y are used, and the scale returns
        // to 1.
        endFrame = new RectangleF(size.X / 2f, size.Y / 2f, 0, 0);

      }

      this.m_animationImage.Animate()
                       .SetInterpolator(new AccelerateDecelerateInterpolator())
                       .SetDuration(300)
                       .ScaleX(1)
                       .ScaleY(1)
                       .TranslationX(endFrame.X)
                       .TranslationY(endFrame.Y)
                       .WithEndAction(new Java.Lang.Runnable(() =>
                       {
                         this.m_blockViewInteractions = false;
                         // Once the flight ends, the copy is hidden and its image cleared, ready
                         // for the next selection.
                         this.m_startFrame = RectangleF.Empty;
                         this.m_animationImage.Parent.BringChildToFront(this.m_animationImage);
                         this.m_animationImage.Uri = null;
                         this.m_animationImage.Visibility = ViewStates.Gone;
                       }));
    }

    private void OnItemAdded()
    {
      this.TriggerHelperState(HelperStates.State.HappyBeneathBasket);

      // calc target
      this.m_blockViewInteractions = true;

      float offset;
      // The target is the front basket cell, which shows the new item after the scroll to page 0.
      var image = this.m_basketCollection.GetCellImageControl(this.m_frontBasketItem, out offset);

      RectangleF endFrame;
      endFrame = new RectangleF(ViewUtility.GetRelativeLeft(image, this.m_parent) + offset, ViewUtility.GetRelativeTop(image, this.m_parent), image.MeasuredWidth, image.MeasuredHeight);

      // MeasuredHeight ignores the current scale, so this is relative to the cell size chosen at
      // selection: 200 to 100 gives 0.5.
      var scale = endFrame.Height / this.m_animationImage.MeasuredHeight;

      // Stars burst 0.2 s into the 0.3 s flight.
      ScheduledTimer.CreateOneShot(TimeSpan.FromSeconds(0.2), () =>
      {
        this.TriggerStarParticles();
      });

      this.m_animationImage.Animate()
                       .SetInterpolator(new AccelerateDecelerateInterpolator())
                       .SetDuration(300)
                       .ScaleX(scale)
                       .ScaleY(scale)
                       .TranslationX(endFrame.X)
                       .TranslationY(endFrame.Y)
                       .WithEndAction(new Java.Lang.Runnable(() =>
                       {
                         this.m_blockViewInteractions = false;
                         this.m_selectedItem = null;
                         this.m_startFrame = RectangleF.Empty;
                         this.m_animationImage.Parent.BringChildToFront(this.m_animationImage);
                         this.m_animationImage.Uri = null;
                         this.m_animationImage.Visibility = ViewStates.Gone;
                         // Restoring Media and reassigning the same items makes the basket redraw
                         // the front cell with its image.
                         this.m_frontBasketItem.Media = this.m_frontBasketItemUrl;

                         // force the basket to refresh
                         this.m_basketCollection.Items = this.m_basketCollection.Items;

                         m_frontBasketItemUrl = null;
                         m_frontBasketItem = null;
                       }));
    }
  }
}
