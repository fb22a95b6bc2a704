/*
 * Maps one purchasing Option entry: a type attribute plus a Commentary child element, printed by
 * ToString when a product is printed.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	public class VALSANEXProductOption
	{
		public VALSANEXProductOption ()
		{
		}

		[XmlAttributeAttribute("type")]
		public string Type { get;set; }

		[XmlElementAttribute ("Commentary")]
		public string Commentary { get;set; }

		public override string ToString ()
		{
			return $"[VALSANEXSearchProductOption: Type={Type}, Commentary={Commentary}]";
		}
	}
}
