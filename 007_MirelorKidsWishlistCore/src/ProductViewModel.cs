/*
 * Shows one product and lets it be added to or removed from the active wishlist. Init first checks
 * whether the item is already added and whether the wishlist has reached the item limit from
 * settings. It then serves full product details from KWLCacheService under a per-product key, or
 * shows the passed-in list item while it fetches details from the product provider and caches them
 * for fourteen days. OnAdd and OnRemove change WishlistService and close the screen.
 */
using System.Linq.Expressions;

namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    using global::Mirelor.KidsWishlist.Shared.Models;
    using global::Mirelor.KidsWishlist.Shared.Providers;

    using System;

    public class ProductViewModel : KidsAppViewModel
    {
        private const string CacheKey = "MIRELOR.PRODUCT";

        private readonly VALSANEXProductProvider m_productProvider;
        private readonly SharedAudio m_audio;
        private readonly KWLCacheService m_cache;
        private readonly WishlistService m_wishlist;
        private readonly TimeSpan CacheDuration = TimeSpan.FromDays(14);
        private readonly SettingsService m_settings;

        public ProductViewModel(
            VALSANEXProductProvider provider,
            SharedAudio audio,
            WishlistService wishlist,
            KWLCacheService cache,
            SettingsService settings)
        {
            this.m_productProvider = provider;
            this.m_audio = audio;
            this.m_wishlist = wishlist;
            this.m_cache = cache;
            this.m_settings = settings;
        }

        private bool m_isAdded;

        public bool IsAdded
        {
            get
            {
                return this.m_isAdded;
            }

            set
            {
                this.m_isAdded = value;
                this.RaisePropertyChanged(() => this.IsAdded);
            }
        }

        public bool IsFull { get; set; }

        public string ButtonText { get; set; }

        public string ButtonColor { get; set; }

        private Product m_product;

        public Product Product
        {
            get
            {
                return this.m_product;
            }

            set
            {
                this.m_product = value;
                this.RaisePropertyChanged(() => this.Product);
            }
        }

        private Wishlist m_info;

        public Wishlist Info
        {
            get
            {
                return this.m_info;
            }

            set
            {
                this.m_info = value;
                this.RaisePropertyChanged(() => this.Info);
            }
        }

        /// <summary>
        /// Falls back to the active wishlist's profile while Info is unset, which is the case after
        /// a cache hit in Init; assignments are ignored.
        /// </summary>
        public WishlistProfile Profile
        {
            get
            {
                if (this.m_info != null)
                {
                    return this.m_info.Profile;
                }

                return this.m_wishlist.Active.Profile;
            }

            set
            {
                return;
            }
        }

        private int m_selectedIndex;

        public int SelectedIndex
        {
            get
            {
                return this.m_selectedIndex;
            }

            set
            {
                this.m_selectedIndex = value;
                this.RaisePropertyChanged(() => this.SelectedIndex);
            }
        }

        public async void Init(ProductItem product)
        {
            // only enable addbutton if not already added
            this.IsAdded = this.m_wishlist.IsAdded(product.Id);

            // check if wishlist is already full
            this.IsFull = this.m_wishlist.Active.ItemCount >= this.m_settings.ItemLimit;

            // attempt to get from cache first
            string cacheKey = $"{ProductViewModel.CacheKey}.{product.Id}";
            // The key is the prefix plus the product Id, e.g. MIRELOR.PRODUCT.42 for Id 42.
            this.Product = this.m_cache.Get<Product>(cacheKey);
            if (this.Product != null)
            {
                // On a hit the product is stored again with CacheDuration, and the method returns
                // before Loading or Info are touched.
                this.m_cache.Add(cacheKey, this.Product, this.CacheDuration);
                return;
            }

            this.Loading = true;

            // initially show cached item
            this.Product = product;
            this.Info = this.m_wishlist.Active;

            // Load the real product info
            LogUtility.Info("Starting prod load");
            Product productDetail = await this.m_productProvider.GetProductAsync(product.Id);

            if (productDetail != null)
            {
                this.Product = productDetail;
                this.m_cache.Add(cacheKey, this.Product, this.CacheDuration);
            }
            else
            {
                // A null result counts as a failed fetch: nothing is cached, so the next visit
                // tries again.
                this.ShowViewModel<ErrorViewModel>(
                    new { error = "OOPS!\nASK A GROWN UP TO CHECK THE INTERNET CONNECTION AND TRY AGAIN", retry = string.Empty },
                    ViewShowType.ClearStackAndPush);
            }

            LogUtility.Info("End prod load");
            // Reached on both outcomes, so the loading state is also cleared after the error
            // screen is pushed.
            this.Loading = false;
        }

        public void OnSelectMedia(string media)
        {
            // Array.IndexOf yields -1 when media is not one of ImageUrls, and SelectedIndex takes
            // that value.
            this.SelectedIndex = Array.IndexOf(this.m_product.ImageUrls, media);
        }

        public void OnAdd()
        {
            // IsFull was computed once in Init from ItemCount and ItemLimit, e.g. 10 items against
            // a limit of 10 counts as full.
            if (this.IsFull)
            {
                this.ShowViewModel<ErrorViewModel>(
                    new { error = "SORRY YOUR WISHLIST IS FULL, YOU CANNOT SELECT ANY MORE GIFTS", retry = string.Empty },
                    ViewShowType.ClearStackAndPush);
                return;
            }

            this.m_audio.PlayAdd();
            // Adds the Product as currently held: the fetched detail once loading is done, the
            // list item before that.
            this.m_wishlist.AddProduct(this.Product);
            Analytics.TrackEvent("Product", "Add", this.Product.Id);
            this.Close();
        }

        public void OnRemove()
        {
            this.m_audio.PlayRemove();
            // Removal goes by Product.Id, so it applies whether the shown Product came from the
            // cache or from the fetch.
            this.m_wishlist.RemoveProduct(this.Product.Id);
            Analytics.TrackEvent("Product", "Remove", this.Product.Id);
            this.Close();
        }

        public void OnClose()
        {
            this.m_audio.PlayClose();
            this.Close();
        }
    }
}
