/*
 * Searches within one category: the route fixes the brand segment and adds Category, keeping all
 * the base search parameters.
 */
using Siesta;

namespace VALSANEX.Api.Requests
{
	[RestRoute("/search/mirelor/{type}/{Category}")]
	[RestHeaderField("Accept", "application/vnd.homeretailgroup.search;version=1;format=xml")]
	public class VALSANEXSearchCategoryRequest : VALSANEXSearchRequest
	{
		public VALSANEXSearchCategoryRequest() : base() {  }
		public string Category { get; set; }
	}
}
