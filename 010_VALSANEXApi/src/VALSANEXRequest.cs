/*
 * Base for the requests here, holding the brand and API key they share.
 */
using Siesta;

namespace VALSANEX.Api
{
	public class VALSANEXRequest
	{
		public VALSANEXRequest() {}

		public string Brand { get; set; }
		public string apiKey { get; set; }
	}
}
