/*
 * Holds one description entry: the type attribute says which kind it is, matched against the
 * constants below, and the element text is the description itself.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	public class VALSANEXProductDescription
	{
		public VALSANEXProductDescription ()
		{
		}

		public const string ShortDescType = "short";
		public const string LongDescType = "long";
		public const string LongHTMLDescType = "longHtml";

		[XmlAttributeAttribute("type")]
		public string Type { get;set; }

		[XmlTextAttribute]
		public string Description { get; set; }

		public override string ToString ()
		{
			return $"[HGRSearchDescription: Type={Type}, Description={Description}]";
		}
	}
}
