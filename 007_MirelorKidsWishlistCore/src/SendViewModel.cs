/*
 * Sends the active wishlist by mail as soon as the view opens. It builds a MailSendRequest from
 * the settings and the active wishlist, posts it through the client returned by the factory, and
 * closes with "complete" or "failed". The screenshot and, if present, the profile photo are XORed
 * with a fixed key and Base64-encoded into the request. A successful send also advances the stored
 * SentAWishlist flag.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System;
    using System.Linq;
    using Api.Requests;
    using Consortium.Client.Core;
    using Siesta;
    using System.Text;
    using System.Threading.Tasks;

    public class SendViewModel : KidsAppViewModel
    {
        #region Declarations

        private readonly WishlistService m_wishlistService;
        private readonly SettingsService m_settingsService;
        private readonly SiestaClient m_siestaClient;
        private readonly IScreenshotService m_screenshotService;
        private readonly SharedAudio m_audio;
        private readonly FileService m_file;

        #endregion

        #region Constructors

        public SendViewModel(WishlistService wishlist, SettingsService settings, System.Func<string, SiestaClient> factory, IScreenshotService screenshot, SharedAudio audio, FileService file)
        {
            m_wishlistService = wishlist;
            m_settingsService = settings;
            m_siestaClient = factory("KWL");
            m_screenshotService = screenshot;
            m_audio = audio;
            m_file = file;
        }

        #endregion

        #region Methods

        public override void OnViewOpened()
        {
            base.OnViewOpened();

            // async void, so the view opens without waiting; the result arrives later through
            // Close.
            TriggerRequest();
        }

        private async void TriggerRequest()
        {
            var mailReq = new MailSendRequest();
            mailReq.EmailAddress = m_settingsService.SendMail;
            mailReq.Helper = m_wishlistService.Active.Profile.Helper;
            mailReq.WishlistName = m_wishlistService.Active.Profile.Name;
            mailReq.OptDontRecieveOffers = m_settingsService.OptDontRecieveOffers;
            mailReq.OptDontShareDetails = m_settingsService.OptDontShareDetails;
            var products = m_wishlistService.GetProducts();

            // Favourited products go to the prioritised list and the rest to the normal list, so
            // each product appears in exactly one of them.
            mailReq.PrioritisedProducts =
                products.Where(x => x.IsFavourited).Select(y => y.ProductId).ToArray();
            mailReq.Products =
                products.Where(x => x.IsFavourited == false).Select(y => y.ProductId).ToArray();
            // XORImage changes the screenshot's byte array in place before it is encoded.
            var ms = XORImage(m_screenshotService.Image);
            mailReq.Moodboard = Convert.ToBase64String(ms);

            // The selfie is attached only when a photo URI is set and reading it yields bytes.
            if (m_wishlistService.Active.Profile.PhotoUri != null)
            {
                var photoB = m_file.ReadBytes(m_wishlistService.Active.Profile.PhotoUri);
                if (photoB != null)
                {
                    var selfie = XORImage(photoB);
                    mailReq.Selfie = Convert.ToBase64String(selfie);
                }
            }
            Logger.Info(mailReq.Moodboard);

            var reply = await m_siestaClient.Post<string>(mailReq);
            // Waits a further three seconds after the reply, whether it succeeded or not, before
            // closing.
            await Task.Delay(3000);
            // Success needs a successful reply whose text contains "success". Anything else,
            // including a null body, counts as failed.
            if (reply.Success && reply.Object != null && reply.Object.Contains("success"))
            {
                m_audio.PlayClick();

                // The first success moves the flag from null to false and the second from false to
                // true; later successes leave it true.
                if (m_settingsService.SentAWishlist == null)
                {
                    m_settingsService.SentAWishlist = false;
                    m_settingsService.Save();
                }
                else if (m_settingsService.SentAWishlist.Value == false)
                {
                    m_settingsService.SentAWishlist = true;
                    m_settingsService.Save();
                }
                
                SetReturnParameters("complete");
                Close();
            }
            else
            {
                m_audio.PlayClick();
                this.SetReturnParameters("failed");
                Close();
            }

        }

        /// <summary>
        /// Applies the key byte by byte in place, repeating it every key-length bytes: with a
        /// 10-byte key, byte 12 uses key byte 2. Applying it twice restores the input, and the
        /// returned array is the one passed in.
        /// </summary>
        private byte[] XORImage(byte[] image)
        {
            byte[] key = Encoding.UTF8.GetBytes("he!!0w0RLD");
            for (int c = 0; c < image.Length; c++)
            {
                image[c] ^= key[c % key.Length];
            }
            return image;
        }

        #endregion

        
    }
}
