/*
 * Drives the start screen: the constructor allows skipping once onboarding has been seen and
 * starts the looping music when the Music setting is on. OnStart stops the intro movie, then
 * routes to onboarding on a first run or to the wishlist picker afterwards, with the saved
 * OnBoardingShown setting choosing the route.
 */
using System.Linq.Expressions;

namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    public class HomeViewModel : ConsortiumViewModel
    {
        private readonly SharedAudio m_audio;
        private readonly SettingsService m_settings;
        private readonly WishlistService m_wishlistService;

        /// <summary>
        /// When true, every start goes to onboarding, but the wishlist directory is still cleared
        /// only on a real first run.
        /// </summary>
        private bool AlwaysFirstRun = false;

        private bool _StopMovie;

        public HomeViewModel(
            SharedAudio audio, 
            SettingsService settings, 
            WishlistService wishlistService)
        {
            m_audio = audio;
            m_settings = settings;
            m_wishlistService = wishlistService;

            if (m_settings.OnBoardingShown)
            {
                this.CanSkip = true;
            }

            if (m_settings.Music)
            {
                // Plays Music directly, so the counter shared by StartBackgroundMusic and
                // PauseBackgroundMusic is not changed.
                audio.Music.Play();
            }
        }

        public bool CanSkip { get; set; }

        public bool StopMovie
        {
            get
            {
                return this._StopMovie;
            }

            set
            {
                this._StopMovie = value;
                this.RaisePropertyChanged(() => this.StopMovie);
            }
        }

        public void OnStart()
        {
            this.m_audio.PlaySelect();
            this.StopMovie = true;

            if (this.AlwaysFirstRun || !this.m_settings.OnBoardingShown)
            {
                if (!this.m_settings.OnBoardingShown)
                {
                    // Runs only while OnBoardingShown is still false, so saved wishlists survive
                    // AlwaysFirstRun replays.
                    this.m_wishlistService.ClearWishlistDirectory();
                }

                this.ShowViewModel<OnBoardingViewModel>(false);
                this.m_settings.OnBoardingShown = true;
                this.m_settings.Save();
            }
            else
            {
                this.ShowViewModel<ListSelectViewModel>();
            }
        }
    }
}
