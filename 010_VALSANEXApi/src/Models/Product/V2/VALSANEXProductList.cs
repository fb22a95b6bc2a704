/*
 * Root for a response whose top element is ProductList in the product-v2 namespace; Product
 * children sit directly under the root and fill the array with no extra wrapper element.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	[XmlRootAttribute (Namespace = "http://schemas.homeretailgroup.com/product-v2", IsNullable = false, ElementName = "ProductList")]
	[XmlTypeAttribute (AnonymousType = true, Namespace = "http://schemas.homeretailgroup.com/product-v2", TypeName = "ProductList")]
	public class VALSANEXProductList
	{
		public VALSANEXProductList ()
		{
		}

		[XmlElementAttribute(ElementName = "Product")]
		public VALSANEXProduct[] Products { get;set; }
	}
}
