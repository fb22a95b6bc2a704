/*
 * Error screen that shows a title and can offer a retry. Init stores the title and an optional
 * retry value. OnRetry closes with that value as the return parameter, or with none when it is
 * empty. OnClose only plays the close sound and closes.
 */
namespace Mirelor.KidsWishlist.Core
{
    public class ErrorViewModel : KidsAppViewModel
    {
        #region Declarations

        private readonly SharedAudio m_audio;
        /// <summary>
        /// Starts empty, so retrying before Init closes without a return parameter.
        /// </summary>
        private string m_retry = string.Empty;

        #endregion

        #region Constructors, Destructors

        public ErrorViewModel(SharedAudio audio)
        {
            m_audio = audio;
        }

        #endregion

        #region Properties, Indexers

        public string ErrorTitle { get; set; }

        #endregion

        #region Methods

        public void Init(string error, string retry)
        {
            this.ErrorTitle = error;
            m_retry = retry;
        }

        public void OnRetry()
        {
            m_audio.PlayClick();

            // A null or empty retry value makes Retry behave like a plain close, apart from the
            // click sound.
            if (!string.IsNullOrEmpty(m_retry))
            {
                this.SetReturnParameters(m_retry);
            }
           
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
