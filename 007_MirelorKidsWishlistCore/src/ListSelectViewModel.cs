/*
 * Shows the saved wishlists and routes from them to the create, settings and category screens.
 * Init builds the navigation bar and forces the create screen when none exist. OnLoadLists reloads
 * from WishlistService and, when called after a return, spots a wishlist that was just created and
 * records its Id in m_newWishlist. OnEarlyReturn with "reload" then makes that wishlist active and
 * opens its categories. WishlistsFull, recomputed by CheckFull, blocks creation at ten wishlists.
 */
using System.Linq.Expressions;

namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    using global::Mirelor.KidsWishlist.Shared.Providers;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class ListSelectViewModel : KidsAppViewModel
    {
        /// <summary>
        /// CheckFull treats a count of 10 or more as full, and OnCreate then shows an error instead
        /// of the create screen.
        /// </summary>
        private const int c_maxWishlists = 10;
        /// <summary>
        /// Id of a wishlist that OnLoadLists found to be new; Guid.Empty means none is pending. It
        /// is reset once that wishlist has been opened.
        /// </summary>
        private Guid m_newWishlist = Guid.Empty;

        private Wishlist _CurrentWishlist;
        private bool m_loadingCategoryForNewWishlist;
        private WishlistService m_wishlist;
        private NavigationItem[] m_navigationItems;

        public ListSelectViewModel(WishlistService wishlist)
        {
            this.m_wishlist = wishlist;
        }

        public Wishlist[] Items { get; set; }
        public Wishlist CurrentWishlist
        {
            get
            {
                return this._CurrentWishlist;
            }

            set
            {
                this._CurrentWishlist = value;
                this.RaisePropertyChanged(() => this.CurrentWishlist);
            }
        }

        public bool LoadingCategoryForNewWishlist
        {
            get
            {
                return this.m_loadingCategoryForNewWishlist;
            }

            protected set
            {
                this.m_loadingCategoryForNewWishlist = value;
                this.RaisePropertyChanged(() => this.LoadingCategoryForNewWishlist);
            }
        }

        public NavigationItem[] NavigationItems
        {
            get
            {
                return this.m_navigationItems;
            }

            set
            {
                this.m_navigationItems = value;
                this.RaisePropertyChanged(() => this.NavigationItems);
            }
        }

        private bool m_wishlistFull;

        public bool WishlistsFull
        {
            get
            {
                return this.m_wishlistFull;
            }

            private set
            {
                this.m_wishlistFull = value;
                this.RaisePropertyChanged(() => this.WishlistsFull);
            }
        }

        public async void Init()
        {
            this.Loading = true;

            this.NavigationItems = new[]
                                       {
                                           new NavigationItem("WISHLISTS", "icn_label_wishlist", null, NavigationAlignment.Center), 
                                           new NavigationItem(null, "btn_settings", this.OnAdmin, NavigationAlignment.Left),
                                           new NavigationItem(null, "btn_add", this.OnCreate, NavigationAlignment.Right)
                                       };

            this.CheckFull();

            if (this.m_wishlist.Count == 0)
            {
                // display loading screen briefly on android, initial load is a bit slow
                IMobileDevice mobileDevice = TinyIoC.TinyIoCContainer.Current.Resolve<IMobileDevice>();
                if (mobileDevice.Platform == Platform.Android)
                {
                    // ConfigureAwait(true) resumes on the captured context, so the navigation that
                    // follows runs there.
                    await Task.Delay(1500).ConfigureAwait(true);
                }

                // force creating a wishlist while there are none
                this.ShowViewModel<ListCreateViewModel>();
            }

            // Runs even after the create screen was pushed, so Items is filled behind it.
            await this.OnLoadLists().ConfigureAwait(true);
        }

        public async void OnEarlyReturn(string action)
        {
            this.LoadingCategoryForNewWishlist = true;

            this.CheckFull();
            // Items itself is unchanged here; the notification makes bound views redraw the
            // current array before any reload.
            this.RaisePropertyChanged(() => this.Items);
            this.Loading = false;

            if (action == "reload")
            {
                // True only when a new wishlist Id is pending, and in that case OnLoadLists has
                // left Loading set.
                bool newCatVisible = await this.OnLoadLists(true).ConfigureAwait(true);

                if (newCatVisible)
                {
                    await Task.Delay(500).ConfigureAwait(true);

                    if (this.m_newWishlist != Guid.Empty && this.Items != null)
                    {
                        // calculate the new wishlist
                        Wishlist newWishlist = this.Items.FirstOrDefault(x => x.Id == this.m_newWishlist);
                        if (newWishlist != null)
                        {
                            // go straight to tile selection
                            this.m_newWishlist = Guid.Empty;
                            this.m_wishlist.SetActive(newWishlist);
                            this.ShowViewModel<CategoriesViewModel>();
                        }
                    }
                }
            }
            else
            {
                await Task.Yield();
            }
        }

        public void OnReturn(string action)
        {
            // Both flags are cleared here because the reload path in OnEarlyReturn leaves Loading
            // true while it opens the new wishlist.
            this.LoadingCategoryForNewWishlist = false;
            this.Loading = false;

            // Any time we come back from viewing a wishlist clear out the active one.
            this.m_wishlist.ClearActive();

            // nav to settings
            if (action == "settings")
            {
                this.CallOnResume(() => this.ShowViewModel<SettingsViewModel>());
            }
        }

        public void OnEarlyReturn()
        {
            this.LoadingCategoryForNewWishlist = false;
            this.Loading = false;

            // nav back to a loaded page
            // need to reload the radio button list
            this.OnLoadLists(true);

            this.CheckFull();
        }

        private void CheckFull()
        {
            this.WishlistsFull = this.m_wishlist.Count >= ListSelectViewModel.c_maxWishlists;
        }

        public void OnCreate()
        {
            if (this.WishlistsFull)
            {
                this.ShowViewModel<ErrorViewModel>(
                    new { error = "THERE ARE TOO MANY WISHLISTS. ASK A GROWN UP TO DELETE SOME IN THE SETTINGS SO YOU CAN CARRY ON", retry = string.Empty },
                    ViewShowType.ClearStackAndPush);
                return;
            }            

            this.Audio.PlaySelect();
            this.ShowViewModel<ListCreateViewModel>();
        }

        public void OnAdmin()
        {
            this.Audio.PlaySelect();
            this.ShowViewModel<ParentalGateViewModel>(null, ViewShowType.ClearStackAndPush);
        }

        public void OnSelect(Wishlist list)
        {
            this.Audio.PlaySelect();
            this.m_wishlist.SetActive(list);
            this.ShowViewModel<CategoriesViewModel>();
        }

        public void OnStopped(Wishlist list)
        {
            this.CurrentWishlist = list;
        }

        /// <summary>
        /// Relies on OnStopped having stored CurrentWishlist first; until then CurrentWishlist is
        /// null.
        /// </summary>
        public void OnPlay()
        {
            this.Audio.PlaySelect();
            this.m_wishlist.SetActive(this.CurrentWishlist);
            this.ShowViewModel<CategoriesViewModel>(true);
        }

        public async Task<bool> OnLoadLists(bool fromOnReturn = false)
        {
            base.OnReload();
            this.Loading = true;

            // set a timer for how long to display the loding screen
            // this allows the create new wishlist animation to play fully
            DateTime time = DateTime.UtcNow;
            time = time.AddSeconds(0.5);

            Wishlist[] wishlists = await this.m_wishlist.LoadAll();

            if (fromOnReturn)
            {
                // check if this is a new wishlist
                if ((this.Items == null && wishlists.Length == 1)
                    || (this.Items != null && wishlists.Length == this.Items.Length + 1))
                {
                    // Both conditions mean exactly one more wishlist than before. The first loaded
                    // entry is the default, kept when there was no earlier list; otherwise the
                    // loop below replaces it with the first Id absent from the old Items, e.g. old
                    // [A, B] and new [A, C, B] gives C.
                    this.m_newWishlist = wishlists[0].Id;

                    // compare and find the new wishlist created
                    if (this.Items != null && this.Items.Length > 0)
                    {
                        List<Wishlist> oldWishlists = this.Items.ToList();

                        foreach (Wishlist newWishlist in wishlists)
                        {
                            if (!oldWishlists.Exists(x => x.Id == newWishlist.Id))
                            {
                                this.m_newWishlist = newWishlist.Id;
                                break;
                            }
                        }
                    }
                }
            }

            // Items is replaced only after the comparison above, because that comparison needs the
            // previous array.
            this.Items = wishlists;
            this.RaisePropertyChanged(() => this.Items);

            // The half-second deadline was taken before loading, so only the remainder is waited
            // out: a load of 200 ms is followed by a delay of about 300 ms, and a slower load gets
            // none.
            TimeSpan ts = time - DateTime.UtcNow;
            if (ts.Milliseconds > 0)
            {
                await Task.Delay(ts.Milliseconds);
            }

            // With a new wishlist pending, Loading stays true and the caller is told to open it;
            // otherwise the loading screen is dropped.
            if (this.m_newWishlist != Guid.Empty)
            {
                return true;
            }

            this.Loading = false;

            return false;
        }
    }
}
