/*
 * Describes a GET of one product that asks for version-2 XML; the route placeholders share their
 * names with the Brand and ProductId properties.
 */
using Siesta;

namespace VALSANEX.Api.Requests
{
	[RestRoute("/product/{Brand}/{ProductId}", "GET")]
	[RestHeaderField("Accept", "application/vnd.homeretailgroup.product;version=2;format=xml")]
	public class VALSANEXProductRequest : VALSANEXRequest
	{
		public VALSANEXProductRequest(string id, string apiKey, string brand = "mirelor")
		{
			ProductId = id;
			Brand = brand;
			this.apiKey = apiKey;
		}

		public string ProductId { get; set; }
	}
}
