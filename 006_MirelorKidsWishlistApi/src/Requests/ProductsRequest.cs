/*
 * Query parameters for the paged GET /products route, which selects a single category.
 */
using Consortium.Model.Engine;

namespace Mirelor.KidsWishlist.Api.Requests
{
    [ConsortiumRoute("/products", "GET", "Get a paged list of products for the specified category")]
    public class ProductsRequest
    {
        public int StartIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Not nullable, so it reads as 0 when omitted, while CatalogueId and MaxPrice below stay
        /// null.
        /// </summary>
        public int CatagoryId { get; set; }
        public int? CatalogueId { get; set; }
        public decimal? MaxPrice { get; set; }
        public bool Withprice { get; set; }
        public bool WithPrices { get; set; }
    }
}
