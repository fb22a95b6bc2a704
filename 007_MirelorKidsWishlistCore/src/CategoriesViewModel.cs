/*
 * Runs a category browsing screen for the active wishlist. Init resets the paging state, starts
 * GetCategories without awaiting it, then builds the navigation buttons and starts the idle check.
 * GetCategories asks the "KWL" client for categories two levels deep and keeps those within the
 * price limit from settings. It passes each batch to AddCategories on the main thread, which
 * filters again and notifies the view. On coming back from another screen, OnEarlyReturn reloads
 * the list if the catalogue service asks for a clear, and OnReturn routes an action string to a
 * navigation handler.
 */
namespace Mirelor.KidsWishlist.Core
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using Mirelor.KidsWishlist.Api.Requests;
	using Mirelor.KidsWishlist.Api.Responses;
	using Mirelor.KidsWishlist.Shared.Extensions;
	using Mirelor.KidsWishlist.Shared.Models;
	using Siesta;
	using TinyIoC;
	using Consortium.Client.Core;
	using Category = Mirelor.KidsWishlist.Shared.Models.Category;
	using Product = Mirelor.KidsWishlist.Shared.Models.Product;

    public class CategoriesViewModel : KidsAppViewModel
    {
        /// <summary>
        /// Created by the factory under the "KWL" key; every category request in GetCategories goes
        /// through this client.
        /// </summary>
        private readonly SiestaClient m_kwlClient;
        private readonly WishlistService m_wishService;
        private readonly KWLCacheService m_cache;
        private readonly SettingsService m_settings;
        private readonly CatalogueService m_catalogue;
        private bool m_selfieLoading;
        private Wishlist m_info;

        private NavigationItem[] m_navigationItems;
        private List<Category> m_categories = new List<Category>();
        private readonly TimeSpan CacheDuration = TimeSpan.FromDays(2);
        private int? m_catalogueId;
        private int m_catIndex = 0;
        /// <summary>
        /// Size of the first request. Afterwards m_totalCats holds this value, so the next fetch
        /// with a catalogue id asks for 150 items in one request.
        /// </summary>
        private const int CAT_FETCH_COUNT = 150;
        /// <summary>
        /// Created fresh by Init and passed to each request; OnClose cancels it so an unfinished
        /// fetch is abandoned.
        /// </summary>
        private CancellationTokenSource m_pageLoadToken;
        /// <summary>
        /// Null or 0 means no fetch has finished yet and selects the first-page branch in
        /// GetCategories; any other value becomes the Count of the next full request.
        /// </summary>
        private int? m_totalCats;

        private HelperInfoService m_helperInfo = null;

        public CategoriesViewModel(Func<string, SiestaClient> factory, WishlistService wishService, HelperInfoService helperInfo, KWLCacheService cache, SettingsService settings, CatalogueService catalogue)
        {
            this.m_kwlClient = factory("KWL");
            this.m_wishService = wishService;
            this.m_helperInfo = helperInfo;
            this.m_cache = cache;
            this.m_settings = settings;
            this.m_catalogue = catalogue;
        }

        public bool SelfieLoading
        {
            get { return m_selfieLoading; }
            protected set
            {
                m_selfieLoading = value;
                RaisePropertyChanged(() => SelfieLoading);
            }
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

        /// <summary>
        /// Reads through m_info, so Info must be set first; Init and UpdateNavItems assign it
        /// before anything here reads Profile. The setter discards its value.
        /// </summary>
        public WishlistProfile Profile
        {
            get { return m_info.Profile; }
            set { }
        }

        public List<Category> Categories
        {
            get { return m_categories; }
            set
            {
                m_categories = value;
                RaisePropertyChanged(() => Categories);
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

        /// <summary>
        /// Looks up the colour by the profile's helper id; an id missing from HelperInfoService's
        /// table makes its dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public string HelperColor
        {
            get { return m_helperInfo.GetPrimaryColor(Info.Profile.Helper); }
        }

        #region Bored Helper
        /// <summary>
        /// Moved by ResetIdleTimer and by TriggerBoredHelper when it fires; idle time is measured
        /// from here in milliseconds against HelperIdleDelay.
        /// </summary>
        private DateTime m_LastInteractionTime = DateTime.Now;
        private int HelperIdleDelay = 5000;
        #endregion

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

        /// <summary>
        /// The token is created before GetCategories uses it. GetCategories is not awaited, so Init
        /// returns once the request is under way and categories arrive later through AddCategories.
        /// The new list is assigned to the field, not the property, so no notification is raised
        /// until the first batch arrives.
        /// </summary>
        public void Init()
        {
            Info = m_wishService.Active;
            m_catalogueId = null;
            m_catIndex = 0;
            m_categories = new List<Category>();
            m_pageLoadToken = new CancellationTokenSource();
            m_totalCats = null;
            GetCategories(m_pageLoadToken.Token);
            UpdateNavItems();

            // First idle check after 5000 ms; TriggerBoredHelper keeps scheduling itself from then
            // on.
            ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(HelperIdleDelay), TriggerBoredHelper);
        }

        /// <summary>
        /// Being async void, this cannot be awaited, so any exception is caught and logged here. On
        /// Android, Loading is raised before the list starts loading. When playSelfieGame is true,
        /// the selfie screen opens with SelfieLoading set until OnEarlyReturn clears it.
        /// </summary>
        public async void Init(bool playSelfieGame)
        {
            try
            {
                var device = TinyIoCContainer.Current.Resolve<IMobileDevice>();
                if (device.Platform == Platform.Android)
                    Loading = true;

                Init();
                if (playSelfieGame)
                {
                    SelfieLoading = true;
                    ShowViewModel<SelfieGameViewModel>();
                }
            }
            catch (Exception e)
            {
                LogUtility.Error(e);
            }
        }

        public void OnEarlyReturn()
        {
            SelfieLoading = false;
            Loading = false;
            // CheckClearCatalogue consumes the flag, so each clear request triggers one reload.
            // m_totalCats is not reset: after the first fetch it is 150, so with a catalogue id
            // the refetch asks for 150 items at once. The cleared list is only announced when
            // AddCategories raises its notification.
            if (CheckClearCatalogue())
            {
                m_categories.Clear();
                GetCategories(m_pageLoadToken.Token);
            }
            UpdateNavItems();
        }

        /// <summary>
        /// Rebuilt on each call so the profile button shows the name and photo of whichever
        /// wishlist is active now.
        /// </summary>
        private void UpdateNavItems()
        {
            Info = m_wishService.Active;
            NavigationItems = new NavigationItem[]
            {
                new NavigationItem(null, "btn_wishlist", OnMoodboard, NavigationAlignment.Right),
                new NavigationItem(null, "btn_back", OnClose, NavigationAlignment.Left),
                new ProfileNavigationItem(Profile.Name, Profile.PhotoUri, OnProfileSelect)
            };
        }

        public override void OnViewDidReturn(IConfiguration values)
        {
            base.OnViewDidReturn(values);
            string action = values.GetString("action");
        }

        /// <summary>
        /// Each known action is deferred through CallOnResume with its handler; any other string,
        /// null included, is only logged.
        /// </summary>
        public void OnReturn(string action)
        {
            LogUtility.Info("Return: " + action);
            switch (action)
            {
                case "wishlists":
                    CallOnResume(OnClose);
                    break;
                case "photobooth":
                    CallOnResume(OnSelfie);
                    break;
                case "parental":
                    CallOnResume(OnParental);
                    break;
                case "settings":
                    CallOnResume(OnSettings);
                    break;
            }
        }

        public void OnProfileSelect()
        {
            Audio.PlaySelect();
            ShowViewModel<SelfieGameViewModel>();
        }


		/// <summary>
		/// For each top-level category, its children and grandchildren are collected into one
		/// batch; the top-level entry itself is not added. A category is kept if its MinPrice is at
		/// or below PriceLimit, or if PriceLimit has reached PriceMax, which turns the filter off.
		/// With PriceLimit 20 and PriceMax 100, a category at 25 is dropped; with PriceLimit 100 it
		/// is kept. Exceptions are logged and swallowed, keeping batches already added.
		/// </summary>
		private async Task GetCategories(CancellationToken ct)
		{
                try
                {
                    var catalogueId = m_catalogue.Id;
                    if (catalogueId != null && m_totalCats != null && m_totalCats != 0)
                    {
                        var minPrice = (decimal)m_settings.PriceLimit;
                        LogUtility.Info("Min Price: " + minPrice);
                        var catRequest = new CategoriesRequest { CatalogueId = catalogueId, StartIndex = 0, Count = (int)m_totalCats, Depth = 2, WithTransform = false };
                        var catResponse = await m_kwlClient.GetAsync<CategoriesResponse>(catRequest, ct);
                        var result = catResponse.Content;
                        foreach (var resCategory in result.Categories)
                        {
                            var catItems = new List<Category>();
                            foreach (var cat in resCategory.Categories)
                            {
                                if (cat.MinPrice <= minPrice || m_settings.PriceLimit >= m_settings.PriceMax)
                                    catItems.Add(cat.ToCategory());
                                foreach (var nextCat in cat.Categories)
                                {
                                    if (nextCat.MinPrice <= minPrice || m_settings.PriceLimit >= m_settings.PriceMax)
                                        catItems.Add(nextCat.ToCategory());
                                }
                            }
                            // AddCategories changes the bound list and raises PropertyChanged, so
                            // it is handed to the main thread; one call per top-level category
                            // lets the view fill in step by step.
                            ThreadUtility.InvokeMain(() => AddCategories(catItems));
                        }
                        // The server's total replaces the requested count and becomes the Count of
                        // the next full request.
                        m_totalCats = result.Total;
                    }
                    else
                    {
                        bool wasQuerying = false;
                        var n = m_cache.PageCapacity;
                        var request = new CategoriesRequest { CatalogueId = catalogueId, StartIndex = 0, Count = CAT_FETCH_COUNT, Depth = 2, WithTransform = false };
                        var response = await m_kwlClient.GetAsync<CategoriesResponse>(request, ct);
                        var result = response.Content;
                        // The flush state is read before Set replaces the cached pages for the
                        // categories URL.
                        wasQuerying = m_cache.Pages.IsFlushed(Endpoints.Categories.Url());
                        m_cache.Pages.Set(Endpoints.Categories.Url(), result.ToStreamerPages(n));
                        foreach (var resCategory in result.Categories)
                        {
                            var catItems = new List<Category>();
                            foreach (var cat in resCategory.Categories)
                            {
                                if (cat.MinPrice <= (decimal)m_settings.PriceLimit || m_settings.PriceLimit >= m_settings.PriceMax)
                                    catItems.Add(cat.ToCategory());
                                foreach (var nextCat in cat.Categories)
                                {
                                    if (nextCat.MinPrice <= (decimal)m_settings.PriceLimit || m_settings.PriceLimit >= m_settings.PriceMax)
                                        catItems.Add(nextCat.ToCategory());
                                }
                            }
                            ThreadUtility.InvokeMain(() => AddCategories(catItems));
                        }
                        // Marks the first page as done, so the next call with a catalogue id takes
                        // the full-request branch.
                        m_totalCats = CAT_FETCH_COUNT;
                        BoredHelper = false;
                    }
                }
                catch(Exception ex)
                {
                    LogUtility.Error("Error getting categories: " + ex);
                }
		}

        /// <summary>
        /// Filters again with the settings as they are when this runs, appends to the existing
        /// list, and raises one Categories notification per batch, even for an empty batch.
        /// </summary>
        private void AddCategories(List<Category> categories)
        {
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].MinPrice <= (decimal)m_settings.PriceLimit || m_settings.PriceLimit >= m_settings.PriceMax)
                    m_categories.Add(categories[i]);
            }
            RaisePropertyChanged(() => Categories);
            return;
        }

        /// <summary>
        /// Read-and-reset: returns the stored flag and saves false, so a second call returns false
        /// until something sets it again.
        /// </summary>
        private bool CheckClearCatalogue()
        {
            var clearCat = m_catalogue.ClearCatalogue;
            m_catalogue.ClearCatalogue = false;
            m_catalogue.Save();
            return clearCat;
        }

        /// <summary>
        /// Records the selection with the category's name and id, then opens the products screen
        /// with the category as its parameter.
        /// </summary>
        public void OnCategorySelected(Category category)
        {
            Audio.PlaySelect();
            Analytics.TrackEvent("Category", "Select", category.Name, category.Id);
            ShowViewModel<ProductsViewModel>(category);
        }

        /// <summary>
        /// Cancels any pending category request before closing.
        /// </summary>
        public void OnClose()
        {
            if (m_pageLoadToken != null)
                m_pageLoadToken.Cancel();
            Audio.PlayClose();
            Close();
        }

        public void OnMoodboard()
        {
            Audio.PlaySelect();
            ShowViewModel<MoodboardViewModel>();
        }

        public void OnMenu()
        {
            ShowViewModel<MenuViewModel>(null, ViewShowType.Transition);
        }

        public void OnSelfie()
        {
            Audio.PlaySelect();
            ShowViewModel<SelfieGameViewModel>();
        }

        public void OnParental()
        {
            Audio.PlaySelect();
            ShowViewModel<ParentalGateViewModel>(null, ViewShowType.Transition);
        }

        public void OnSettings()
        {
            Audio.PlaySelect();
            ShowViewModel<SettingsViewModel>();
        }

        public void ResetIdleTimer()
        {
            m_LastInteractionTime = DateTime.Now;
        }

        /// <summary>
        /// Every path schedules another check. With HelperIdleDelay 5000, if the last interaction
        /// was 2000 ms ago the next check is in 3000 ms; if it was 6000 ms ago, BoredHelper is set,
        /// the clock restarts and the next check comes 10000 ms later.
        /// </summary>
        public void TriggerBoredHelper()
        {
            int inactiveTime = (int)(DateTime.Now - m_LastInteractionTime).TotalMilliseconds;
            if (inactiveTime >= HelperIdleDelay)
            {
                BoredHelper = true;
                m_LastInteractionTime = DateTime.Now;
                ScheduledTimer.CreateOneShot(System.TimeSpan.FromMilliseconds(HelperIdleDelay * 2), TriggerBoredHelper);
            }
            else
            {
                ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(HelperIdleDelay - inactiveTime), TriggerBoredHelper);
            }
        }

        public void OnPage()
		{
		}
    }
}
