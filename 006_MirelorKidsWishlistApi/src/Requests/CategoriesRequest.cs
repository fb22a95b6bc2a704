/*
 * Query parameters for the paged GET /categories route that the attribute declares.
 */
using Consortium.Model.Engine;

namespace Mirelor.KidsWishlist.Api.Requests
{
    [ConsortiumRoute("/categories", "GET", "Get a paged list of categories")]
    public class CategoriesRequest
    {
        public int StartIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Nullable, so an omitted catalogue or price bound stays null instead of becoming 0.
        /// </summary>
        public int? CatalogueId { get; set; }
        public decimal? MaxPrice { get; set; }
        public decimal? MinPrice { get; set; }
        public int Depth { get; set; }
        public bool WithTransform { get; set; }
    }
}
