/*
 * Screen shown when no email address is available. OnSettings plays a click and closes with the
 * return value "gate". OnClose plays the close sound and closes with no return value.
 */
namespace Mirelor.KidsWishlist.Core
{
    public class NoEmailViewModel : KidsAppViewModel
    {
        #region Declarations

        private readonly SharedAudio m_audio;

        #endregion

        #region Constructors, Destructors

        public NoEmailViewModel(SharedAudio audio)
        {
            m_audio = audio;
        }

        #endregion

        #region Methods

        public void Init()
        { }

        public void OnSettings()
        {
            m_audio.PlayClick();

            this.SetReturnParameters("gate");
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
