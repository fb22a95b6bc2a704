/*
 * Describes a search GET whose route takes Brand and Type; the constructor presets Type to
 * "search", and it can be replaced before sending. The other properties hold the query, paging,
 * sort and price-range inputs.
 */
using Siesta;
using System;

namespace VALSANEX.Api.Requests
{
	[RestRoute("/search/{Brand}/{Type}", "GET")]
	[RestHeaderField("Accept", "application/vnd.homeretailgroup.search;version=1;format=xml")]
	public class VALSANEXSearchRequest : VALSANEXRequest
	{
		public VALSANEXSearchRequest() : base() { Type = "search";  }

		public string Type { get;set; }
		public string Query { get; set; }
		public int PageNumber { get; set; }
		public int PageSize { get; set; }
		public string Sort { get; set; }
		public float MinPrice { get; set; }
		public float MaxPrice { get; set; }
		public string PriceCut { get; set; }
		public string SeeAll { get; set; }
	}
}
