/*
 * Category record with display data, a price range, flags and nested child categories forming a
 * tree.
 */
namespace Mirelor.KidsWishlist.Api.Models
{
    public class KWLCategory : KWLModelBase
    {
        public int CatalogueId { get; set; }
        public string Name { get; set; }
        public string HexColor { get; set; }
        public string Icon { get; set; }
        public int OrderIndex { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal MinPrice { get; set; }
        public bool Include { get; set; }
        public bool IsVisibleToCustomers { get; set; }
        public int Level { get; set; }
        public string OriginalId { get; set; }
        /// <summary>
        /// Starts empty rather than null, so callers can enumerate the children of a freshly built
        /// category.
        /// </summary>
        public KWLCategory[] Categories { get; set; } = new KWLCategory[0];
    }
}
