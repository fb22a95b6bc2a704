/*
 * Screen for editing saved wishlists. It loads them from the wishlist service into Items and lets
 * the user select, rename and delete them, setting a "reload" return parameter after each change.
 * Items is either replaced or changed in place and then announced again with RaisePropertyChanged,
 * so bound views refresh. The active wishlist cannot be deleted from here.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Consortium.Client.Core;
    using Consortium.Client.Core.Utility;

    public class ManageListsViewModel : KidsAppViewModel
    {
        private WishlistService m_wishlistService;
        private IAlertBox m_alert;
        private IToastService m_toast;

        private Wishlist m_selectedWishlist;

        private NavigationItem[] m_navigationItems;

        private List<Wishlist> m_items;

        public ManageListsViewModel(WishlistService wishlistService, IAlertBox alert, IToastService toast)
            : base()
        {
            m_wishlistService = wishlistService;
            m_alert = alert;
            m_toast = toast;
        }

        public Wishlist SelectedWishlist
        {
            get
            {
                return m_selectedWishlist;
            }
            set
            {
                m_selectedWishlist = value;
                this.RaisePropertyChanged(() => this.SelectedWishlist);
            }
        }

        public NavigationItem[] NavigationItems
        {
            get
            {
                return m_navigationItems;
            }
            set
            {
                m_navigationItems = value;
                this.RaisePropertyChanged(() => this.NavigationItems);
            }
        }

        public List<Wishlist> Items
        {
            get
            {
                return m_items;
            }
            set
            {
                m_items = value;
                this.RaisePropertyChanged(() => this.Items);
            }
        }

        /// <summary>
        /// async void, so callers cannot await the load. The navigation items are set first, so the
        /// header shows while loading runs.
        /// </summary>
        public async void Init()
        {
            this.NavigationItems = new NavigationItem[] {   new NavigationItem(null, "btn_back", this.OnClose, NavigationAlignment.Left),
                                                            new NavigationItem("EDIT WISHLISTS", null, null, NavigationAlignment.Center) };

            await this.OnLoadLists().ConfigureAwait(true);
        }

        public async Task OnLoadLists()
        {                 
            base.OnReload();

            this.Loading = true;
            // Opens a half-second window. If loading finishes early, the remaining milliseconds
            // are awaited, so Loading stays true for about half a second. A slower load gives a
            // negative remainder and no delay.
            var start = DateTime.UtcNow.AddSeconds(0.5);
            var lists = await m_wishlistService.LoadAll();
            // A null or empty result sets Items to null rather than to an empty list.
            if (lists?.Length > 0)
            {
                this.Items = lists.ToList();
            }
            else
            {
                this.Items = null;
            }
            var end = start - DateTime.UtcNow;
            if (end.Milliseconds > 0)
                await Task.Delay(end.Milliseconds);
            this.Loading = false;
        }

        public void OnSelectWishlist(Wishlist item)
        {
            Audio.PlaySelect();

            this.SelectedWishlist = item;
        }

        public void OnDeleteWishlist(Wishlist item)
        {
            // Compares by Id, so a different instance of the active wishlist is still refused.
            if ((m_wishlistService.Active != null) && (m_wishlistService.Active.Id == item.Id))
            {
                m_alert.ShowOK("Info", "Active wishlists cannot be deleted, please access Settings from the Wishlists page.");
                return;
            }

            var message = $"Are you sure you want to delete the wishlist '{item.Profile.Name}'?";
            // Deletion happens only inside the alert callback, after an answer other than
            // Negative.
            m_alert.ShowYesNo("Delete", message, (index) =>
            {
                if (index == AlertBoxConstants.Negative)
                    return;

                // On success the same instance is removed from Items in place, so the change is
                // announced by hand. On failure Items is left untouched and a toast is shown.
                bool deleted = m_wishlistService.DeleteWishlist(item);
                if (deleted)
                {
                    Analytics.TrackEvent("Wishlist", "Remove");
                    this.Items.Remove(item);
                    this.RaisePropertyChanged(() => this.Items);
                    this.SetReturnParameters(new ReturnParameter<string>("reload"));
                }
                else
                {
                    m_toast.Show("Unable to delete Wishlist. Try again later.");
                }
            });
        }

        /// <summary>
        /// Renames SelectedWishlist, so a wishlist must be selected. An unchanged name does nothing
        /// beyond the sound.
        /// </summary>
        public void OnItemEditingEnded(string text)
        {
            Audio.PlaySelect();

            if (SelectedWishlist.Profile.Name != text)
            {
                SelectedWishlist.Profile.Name = text;
                m_wishlistService.SaveList(SelectedWishlist, null);

                // Puts the edited instance into the slot with the same Id before announcing the
                // change.
                var index = this.Items.FindIndex(i => i.Id == SelectedWishlist.Id);
                this.Items[index] = SelectedWishlist;
                this.RaisePropertyChanged(() => this.Items);

                this.SetReturnParameters(new ReturnParameter<string>("reload"));
            }
        }

        public void OnClose()
        {
            Audio.PlayClose();
            this.Close();
        }
    }
}
