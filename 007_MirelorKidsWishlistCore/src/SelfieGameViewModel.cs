/*
 * Drives a selfie sticker screen. The user picks a category tab, pages through that category's
 * stickers, and places them on the photo either by tapping or by dragging to a position. Placed
 * stickers live in WishlistService: each add or remove writes there first, and RefreshObjects then
 * rebuilds ActiveStickers from the service's list. A tile's Selected flag means the sticker can
 * still be placed; it is cleared when the sticker is placed and restored when it is deleted, and
 * BindingManager is asked to refresh that tile each time. Init must run before use, and OnDone
 * saves the stickers, captures the screen as the new profile photo and closes.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Mirelor.KidsWishlist.Api;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core
{
    public class SelfieGameViewModel : KidsAppViewModel
    {
		private readonly WishlistService    m_wishService;
		private readonly IScreenshotService m_screenshotService;
		private NavigationItem[] m_navigationItems;
		private Wishlist m_info;
		/// <summary>
		/// Index of the first sticker visible in the horizontal pager; the scroll methods keep it
		/// between 0 and the CanScrollRight limit.
		/// </summary>
		private int m_stickerScrollIndex;
		private bool _ResetStickerPager;


		public SelfieGameViewModel (WishlistService wishService, IScreenshotService screenshotService)
	    {
			m_wishService = wishService;
		    m_screenshotService = screenshotService;
	    }
        
		public NavigationItem[]  NavigationItems
		{
			set
			{
				m_navigationItems = value;
				RaisePropertyChanged(() => NavigationItems);
			}
			get { return m_navigationItems; }
		}

		public Wishlist Info
		{
			set
			{
				m_info = value;
				RaisePropertyChanged(() => Info);
			}
			get { return m_info; }
		}

		/// <summary>
		/// Reads through to the active wishlist's profile, so Info must be set first; the setter
		/// ignores its value.
		/// </summary>
		public WishlistProfile  Profile
		{
			set {}
			get { return m_info.Profile; }
		}

		public  int  StickerScrollIndex
		{
			set
			{
				m_stickerScrollIndex = value;
				RaisePropertyChanged(() => StickerScrollIndex );
			}
			get { return m_stickerScrollIndex; }
		}

	    public bool ResetStickerPager
	    {
            set
		    {
			    // Set to true each time the category changes, so the view can return its pager to
			    // the start.
			    _ResetStickerPager = value;
				RaisePropertyChanged(() => ResetStickerPager);
			}

		    get { return _ResetStickerPager; }
	    }

	    /// <summary>
	    /// Holds the three category tabs as TabCellItems; items are cast back to TabCellItem where
	    /// used.
	    /// </summary>
	    public IList  Categories { set; get; }

	    public TabCellItem SelectedItem { set; get; }

	    /// <summary>
	    /// Refers to whichever of the three sticker lists below belongs to the current category;
	    /// the list is swapped, not copied.
	    /// </summary>
	    public IList  Stickers { set; get; }

	    /// <summary>
	    /// Per-category sticker tiles built by CreateCategories; their Selected flags persist while
	    /// the user switches tabs.
	    /// </summary>
	    IList  HeadwearStickers;
	    IList  FacewearStickers;
	    IList  DecorationStickers;

		/// <summary>
		/// Stickers currently on the photo, rebuilt from the service after every change.
		/// </summary>
		List<ITransformItem>  m_activeStickers;

		public List<ITransformItem> ActiveStickers
		{
			set
			{
				m_activeStickers = value;
				RaisePropertyChanged(() => ActiveStickers);
			}
			get { return m_activeStickers; }
		}

		public bool CanScrollLeft
		{
			set {}
			get { return Stickers != null && StickerScrollIndex > 0; }
		}

		/// <summary>
		/// The largest valid index is Count minus VisibleStickerCount, floored at 0. With 14
		/// facewear stickers and 4 visible, right scrolling stops at index 10; with 3 stickers and
		/// 4 visible the limit is 0, so the pager cannot scroll.
		/// </summary>
		public bool CanScrollRight
		{
			set {}
			get { return Stickers != null && StickerScrollIndex < Math.Max(Stickers.Count - VisibleStickerCount, 0); }
		}
		
		/// <summary>
		/// Set by the view to the number of tiles it shows at once. Until it is set it is 0, and
		/// the right-scroll limit then equals the sticker count.
		/// </summary>
		public int  VisibleStickerCount { set; get; }

		/// <summary>
		/// Order matters here. Info must exist before Profile is read for the centre entry. The
		/// sticker lists must be built and ActiveStickers loaded before RefreshAvailableItems
		/// compares them. Facewear is shown first to match the tab that is built as selected.
		/// </summary>
		public void Init()
		{
			Info = m_wishService.Active;
			// Done sits on the right and back on the left, with the profile's name and photo in
			// the centre and no action.
			NavigationItems = new NavigationItem[]
			{
				new NavigationItem(null,     "btn_done", OnDone, NavigationAlignment.Right),
				new NavigationItem(null,     "btn_back",            OnClose, NavigationAlignment.Left),
				new ProfileNavigationItem(Profile.Name, Profile.PhotoUri, null)
			};

			CreateCategories();
			RefreshObjects();
			RefreshAvailableItems();
			OnFacewearSelected();
		}

		/// <summary>
		/// Builds the tabs and the sticker tiles. For each tile, the second image is shown while
		/// the sticker is unavailable and the third while it is available. Every tile starts
		/// available (Selected = true) until RefreshAvailableItems checks the saved stickers.
		/// </summary>
		void  CreateCategories()
		{
			Categories = new List<TabCellItem>
			{
				new TabCellItem("headwear", "toolbar1_headwear_inactive", "toolbar1_headwear_active",     OnHeadwearSelected, false),
				new TabCellItem("facewear",   "toolbar2_facewear_inactive",   "toolbar2_facewear_active",       OnFacewearSelected, true),
				new TabCellItem("decoration",  "toolbar3_decoration_inactive",  "toolbar3_decoration_active",    OnDecorationSelected, false),
			};

			// Facewear, at index 1, starts as the selected tab, matching the true flag given to it
			// above.
			SelectedItem = Categories[1] as TabCellItem;

			HeadwearStickers = new List<TabCellItem>
			{
				new TabCellItem("sticker_large_crown",        "sticker_crown_disabled",         "sticker_crown",         OnStickerSelected, false) { Selected = true},
				new TabCellItem("sticker_large_halo",         "sticker_halo_disabled",          "sticker_halo",          OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_mo_earmuffs",  "sticker_mo_earmuffs_disabled",   "sticker_mo_earmuffs",   OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_santa_hat",    "sticker_santa_hat_disabled",     "sticker_santa_hat",     OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_squidge_antlers", "sticker_squidge_antlers_disabled","sticker_squidge_antlers", OnStickerSelected, false) { Selected = true },
			};

			FacewearStickers = new List<TabCellItem>
			{
				new TabCellItem("sticker_large_carrot_nose",	"sticker_carrot_nose_disabled",	"sticker_carrot_nose",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_eyes_stik",		"sticker_eyes_stik_disabled",	"sticker_eyes_stik",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_eyes_fly",		"sticker_eyes_fly_disabled",	"sticker_eyes_fly",		OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_eyes_gill",		"sticker_eyes_gill_disabled",	"sticker_eyes_gill",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_eyes_mo",		"sticker_eyes_mo_disabled",		"sticker_eyes_mo",		OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_eyes_squidge",	"sticker_eyes_squidge_disabled","sticker_eyes_squidge",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_moustache_dark",	"sticker_moustache_dark_disabled","sticker_moustache_dark",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_moustache_white","sticker_moustache_white_disabled","sticker_moustache_white",OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_necklace",		"sticker_necklace_disabled",	"sticker_necklace",	    OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_red_nose",		"sticker_red_nose_disabled",	"sticker_red_nose",		OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_santa_beard",	"sticker_santa_beard_disabled",	"sticker_santa_beard",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_star_sunglasses","sticker_star_sunglasses_disabled","sticker_star_sunglasses",OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_stik_scarf",		"sticker_stik_scarf_disabled",	"sticker_stik_scarf",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_tongue",			"sticker_tongue_disabled",		"sticker_tongue",		OnStickerSelected, false) { Selected = true },
			};

			DecorationStickers = new List<TabCellItem>
			{
				new TabCellItem("sticker_large_baubale",			"sticker_baubale_disabled",			"sticker_baubale",			OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_baubale2",			"sticker_baubale2_disabled",		"sticker_baubale2",			OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_glitter_snowflake",	"sticker_glitter_snowflake_disabled","sticker_glitter_snowflake",OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_glitter_star",		"sticker_glitter_star_disabled",	"sticker_glitter_star",		OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_ribbon_bow",			"sticker_ribbon_bow_disabled",		"sticker_ribbon_bow",		OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_snowball_splat",		"sticker_snowball_splat_disabled",	"sticker_snowball_splat",	OnStickerSelected, false) { Selected = true },
				new TabCellItem("sticker_large_star",				"sticker_star_disabled",			"sticker_star",				OnStickerSelected, false) { Selected = true },
			};
		}

		/// <summary>
		/// Marks a tile unavailable when a sticker with its Id is already on the photo, so each
		/// sticker can be placed once. For example, a saved sticker with Id sticker_large_crown
		/// sets the crown tile's Selected to false, which shows its disabled image.
		/// </summary>
		void RefreshAvailableItems()
		{
			for (int count = 0; count < FacewearStickers.Count; count++)
			{
				((FacewearStickers[count] as TabCellItem)).Selected = ! IsStickerSelected((FacewearStickers[count] as TabCellItem).Id);
			}

			for (int count = 0; count < HeadwearStickers.Count; count++)
			{
				((HeadwearStickers[count] as TabCellItem)).Selected = ! IsStickerSelected((HeadwearStickers[count] as TabCellItem).Id);
			}

			for (int count = 0; count < DecorationStickers.Count; count++)
			{
				((DecorationStickers[count] as TabCellItem)).Selected = ! IsStickerSelected((DecorationStickers[count] as TabCellItem).Id);
			}
		}

		public void OnDone()
		{
			// The screenshot is taken after the stickers are saved and before the photo is saved,
			// because SaveNewProfilePhoto takes the captured Image.
			m_wishService.SaveSelfieStickers();
			m_screenshotService.Capture(this);
		    m_wishService.SaveNewProfilePhoto(m_screenshotService.Image);

            // add analytics

		    WishlistSticker[] stickers = m_wishService.GetSelfieStickers();
		    // Reports how many stickers were saved, using 0 when the service returns null.
		    Analytics.TrackEvent("Selfie", "Save", "Stickers", stickers == null ? 0 : stickers.Length);

            Audio.PlaySelect();
			Close();
		}

		public void OnClose()
		{
			Audio.PlayClose();
			Close();
		}

		/// <summary>
		/// Handles a category tab tap. It runs the tab's callback to swap the sticker list, moves
		/// the selected flag from the previous tab to this one, and resets paging. Tapping the tab
		/// that is already selected clears its flag and then sets it again, so it stays selected.
		/// </summary>
		public void OnOptionSelect(TabCellItem item)
		{
			if (item == null) return;
			Audio.PlayClick();

			if (item.SelectedCallback != null)
		    {
		        item.SelectedCallback();

            }

			if (SelectedItem != null)
			{
				SelectedItem.Selected = false;
			}

			item.Selected = true;
			SelectedItem = item;
            StickerScrollIndex = 0;

			// Raised so the view re-reads the tab images, because TabCellItem has no change
			// notification of its own.
			RaisePropertyChanged(() => Categories);
		}

		/// <summary>
		/// Each category handler swaps Stickers, goes back to the first page, asks the view to
		/// reset its pager, and re-raises both scroll flags, since they depend on Stickers and the
		/// index.
		/// </summary>
		public void OnHeadwearSelected()
		{
			Stickers = HeadwearStickers;
			StickerScrollIndex = 0;
			ResetStickerPager = true;
			RaisePropertyChanged(() => Stickers);

			RaisePropertyChanged(() => CanScrollLeft);
			RaisePropertyChanged(() => CanScrollRight);
		}

		public void OnFacewearSelected()
		{
			Stickers = FacewearStickers;
			StickerScrollIndex = 0;
			ResetStickerPager = true;
			RaisePropertyChanged(() => Stickers);

			RaisePropertyChanged(() => CanScrollLeft);
			RaisePropertyChanged(() => CanScrollRight);
		}

		public void OnDecorationSelected()
		{
			Stickers = DecorationStickers;
			StickerScrollIndex = 0;
			ResetStickerPager = true;
			RaisePropertyChanged(() => Stickers);

			RaisePropertyChanged(() => CanScrollLeft);
			RaisePropertyChanged(() => CanScrollRight);
		}

		/// <summary>
		/// Tap placement: ignores tiles that are already used (Selected is false), then marks the
		/// tile used and adds its sticker at the default position.
		/// </summary>
		public void OnStickerSelect(TabCellItem item)
		{
			if (item == null || !item.Selected) return;
			Audio.PlayClick();

			item.Selected = false;
			AddSticker(item);
			UpdateStickerBindings(item);
		}

		/// <summary>
		/// Moves one tile at a time. Both flags are re-raised because each depends on the index.
		/// </summary>
		public void OnStickerLeftScroll ()
		{
			if (CanScrollLeft)
			{
				StickerScrollIndex--;
				RaisePropertyChanged(() => CanScrollLeft);
				RaisePropertyChanged(() => CanScrollRight);
			}
		}

		public void OnStickerRightScroll()
		{
			if (CanScrollRight)
			{
				StickerScrollIndex++;
				RaisePropertyChanged(() => CanScrollLeft);
				RaisePropertyChanged(() => CanScrollRight);
			}
		}

		/// <summary>
		/// A new list is built on every call, so ActiveStickers gets a fresh reference and its
		/// change notification makes the view reload all placed stickers.
		/// </summary>
		void  RefreshObjects()
		{
			var stickers = new List<ITransformItem>();
			stickers.AddRange(m_wishService.GetSelfieStickers());
			ActiveStickers = stickers;
		}

		/// <summary>
		/// Drop placement: works like a tap, but the sticker keeps the drop coordinates x and y. A
		/// null item does nothing, and the tile's Selected flag is not checked here.
		/// </summary>
		public void  AddDraggedSticker(TabCellItem item, float x, float y)
		{
			if (item == null) return;
			Audio.PlayClick();
            
 			// add analytics
            Analytics.TrackEvent("Selfie", "Sticker", item.Id);

            item.Selected = false;
			UpdateStickerBindings(item);

			var sticker = new WishlistSticker(item.Id);
			sticker.PositionX = x;
			sticker.PositionY = y;
			m_wishService.AddSelfieSticker(sticker);
			RefreshObjects();
		}

		/// <summary>
		/// Creates a sticker from the tile's Id at the sticker type's default position. The tile Id
		/// doubles as the sticker Id, and OnDeleteObject relies on this to find the tile again.
		/// </summary>
		void  AddSticker(TabCellItem item)
		{
            var sticker = new WishlistSticker(item.Id);
			m_wishService.AddSelfieSticker(sticker);
			RefreshObjects();
		}

		/// <summary>
		/// Removes a placed sticker from the service when it is in ActiveStickers. It then searches
		/// all three categories for the tile with the same Id and makes that tile available again.
		/// </summary>
		public void OnDeleteObject( ITransformItem item)
		{
			if (ActiveStickers.Contains(item) && item is WishlistSticker)
			{
				WishlistSticker sticker = item as WishlistSticker;
				m_wishService.RemoveSelfieSticker(sticker.StickerId);
				RefreshObjects();
			}

			// Every list is scanned in full, so any tile whose Id matches is restored.
			TabCellItem dragItem = null;
			var stickerId = (item as WishlistSticker).StickerId;
			for (int count = 0; count < HeadwearStickers.Count; count++)
			{
				dragItem = (HeadwearStickers[count] as TabCellItem);
				if (dragItem.Id == stickerId)
				{
					dragItem.Selected = true;
					UpdateStickerBindings(dragItem);
				}
			}

			for (int count = 0; count < FacewearStickers.Count; count++)
			{
				dragItem = (FacewearStickers[count] as TabCellItem);
				if (dragItem.Id == stickerId)
				{
					dragItem.Selected = true;
					UpdateStickerBindings(dragItem);
				}
			}

			for (int count = 0; count < DecorationStickers.Count; count++)
			{
				dragItem = (DecorationStickers[count] as TabCellItem);
				if (dragItem.Id == stickerId)
				{
					dragItem.Selected = true;
					UpdateStickerBindings(dragItem);
				}
			}
		}

		/// <summary>
		/// TabCellItem raises no change events, so the views bound to a tile are refreshed through
		/// BindingManager after its Selected flag changes.
		/// </summary>
		private void  UpdateStickerBindings(TabCellItem item)
		{
			BindingManager.UpdateTargets(item);
		}

		/// <summary>
		/// Linear scan of the placed stickers by Id; returns false when nothing has been loaded
		/// yet.
		/// </summary>
		private bool  IsStickerSelected (string ID)
		{
			if (ActiveStickers == null) return false;
			for (int i = 0; i < ActiveStickers.Count; i++)
			{
				if ((ActiveStickers[i] as WishlistSticker).StickerId == ID) return true;
			}
			return false;
		}

		/// <summary>
		/// Callback given to every sticker tile. It does nothing, because placement runs through
		/// OnStickerSelect and AddDraggedSticker.
		/// </summary>
		public void OnStickerSelected() {}
	}
}
