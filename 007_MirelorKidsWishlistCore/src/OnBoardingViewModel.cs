/*
 * Drives the onboarding tutorial. Init builds three fixed pages, records where leaving should go
 * and starts a background category fetch. OnNext, OnPrevious and OnSelectMedia then move
 * PageIndex, and its setter recomputes the close and previous button flags. Leaving from either
 * end goes through OnExit, which either closes the view (when opened with closeOnExit) or moves on
 * to list selection. The settings page leads to a parental gate, and a "settings" result passed to
 * OnReturn opens settings through the base class resume handling. The category fetch adds the
 * first page of categories to the shared catalogue and records the root category id.
 */
using System;
using System.Net;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siesta;
using Consortium.Client.Core;
using Mirelor.KidsWishlist.Shared;
using Mirelor.KidsWishlist.Api;
using Mirelor.KidsWishlist.Api.Responses;

namespace Mirelor.KidsWishlist.Core
{
    /// <summary>
    /// One tutorial page as the view shows it; in Init only the last page sets SettingsButton.
    /// </summary>
    public class OnBoardingModel
    {
        public OnBoardingModel()
        {
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public string SubText { get; set; }

        public bool SettingsButton { get; set; }
    }

    public class OnBoardingViewModel : KidsAppViewModel
    {
        #region Data

        private readonly SharedAudio m_audio;
        private readonly SettingsService m_settingsService;
        private readonly KWLCacheService m_cache;
        private readonly CatalogueService m_catalogue;
        private readonly SiestaClient m_kwlClient;

        /// <summary>
        /// How long the category response may be served from cache before GetCategories has to go
        /// back to the network.
        /// </summary>
        private readonly TimeSpan CacheDuration = TimeSpan.FromDays(2);

        /// <summary>
        /// Set by Init. When true, leaving closes this view instead of opening list selection, and
        /// the previous button stays visible on the first page.
        /// </summary>
        private bool m_closeOnExit;

        private const int m_emailIndex = 1;

        /// <summary>
        /// Starts at 3, but Init overwrites it with the number of pages it builds, so navigation
        /// always follows OnBoardingImages.
        /// </summary>
        public int PageTotal { get; set; } = 3; //Change amount on tutorial pages

        private int m_pageIndex;
        private OnBoardingModel[] m_images;
        private bool m_HideCloseButton = true;
        private bool m_showPrevious = true;

        /// <summary>
        /// Root category id from the first category page. It stays null until GetCategories finds a
        /// root whose OriginalId parses as an integer.
        /// </summary>
        private int? m_catalogueId;
        /// <summary>
        /// Offset sent as the start parameter. Init resets it to 0, and only at 0 is the root
        /// category looked up.
        /// </summary>
        private int m_catIndex;
        private const int CAT_FETCH_COUNT = 150;
        /// <summary>
        /// Created fresh by each Init; its token is handed to the background category request.
        /// </summary>
        private CancellationTokenSource m_pageLoadToken;

        #endregion

        public OnBoardingViewModel(SharedAudio audio, SettingsService settingsService, KWLCacheService cache, CatalogueService catalogue, Func<string, SiestaClient> factory)
        {
            m_audio = audio;
            m_settingsService = settingsService;
            m_cache = cache;
            m_catalogue = catalogue;
            m_kwlClient = factory("KWL");
        }

        public int PageIndex
        {
            get { return m_pageIndex; }
            set
            {
                m_pageIndex = value;
                RaisePropertyChanged(() => PageIndex);
                
                // The close button is hidden on every page but the last; with three pages, indexes
                // 0 and 1 hide it and index 2 shows it.
                HideCloseButton = PageIndex < PageTotal -1;
                // Previous is hidden only on the first page of a flow that does not close on exit,
                // because OnPrevious there would leave to list selection.
                ShowPrevious = PageIndex != 0 || m_closeOnExit;
            }
        }

        public OnBoardingModel[] OnBoardingImages
        {
            get { return m_images; }
            set
            {
                m_images = value;
                RaisePropertyChanged(() => OnBoardingImages);
            }
        }

        public bool HideCloseButton
        {
            get { return m_HideCloseButton; }
            set
            {
                m_HideCloseButton = value;
                RaisePropertyChanged(() => HideCloseButton);
            }
        }

        public bool ShowPrevious
        {
            get { return m_showPrevious; }
            set
            {
                m_showPrevious = value;
                RaisePropertyChanged(() => ShowPrevious);
            }
        }

        /// <summary>
        /// Called from before view show
        /// </summary>
        /// <param name="closeOnExit"></param>
        public void Init(bool closeOnExit)
        {
            // Save
            m_closeOnExit = closeOnExit;

            // Just set the progress steps
            OnBoardingImages = new OnBoardingModel[]
            {
                new OnBoardingModel
                {
                    // Three fixed pages; the last one carries SettingsButton.
                    Name = "onboarding_wishlists",
                    Title = "WELCOME",
                    SubText = "Create and decorate wishlists with drawings, stickers and hearts for your favourites",
                },
                new OnBoardingModel
                {
                    Name = "onboarding_selfie",
                    Title = "LET'S PLAY DRESS-UP",
                    SubText = "Decorate your selfie with festive stickers in the photobooth game",
                },
                new OnBoardingModel
                {
                    Name = "onboarding_settings",
                    Title = "GROWN-UP SETTINGS",
                    SubText = "Set price and quantity limits \nSend your list by email",
                    SettingsButton = true,
                },
            };

            // Keeps PageTotal equal to the page count, so OnNext and the close button rule find
            // the real last page.
            PageTotal = OnBoardingImages.Length;

            // Set directly because PageIndex is not assigned here, so its setter has not yet run
            // for the first page.
            ShowPrevious = m_closeOnExit;

            // Reset the category paging, so the next fetch starts at offset 0 and looks up the
            // root category again.
            m_catalogueId = null;
            m_catIndex = 0;

            // The fetch below is started without awaiting, so Init returns before any categories
            // arrive.
            m_pageLoadToken = new CancellationTokenSource();

            // Categories to build up our cache with
            _ = GetCategories(m_pageLoadToken.Token);
        }

        /// <summary>
        /// Leave the onboarding
        /// </summary>
        public void OnExit()
        {
            // With closeOnExit the view closes with the close sound; otherwise the select sound
            // plays and list selection is shown.
            if (m_closeOnExit)
            {
                Audio.PlayClose();

                Close();
            }
            else
            {
                Audio.PlaySelect();

                ShowViewModel<ListSelectViewModel>();
            }
        }

        /// <summary>
        /// Check if the user really is a parent
        /// </summary>
        public void OnShowSettings()
        {
            m_audio.Laugh.Play();

            // With closeOnExit the view closes instead of opening the parental gate, which is
            // otherwise shown modally with no parameters.
            if (m_closeOnExit)
            {
                Close();
            }
            else
            {
                ShowViewModel<ParentalGateViewModel>(null, ViewShowType.Modal, null);
            }
        }

        /// <summary>
        /// On return handler
        /// </summary>
        public void OnReturn(string action)
        {
            // Only the "settings" action is handled; any other value, including null, is ignored.
            if (action == "settings")
            {
                // Through the base class, Android stores OnSettings and runs it once on the next
                // OnResume, while other platforms open settings at once.
                CallOnResume(OnSettings);
            }
        }

        /// <summary>
        /// Settings handler
        /// </summary>
        public void OnSettings()
        {
            ShowViewModel<SettingsViewModel>();
        }

        /// <summary>
        /// Select an onboarding page
        /// </summary>
        public void OnSelectMedia(OnBoardingModel Image)
        {
            // Matches by reference, so only an instance taken from OnBoardingImages is found; an
            // unknown page leaves PageIndex unchanged.
            for (int i = 0; i < OnBoardingImages.Length; i++)
            {
                if (OnBoardingImages[i] == Image)
                {
                    PageIndex = i;
                    break;
                }
            }
        }

        public void OnNext()
        {
            // Going forward from the last page leaves onboarding; with three pages that is index
            // 2.
            if (PageIndex == PageTotal - 1) //If it's the last page, exit
                OnExit();
            else
                PageIndex++;
        }

        public void OnPrevious()
        {
            // Going back from the first page also leaves through OnExit.
            if (PageIndex == 0) //If it's the first page, exit
                OnExit();
            else
                PageIndex--;
        }

        private async Task GetCategories(CancellationToken ct)
        {
            // With m_catIndex at 0 this asks for the first 150 categories.
            string catUri = $"KWL://categories?start={m_catIndex}&pageSize={CAT_FETCH_COUNT}";

            var req = m_kwlClient.CreateRequest(catUri);
            // Only 200 and 304 responses are used. On the first page, the first included,
            // customer-visible level 0 category is taken as root (First throws if none exists),
            // and its OriginalId is kept only if it parses as an integer. Every returned category
            // is then added to the catalogue.
            var resp = await req.CacheFor(CacheDuration, CacheMode.CacheOrNetworkDeferred).GetAsync<CategoriesResponse>(ct);
            // 200 = New data, 304 = cached
            if (resp.Response.StatusCode == HttpStatusCode.OK || resp.Response.StatusCode == HttpStatusCode.NotModified)
            {
                // The catalog
                if (m_catIndex == 0)
                {
                    // We need to find the Rootcategory id (category 0 is the root)
                    var rootCat = resp.Content.Categories.First(x => x.Include && x.IsVisibleToCustomers && x.Level == 0);

                    // We need to make sure its a valid id
                    if (int.TryParse(rootCat.OriginalId, out int id))
                    {
                        // Now the categories are cached we can build the cache
                        m_catalogueId = id;
                    }
                }

                // Add to catalogue
                m_catalogue.AddCategories(resp.Content.Categories);
            }
        }
    }
}
