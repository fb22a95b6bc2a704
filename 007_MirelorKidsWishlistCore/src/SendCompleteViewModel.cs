/*
 * Screen shown after a wishlist is sent, titled "SENT!". OnPlay closes with the return value
 * "selfie"; the other two buttons close with a click and no return value. Init must run to fill
 * SentAWishlist and Title.
 */
namespace Mirelor.KidsWishlist.Core
{
    public class SendCompleteViewModel : KidsAppViewModel
    {
        #region Declarations

        private readonly SharedAudio m_audio;
        private readonly SettingsService m_settings;

        #endregion

        #region Constructors, Destructors

        public SendCompleteViewModel(SharedAudio audio, SettingsService settings)
        {
            m_audio = audio;
            m_settings = settings;
        }

        #endregion

        #region Properties, Indexers

        public bool SentAWishlist { get; set; }

        public string Title { get; set; }

        #endregion

        #region Methods

        public void Init()
        {
            // True only when the stored flag is set and true. SendViewModel sets it to false on
            // the first successful send and to true on the second, so after the first send this is
            // false.
            this.SentAWishlist = m_settings.SentAWishlist != null && m_settings.SentAWishlist.Value == true;
            this.Title = "SENT!";
        }

        public void OnPlay()
        {
            m_audio.PlayClick();

            this.SetReturnParameters("selfie");    
            this.Close();
        }

        public void OnWishlists()
        {
            m_audio.PlayClick();
            this.Close();
        }

        public void OnClose()
        {
            m_audio.PlayClick();
            this.Close();
        }

        #endregion
    }
}
