/*
 * Product record with a string MirelorId beside the inherited integer Id, plus category, ordering,
 * description, price and thumbnail.
 */
namespace Mirelor.KidsWishlist.Api.Models
{
    public class KWLProduct : KWLModelBase
    {
        public string MirelorId { get; set; }
        public int CategoryId { get; set; }
        public int OrderIndex { get; set; }
        public string ShortDesc { get; set; }
        public decimal Price { get; set; }
        public string ThumbnailUri { get; set; }
    }
}
