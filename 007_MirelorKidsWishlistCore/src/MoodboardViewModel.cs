/*
 * Backs the board of the wishlist that WishlistService holds as active. Init loads it and builds
 * the navigation bar, six colour swatches and seven sticker cells. After every add, delete or
 * favourite, RefreshObjects rebuilds Objects from the service as a new list. A sticker cell is
 * Selected while its sticker is not on the board: placing the sticker clears this and deleting it
 * sets it again. SaveChanges writes positions back, and both OnSend and OnClose call it before
 * leaving; OnReturn routes the results of the send-flow screens.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Consortium.Client.Core;

    /// <summary>
    /// The board of the active wishlist: its profile photo, products and stickers to move, favourite
    /// and delete, a drawing colour, and the way on to sending the wishlist
    /// </summary>
    public class MoodboardViewModel : KidsAppViewModel
    {
        private readonly WishlistService m_wishService;
        private readonly SettingsService m_settings;
        private readonly IScreenshotService m_screenshot;

        private NavigationItem[] m_navigationItems;
        private List<ITransformItem> m_objects;
        private bool m_canMove;
        private bool m_showColourSelect;
        private bool m_showStickerSelect;
        private int m_stickerScrollIndex;
        private string m_brushColor;

        public MoodboardViewModel(WishlistService wishService, SettingsService settings, IScreenshotService screenshot)
        {
            m_wishService = wishService;
            m_settings = settings;
            m_screenshot = screenshot;
        }

        /// <summary>
        /// Set by Init to the service's active list; Profile depends on it, so both are valid only
        /// after Init.
        /// </summary>
        public Wishlist Info { get; private set; }

        public WishlistProfile Profile
        {
            get { return Info.Profile; }
        }

        /// <summary>
        /// Where the board's drawing is kept
        /// </summary>
        public string DrawingPath
        {
            get { return m_wishService.ActiveDrawingPath; }
        }

        public NavigationItem[] NavigationItems
        {
            get { return m_navigationItems; }
            set
            {
                m_navigationItems = value;
                RaisePropertyChanged(() => NavigationItems);
            }
        }

        /// <summary>
        /// Profile photo, products and stickers on the board
        /// </summary>
        public List<ITransformItem> Objects
        {
            get { return m_objects; }
            set
            {
                m_objects = value;
                RaisePropertyChanged(() => Objects);
            }
        }

        /// <summary>
        /// Products added since the board was last saved, still to be placed
        /// </summary>
        public List<ITransformItem> NewObjects { get; private set; }

        public bool CanMove
        {
            get { return m_canMove; }
            set
            {
                m_canMove = value;
                RaisePropertyChanged(() => CanMove);
            }
        }

        public IList ColorItems { get; private set; }

        public bool ShowColourSelect
        {
            get { return m_showColourSelect; }
            set
            {
                m_showColourSelect = value;
                RaisePropertyChanged(() => ShowColourSelect);
            }
        }

        public bool ShowStickerSelect
        {
            get { return m_showStickerSelect; }
            set
            {
                m_showStickerSelect = value;
                RaisePropertyChanged(() => ShowStickerSelect);
            }
        }

        public IList Stickers { get; private set; }

        public int StickerScrollIndex
        {
            get { return m_stickerScrollIndex; }
            set
            {
                m_stickerScrollIndex = value;
                RaisePropertyChanged(() => StickerScrollIndex);
            }
        }

        /// <summary>
        /// Colour of the drawing brush
        /// </summary>
        public string BrushColor
        {
            get { return m_brushColor; }
            set
            {
                m_brushColor = value;
                RaisePropertyChanged(() => BrushColor);
            }
        }

        public void Init()
        {
            Info = m_wishService.Active;
            NavigationItems = new NavigationItem[]
            {
                new NavigationItem(null, "btn_back", OnClose, NavigationAlignment.Left),
                new ProfileNavigationItem(Info.Profile.Name, Info.Profile.PhotoUri, null),
                new NavigationItem("SEND", "btn_done", OnSend, NavigationAlignment.Right)
            };

            // Each swatch's id and tint are the same colour string; selecting the first swatch
            // also sets BrushColor.
            ColorItems = new[] { "#e4002b", "#ff8200", "#ffcd00", "#78be20", "#00a0df", "#7d2e8e" }
                .Select(x => new TabCellItem(x, "colour_swatch", "colour_swatch_selected", null) { TintColor = x }).ToList();
            OnColorSelect((TabCellItem)ColorItems[0]);

            // Ids of the stickers already on the board.
            var used = m_wishService.GetStickers().Select(x => x.StickerId).ToList();
            // Cell images are the id without "_large", e.g. sticker_large_star gives
            // sticker_star_disabled and sticker_star; Selected marks a sticker not yet placed,
            // which AddDraggedSticker requires.
            Stickers = new[] { "sticker_large_star", "sticker_large_glitter_star", "sticker_large_glitter_snowflake", "sticker_large_ribbon_bow", "sticker_large_baubale", "sticker_large_baubale2", "sticker_large_snowball_splat" }
                .Select(x => new TabCellItem(x, x.Replace("_large", string.Empty) + "_disabled", x.Replace("_large", string.Empty), null) { Selected = !used.Contains(x) }).ToList();

            CanMove = true;
            RefreshObjects();
        }

        /// <summary>
        /// Rebuilds the board from the service with the profile first, then the products, then the
        /// stickers; a new list is assigned each time, so a change is raised even when the contents
        /// are equal.
        /// </summary>
        private void RefreshObjects()
        {
            var products = m_wishService.GetProducts();
            foreach (var product in products)
            {
                // Every product on the board can be favourited.
                product.CanFavourite = true;
            }

            // Products without a set position are collected here until SaveChanges clears the
            // list.
            NewObjects = products.Where(x => !x.IsPositionSet).Cast<ITransformItem>().ToList();

            var objects = new List<ITransformItem> { Info.Profile };
            objects.AddRange(products);
            objects.AddRange(m_wishService.GetStickers());
            Objects = objects;
        }

        public void OnStickers()
        {
            Audio.PlayClick();
            ShowColourSelect = false;
            // The two pickers exclude each other: opening one closes the other, and tapping the
            // same one again toggles it.
            ShowStickerSelect = !ShowStickerSelect;
        }

        public void OnColours()
        {
            Audio.PlayClick();
            ShowStickerSelect = false;
            ShowColourSelect = !ShowColourSelect;
        }

        /// <summary>
        /// Selects only the given swatch (compared by reference) and updates every swatch's
        /// bindings explicitly; an item not in ColorItems leaves every swatch unselected but still
        /// sets the brush.
        /// </summary>
        public void OnColorSelect(TabCellItem item)
        {
            foreach (TabCellItem colour in ColorItems)
            {
                colour.Selected = colour == item;
                BindingManager.UpdateTargets(colour);
            }
            BrushColor = item.TintColor;
        }

        public void AddDraggedSticker(TabCellItem item, float x, float y)
        {
            // Drops of a missing or already placed sticker are ignored, so a sticker cannot be
            // placed twice while it is on the board.
            if (item == null || !item.Selected) return;
            Audio.PlayClick();
            Analytics.TrackEvent("Moodboard", "Sticker", item.Id);

            item.Selected = false;
            BindingManager.UpdateTargets(item);

            // The sticker keeps the cell id, which OnDeleteObject uses to make the cell available
            // again.
            var sticker = new WishlistSticker(item.Id);
            sticker.PositionX = x;
            sticker.PositionY = y;
            m_wishService.AddSticker(sticker);
            RefreshObjects();
        }

        /// <summary>
        /// Products are removed by ProductId and stickers by StickerId; the profile or any other
        /// item returns with no sound and no refresh.
        /// </summary>
        public void OnDeleteObject(ITransformItem item)
        {
            var product = item as WishlistProduct;
            var sticker = item as WishlistSticker;
            if (product != null)
            {
                m_wishService.RemoveProduct(product.ProductId);
            }
            else if (sticker != null)
            {
                m_wishService.RemoveSticker(sticker.StickerId);
                // Every cell with the deleted sticker's id becomes available again.
                foreach (TabCellItem cell in Stickers)
                {
                    if (cell.Id == sticker.StickerId)
                    {
                        cell.Selected = true;
                        BindingManager.UpdateTargets(cell);
                    }
                }
            }
            else
            {
                return;
            }

            Audio.PlayDelete();
            RefreshObjects();
        }

        public void OnFavouriteObject(ITransformItem item)
        {
            var product = item as WishlistProduct;
            if (product == null) return;

            Audio.PlayClick();
            // Toggled on the product object itself, then all products are saved.
            product.IsFavourited = !product.IsFavourited;
            m_wishService.SaveProducts();
            RefreshObjects();
        }

        /// <summary>
        /// Keep the positions of everything on the board
        /// </summary>
        public void SaveChanges()
        {
            m_wishService.SaveProducts();
            m_wishService.SaveStickers();
            NewObjects = new List<ITransformItem>();
        }

        /// <summary>
        /// Blocks moving for the given time, e.g. 500 gives half a second; each call starts its own
        /// timer, so an earlier timer can re-enable input before a later period ends.
        /// </summary>
        public void DisableInput(double milliseconds)
        {
            CanMove = false;
            ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(milliseconds), () => CanMove = true);
        }

        public void OnSend()
        {
            Audio.PlaySelect();
            SaveChanges();
            // Without a send address the no-email screen opens, and no screenshot or confirm
            // screen follows.
            if (string.IsNullOrEmpty(m_settings.SendMail))
            {
                ShowViewModel<NoEmailViewModel>();
                return;
            }

            // The board is captured before the confirm screen is shown.
            m_screenshot.Capture(this);
            ShowViewModel<ConfirmSendViewModel>();
        }

        /// <summary>
        /// 'complete' stamps LastSent in UTC and saves the active list; 'failed' opens the error
        /// screen with 'send' as its retry action; any other action does nothing.
        /// </summary>
        public void OnReturn(string action)
        {
            switch (action)
            {
                case "send":
                    ShowViewModel<SendViewModel>();
                    break;
                case "complete":
                    Info.LastSent = DateTime.UtcNow;
                    m_wishService.SaveActiveList();
                    ShowViewModel<SendCompleteViewModel>();
                    break;
                case "failed":
                    ShowViewModel<ErrorViewModel>(new { error = "OOPS!\nYOUR WISHLIST WAS NOT SENT, ASK A GROWN UP TO CHECK THE INTERNET CONNECTION AND TRY AGAIN", retry = "send" });
                    break;
                case "gate":
                    ShowViewModel<ParentalGateViewModel>();
                    break;
                case "settings":
                    ShowViewModel<SettingsViewModel>();
                    break;
                case "selfie":
                    ShowViewModel<SelfieGameViewModel>();
                    break;
            }
        }

        public void OnClose()
        {
            Audio.PlayClose();
            // Positions are saved before closing, as in OnSend.
            SaveChanges();
            Close();
        }
    }
}
