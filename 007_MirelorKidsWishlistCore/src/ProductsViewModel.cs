/*
 * Shows the products of one category and marks those already in the active wishlist's basket. Init
 * stores the category, loads the basket, starts GetProducts without awaiting it, subscribes to
 * basket changes and builds the navigation and star effect settings. GetProducts filters by the
 * price limit in settings, and AddProducts turns results into ProductItems on the main thread with
 * IsAdded taken from the basket. Selecting a product opens the product screen and blocks further
 * selections until OnEarlyReturn. Basket changes reported meanwhile wait in m_newBasketItems until
 * OnReturn applies them.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Mirelor.KidsWishlist.Api.Requests;
    using Mirelor.KidsWishlist.Api.Responses;
    using Mirelor.KidsWishlist.Shared.Extensions;
    using Mirelor.KidsWishlist.Shared.Models;
    using Mirelor.KidsWishlist.Shared.Providers;
    using Siesta;
    using Consortium.Client.Core;
    using AutoMapper;
    using Category = Mirelor.KidsWishlist.Shared.Models.Category;
    using Product = Mirelor.KidsWishlist.Shared.Models.Product;

    public class ProductsViewModel : KidsAppViewModel
	{
		private const string CacheKey = "MIRELOR.PRODUCTS";

        private readonly SiestaClient m_kwlClient;
        private readonly WishlistService m_wishService;
		private readonly VALSANEXProductProvider m_productProvider;
		private readonly SettingsService m_settings;
		private readonly KWLCacheService m_cache;
        private readonly CatalogueService m_catalogue;
		private readonly IMobileDevice m_device;

        /// <summary>
        /// Set once a product screen is opened; OnSelectedBrowse and OnSelectedBasket ignore input
        /// while it is set, and OnEarlyReturn clears it.
        /// </summary>
        private bool m_navigationEngaged;
        /// <summary>
        /// True while the product screen is shown; OnHelperSelect opens the moodboard only when it
        /// is false.
        /// </summary>
        private bool m_isProductViewShown;
        /// <summary>
        /// Id of the product last opened; while it is null TriggerBoredHelper returns without
        /// rescheduling, which ends the idle loop.
        /// </summary>
        private string m_selectedProduct;
        private Wishlist m_info;

        /// <summary>
        /// Basket reported by OnActiveProducts and not yet applied; OnReturn copies it into
        /// BasketItems and clears it.
        /// </summary>
        private WishlistProduct[] m_newBasketItems;
        private WishlistProduct[] m_basketItems;
        private int m_basketItemsCount;
        private List<ProductItem> m_products = new List<ProductItem>();
        private readonly TimeSpan CacheDuration = TimeSpan.FromDays(14);

        private NavigationItem[] m_navigationItems;
        private Category m_category;

        private int? m_catalogueId;
        private int m_productIndex = 0;
        /// <summary>
        /// Size of the first request; afterwards m_totalProducts holds 1000, so the next fetch with
        /// a catalogue id asks for that many in one request.
        /// </summary>
        private const int PRODUCT_FETCH_COUNT = 1000;
        private CancellationTokenSource m_pageLoadToken;
        /// <summary>
        /// Null or 0 selects the first-request branch in GetProducts; otherwise it is the Count of
        /// the next request.
        /// </summary>
        private int? m_totalProducts;

        public bool BoredHelper
        {
            get { return _BoredHelper; }
            set
            {
                _BoredHelper = value;
                RaisePropertyChanged(() => BoredHelper);
            }
        }
        private bool _BoredHelper = false;


        #region Bored Helper
        /// <summary>
        /// DateTime(0) is year 1, so until an idle check resets it the measured idle time is far
        /// above HelperIdleDelay and the first check raises BoredHelper at once.
        /// </summary>
        private DateTime m_LastInteractionTime = new DateTime(0);
        private int HelperIdleDelay = 10000;
        #endregion

        public ProductsViewModel(Func<string, SiestaClient> factory, WishlistService wishService, VALSANEXProductProvider productProvider, SettingsService settings, KWLCacheService cache, CatalogueService catalogue, IMobileDevice device)
		{
            this.m_kwlClient = factory("KWL");
			this.m_wishService = wishService;
			this.m_productProvider = productProvider;
			this.m_settings = settings;
			this.m_cache = cache;
            this.m_catalogue = catalogue;
            this.m_device = device;
		}

        public Wishlist Info
        {
            get
            {
                return m_info;
            }
            set
            {
                m_info = value;
                RaisePropertyChanged(() => Info);
            }
        }

        public WishlistProfile Profile
        {
            get { return m_info.Profile; }
            set { }
        }

        public WishlistProduct[] BasketItems
        {
            get { return m_basketItems; }
            set
            {
                // Stored in reverse order: [A, B, C] becomes [C, B, A]. Null stays null and gives
                // a count of 0.
                m_basketItems = value != null ? value.Reverse().ToArray() : value; 
                RaisePropertyChanged(() => BasketItems);
                BasketItemsCount = m_basketItems != null ? m_basketItems.Length : 0;
            }
        }

        public int BasketItemsCount
        {
            get { return m_basketItemsCount; }
            set
            {
                m_basketItemsCount = value;
                RaisePropertyChanged(() => BasketItemsCount);
            }
        }

        public List<ProductItem> Products
        {
            get { return m_products; }
            set
            {
                m_products = value;
                RaisePropertyChanged(() => Products);
            }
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

        public Category Category
        {
            get { return m_category; }
            set
            {
                m_category = value;
                RaisePropertyChanged(() => Category);
            }
        }

        public ParticleEffectSettings StarEffectSettings { get; set; }

        /// <summary>
        /// Category is set before GetProducts reads its Id, and BasketItems before products arrive
        /// so their IsAdded flags match the basket. GetProducts is not awaited. Each call adds one
        /// OnActiveProducts subscription, and OnClose removes one.
        /// </summary>
        public void Init(Category category)
		{
			Category = category;
            Info = m_wishService.Active;
			BasketItems = m_wishService.GetProducts();
            m_catalogueId = null;
            m_productIndex = 0;
            m_products = new List<ProductItem>();
            m_pageLoadToken = new CancellationTokenSource();
            m_totalProducts = null;
            GetProducts(m_pageLoadToken.Token);
            m_LastInteractionTime = new DateTime(0);
            m_wishService.OnActiveProducts += OnWishlistUpdate;
            // Profile reads m_info, which Info received above.
            NavigationItems = new NavigationItem[]
			{
                new NavigationItem(null, "btn_wishlist", OnMoodboard, NavigationAlignment.Right),
				new NavigationItem(null, "btn_back", OnClose, NavigationAlignment.Left),
                new ProfileNavigationItem(Profile.Name, Profile.PhotoUri, OnProfileSelect)
			};
            
            CreateStarParticleEffect();
		}

		/// <summary>
		/// Picks one of two fixed parameter sets by platform, iOS or any other, with some values
		/// depending on IsPhone; both use the "YellowStar" image.
		/// </summary>
		private void CreateStarParticleEffect()
		{
			var isPhone = m_device.IsPhone;
            StarEffectSettings = new ParticleEffectSettings();
			if (m_device.Platform == Platform.iOS)
			{
				StarEffectSettings.BirthRate = 50;
				StarEffectSettings.LifeTime = isPhone ? 0.65f : 1.2f;
				StarEffectSettings.LifeTimeRange = 0.5f;
				StarEffectSettings.Velocity = 250;
				StarEffectSettings.VelocityRange = 100;
				StarEffectSettings.AccelerationY = 230;
				StarEffectSettings.EmissionAngle = 0;
				StarEffectSettings.EmissionRange = (float)Math.PI;
				StarEffectSettings.Scale = 0.5f;
				StarEffectSettings.ScaleRange = 0.5f;
				StarEffectSettings.Spin = 0;
				StarEffectSettings.SpinRange = 3;
			}
			else
			{
				StarEffectSettings.BirthRate = isPhone ? 20 : 30;
				StarEffectSettings.LifeTime = isPhone ? 0.65f : 0.8f;
				StarEffectSettings.LifeTimeRange = 0.5f;
				StarEffectSettings.Velocity = isPhone ? -30 : -180;
				StarEffectSettings.VelocityRange = 5;
				StarEffectSettings.AccelerationY = isPhone ? 20 : 35;
				StarEffectSettings.EmissionAngle = 0;
				StarEffectSettings.EmissionRange = (float) Math.PI;
				StarEffectSettings.Scale = 0.5f;
				StarEffectSettings.ScaleRange = 0.5f;
				StarEffectSettings.Spin = 0;
				StarEffectSettings.SpinRange = 3;
			}
			StarEffectSettings.Image = "YellowStar";
		}

		public void OnProfileSelect()
		{
			Audio.PlaySelect();
			ShowViewModel<SelfieGameViewModel>();
		}

		/// <summary>
		/// With no catalogue id, or before any fetch has finished, asks for 1000 products from
		/// m_productIndex and stores 1000 as the total. Otherwise it asks for m_totalProducts items
		/// and stores the server's Total. A product is kept if its Price is at or below PriceLimit
		/// or if PriceLimit has reached PriceMax. Exceptions are logged and swallowed.
		/// </summary>
		private async Task GetProducts(CancellationToken ct)
		{
				try
				{
					LogUtility.Info("Tier: " + m_settings.Tier);

					var catalogueId = m_catalogue.Id;
					if (catalogueId != null && m_totalProducts != null && m_totalProducts != 0)
					{
						var minPrice = (decimal)m_settings.PriceLimit;
						var catRequest = new ProductsRequest { CatagoryId = Category.Id, CatalogueId = catalogueId, StartIndex = m_productIndex, Count = (int)m_totalProducts, Withprice = true, WithPrices = true };
						var productResponse = await m_kwlClient.GetAsync<ProductsResponse>(catRequest, ct);
						var result = productResponse.Content;
						
						var products = new List<Product>();

						foreach (var resProduct in result.Products)
						{
							if (resProduct.Price <= minPrice || m_settings.PriceLimit >= m_settings.PriceMax)
								products.Add(resProduct.ToProduct());
						}
						// AddProducts changes the bound list and raises PropertyChanged, so it is
						// handed to the main thread.
						ThreadUtility.InvokeMain(() => AddProducts(products));
						m_totalProducts = result.Total;
					}
					else
					{
						var request = new ProductsRequest { CatagoryId = Category.Id, CatalogueId = catalogueId, StartIndex = m_productIndex, Count = PRODUCT_FETCH_COUNT, Withprice = true, WithPrices = true };
						var response = await m_kwlClient.GetAsync<ProductsResponse>(request, ct);
						var result = response.Content;
						var products = new List<Product>();
						foreach (var resProduct in result.Products)
						{
							if (resProduct.Price <= (decimal)m_settings.PriceLimit || m_settings.PriceLimit >= m_settings.PriceMax)
								products.Add(resProduct.ToProduct());
						}
						ThreadUtility.InvokeMain(() => AddProducts(products));
						m_totalProducts = PRODUCT_FETCH_COUNT;
						BoredHelper = false;
					}
				}
				catch (Exception x)
				{
					LogUtility.Error(x);
				}
		}

        /// <summary>
        /// Filters once more with the current settings, converts the remaining products and appends
        /// them, then raises one Products notification.
        /// </summary>
        private void AddProducts(List<Product> products)
        {
            List<Product> p = new List<Product>();
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i].Price <= (decimal)m_settings.PriceLimit || m_settings.PriceLimit >= m_settings.PriceMax)
                    p.Add(products[i]);
            }

            List<ProductItem> prods = ConvertToProductItems(p);
            m_products.AddRange(prods);
            RaisePropertyChanged(() => Products);
        }

        /// <summary>
        /// Each product is mapped with AutoMapper and flagged IsAdded when its Id appears among the
        /// basket's ProductIds. With basket ids a and b, product b is flagged and product c is not.
        /// A null basket leaves every flag false.
        /// </summary>
        public List<ProductItem> ConvertToProductItems(IEnumerable<Product> products)
        {
            var productIds = BasketItems?.Select(x => x.ProductId).ToList();
            var productItems = new List<ProductItem>();
            foreach (var product in products)
            {
                var productItem = Mapper.Map<ProductItem>(product);
                productItem.IsAdded = productIds != null && productIds.Contains(product.Id);
                productItems.Add(productItem);
            }
            return productItems;
        }

        /// <summary>
        /// Recomputes IsAdded on items already listed. A pending basket from OnWishlistUpdate is
        /// used in place of BasketItems, so flags reflect changes made on the product screen before
        /// OnReturn applies them.
        /// </summary>
        public void UpdateProductItems()
        {
            if (Products == null) return;

            var basket = (m_newBasketItems != null) ? m_newBasketItems : BasketItems;
            var productIds = basket?.Select(x => x.ProductId).ToList();

            foreach (var item in Products)
            {
                item.IsAdded = productIds != null && productIds.Contains(item.Id);
            }
        }

        /// <summary>
        /// Unlocks selection, restarts the idle clock at DateTime(0) and clears m_selectedProduct,
        /// so the next TriggerBoredHelper ends its loop. The two notifications make the view redraw
        /// product flags and navigation.
        /// </summary>
        public void OnEarlyReturn()
        {
            m_isProductViewShown = false;
            m_navigationEngaged = false;
            m_selectedProduct = null;
            m_LastInteractionTime = new DateTime(0);
            UpdateProductItems();
            RaisePropertyChanged(() => Products);
            RaisePropertyChanged(() => NavigationItems);
        }

        /// <summary>
        /// Applies a basket change reported while away; the BasketItems setter reverses it and
        /// updates the count.
        /// </summary>
        public void OnReturn()
		{
			if (m_newBasketItems != null)
			{
				BasketItems = m_newBasketItems;
				m_newBasketItems = null;
			}
		}

		public void OnSelectedBrowse(ProductItem product)
		{
			if (m_navigationEngaged)
			{
				return;
			}
			SelectProduct(product);
		}

		public void OnSelectedBasket(WishlistProduct product)
		{
			if (m_navigationEngaged)
			{
				return;
			}

			// A basket entry only supplies the product id, so that is all this item carries.
			var productItem = new ProductItem
			{
				Id = product.ProductId
			};

			SelectProduct(productItem);
		}

        /// <summary>
        /// BasketItems must not be null here. If the product is not in the basket, an idle check
        /// runs after 500 ms. With the clock at DateTime(0) from Init or OnEarlyReturn, that first
        /// check raises BoredHelper. Later checks raise it again every 20000 ms until
        /// m_selectedProduct is cleared.
        /// </summary>
        private void SelectProduct(ProductItem product)
		{
			if (product == null) return;
			Audio.PlaySelect();
			Analytics.TrackEvent("Product", "View", product.Id, -1);
			m_isProductViewShown = true;
			ShowViewModel<ProductViewModel>(product, default(ViewShowType), typeof(ProductsViewModel));
			m_selectedProduct = product.Id;
            bool inBasket = false;
            for (int i = 0; i < BasketItems.Length; i++)
            {
                if (BasketItems[i].ProductId == m_selectedProduct)
                {
                    inBasket = true;
                }
            }
            if (!inBasket)
            {
                ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(500), TriggerBoredHelper);
            }
            m_navigationEngaged = true;
        }

		/// <summary>
		/// Cancels a pending product request and removes the basket subscription added by Init
		/// before closing.
		/// </summary>
		public void OnClose()
		{
            if (m_pageLoadToken != null)
				m_pageLoadToken.Cancel();
            m_wishService.OnActiveProducts -= OnWishlistUpdate;
            Audio.PlayClose();
            Close();
		}

        public void OnHelperSelect()
        {
            if (!m_isProductViewShown)
            {
                OnMoodboard();
            }
        }

		public void OnMoodboard()
		{
			Audio.PlaySelect();
			ShowViewModel<MoodboardViewModel>();
		}

		/// <summary>
		/// Only stores the new basket; OnReturn applies it and UpdateProductItems reads it.
		/// </summary>
		private void OnWishlistUpdate(object sender, WishlistProduct[] e)
		{
			m_newBasketItems = e;
		}

		public void OnSelfie()
		{
			Audio.PlaySelect();
			ShowViewModel<SelfieGameViewModel>();
		}

		public void OnItem(NavigationItem item)
		{
		}


		/// <summary>
		/// With HelperIdleDelay 10000, an idle time of 4000 ms reschedules in 6000 ms. An idle time
		/// of 12000 ms raises BoredHelper, restarts the clock and checks again in 20000 ms.
		/// </summary>
		public void TriggerBoredHelper()
		{
            if (m_selectedProduct == null) return;

            double inactiveTime = (DateTime.Now - m_LastInteractionTime).TotalMilliseconds;
            if (inactiveTime >= HelperIdleDelay)
            {
                BoredHelper = true;
                m_LastInteractionTime = DateTime.Now;
                ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(HelperIdleDelay * 2), TriggerBoredHelper);
            }
            else
            {
                ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(HelperIdleDelay - (int)inactiveTime), TriggerBoredHelper);
            }
        }
    }
}
