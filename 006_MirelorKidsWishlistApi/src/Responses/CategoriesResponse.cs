/*
 * One page of categories with its start index, fetched count, overall Total and catalogue Id.
 */
using Mirelor.KidsWishlist.Api.Models;

namespace Mirelor.KidsWishlist.Api.Responses
{
    public class CategoriesResponse
    {
        public int StartIndex { get; set; }
        public int FetchCount { get; set; }
        public int Total { get; set; }
        public int CatalogueId { get; set; }
        public KWLCategory[] Categories { get; set; }
    }
}
