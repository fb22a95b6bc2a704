/*
 * Confirmation screen before a wishlist is sent. Confirming plays a click and closes the screen
 * with the return value "send". Closing plays the close sound and returns nothing.
 */
namespace Mirelor.KidsWishlist.Core
{
    public class ConfirmSendViewModel : KidsAppViewModel
    {
        #region Declarations

        private readonly SharedAudio m_audio;

        #endregion

        #region Constructors, Destructors

        public ConfirmSendViewModel(SharedAudio audio)
        {
            m_audio = audio;
        }

        #endregion

        #region Methods

        public void Init()
        {}

        public void OnConfirm()
        {
            m_audio.PlayClick();

            // The return value is set before Close, so the screen closes carrying "send".
            this.SetReturnParameters("send");
            this.Close();
        }

        public void OnClose()
        {
            m_audio.PlayClose();
            this.Close();
        }

        #endregion
    }
}
