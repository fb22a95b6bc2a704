using Consortium.Model.Engine;

namespace Mirelor.KidsWishlist.Api.Requests
{
    [ConsortiumRoute("/mail", "POST", "Send a moodboard email")]
    public class MailSendRequest
    {
        public string EmailAddress { get; set; }

        // Selected products for wishlist priority view/email
        public string[] PrioritisedProducts { get; set; }

        // Summary view wishlist (all added products including offline)
        public string[] Products { get; set; }

        // Wishlist screenshot
        public string Moodboard { get; set; }

        // User photo avatar
        public string Selfie { get; set; }

        // Helper photo avatar
        public string Helper { get; set; }

        // Existing wishlist name if applicable
        public string WishlistName { get; set; }

        // User declined offers
        public bool OptDontRecieveOffers { get; set; }

        // User declined email or phone offers from partners
        public bool OptDontShareDetails { get; set; }
    }
}
