/*
 * Main menu. Each button closes the menu with a string return parameter naming the next
 * destination: "wishlists", "photobooth" or "parental"; a plain close returns none. The photobooth
 * option is enabled only when the active wishlist has a LastSent value.
 */
namespace Mirelor.KidsWishlist.Core
{
    using Consortium.Client.Core;

    public class MenuViewModel : ConsortiumViewModel
    {
        #region Declarations

        private readonly SharedAudio m_audio;
        private readonly SettingsService m_settings;

        private bool m_photoboothEnabled;

        #endregion

        #region Constructors, Destructors

        public MenuViewModel(SharedAudio audio, SettingsService settings, WishlistService wishlist)
        {
            m_audio = audio;
            m_settings = settings;

            // Reads WishlistService.Active, so an active wishlist must exist when the menu is
            // built.
            this.PhotoboothEnabled = wishlist.Active.LastSent != null;
        }

        #endregion

        #region Properties, Indexers

        public bool PhotoboothEnabled
        {
            get { return m_photoboothEnabled; }
            set
            {
                m_photoboothEnabled = value;
                this.RaisePropertyChanged(() => this.PhotoboothEnabled);
            }
        }

        #endregion

        #region Methods

        public void OnClose()
        {
            this.Close();
        }

        public void OnWishlist()
        {
            // The return parameter is set before Close, so the menu closes carrying the
            // destination.
            this.SetReturnParameters(new ReturnParameter<string>("wishlists"));
            this.Close();
        }

        public void OnPhotobooth()
        {
            this.SetReturnParameters(new ReturnParameter<string>("photobooth"));
            this.Close();
        }

        public void OnSettings()
        {
            // Settings is reached through the "parental" destination rather than directly.
            this.SetReturnParameters(new ReturnParameter<string>("parental"));
            this.Close();
        }

        #endregion
    }
}
