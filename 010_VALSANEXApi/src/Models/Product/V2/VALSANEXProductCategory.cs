/*
 * Maps a product category element: id and brand come from attributes, while media and descriptions
 * come from wrapper lists shaped like those on VALSANEXProduct, with no helpers to select entries.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	[XmlTypeAttribute (AnonymousType = true, Namespace = "http://schemas.homeretailgroup.com/product-v2")]
	public class VALSANEXProductCategory
	{
		public VALSANEXProductCategory ()
		{
		}

		[XmlAttribute ("id")]
		public string Id { get; set; }

		[XmlAttribute ("brand")]
		public string Brand { get; set; }

		[XmlArray(Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName="AssociatedMedia")]
		[XmlArrayItem ("Content", IsNullable = false)]
		public VALSANEXProductMedia[] AssociatedMedia { get; set; }

		[XmlArray(Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName="DescriptionList")]
		[XmlArrayItem ("Description", IsNullable = false)]
		public VALSANEXProductDescription[] Descriptions { get; set; }
	}
}
