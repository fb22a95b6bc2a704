/*
 * Root of a search response: the paging counters are attributes, matched products and categories
 * arrive in product-v2 wrapper lists, and the current sort sits under Options. It reuses the
 * product model classes, so a product found by search has the same shape as one fetched on its
 * own.
 */
using System.Xml.Serialization;
using VALSANEX.Api.Models.Product.V2;

namespace VALSANEX.Api.Models.Search
{
	[XmlTypeAttribute (AnonymousType = true, Namespace = "http://schemas.homeretailgroup.com/search", TypeName = "Search")]
	[XmlRoot (Namespace = "http://schemas.homeretailgroup.com/search", IsNullable = false)]
	public class VALSANEXSearch
	{
		public VALSANEXSearch ()
		{
		}

		/// <summary>
		/// All counters are unsigned, so a negative attribute value fails deserialization rather
		/// than being read.
		/// </summary>
		[XmlAttribute("totalResults")]
		public uint TotalResults { get; set; }

		[XmlAttribute("resultsPage")]
		public uint PageResult { get; set; }

		[XmlAttribute("pageCount")]
		public uint PageCount { get; set; }

		[XmlAttribute("position")]
		public uint Position { get; set; }
		
		[XmlArray(Namespace = "http://schemas.homeretailgroup.com/product-v2", ElementName = "ProductList")]
		[XmlArrayItem("Product", IsNullable = false)]
		public VALSANEXProduct[] ProductList { get; set; }

		[XmlElement("Options", Namespace="http://schemas.homeretailgroup.com/search", ElementName = "Options")]
		public VALSANEXSearchOptions Options { get; set; }

		[XmlArray(Namespace = "http://schemas.homeretailgroup.com/product-v2", ElementName = "ProductCategoryList")]
		[XmlArrayItem("ProductCategory", IsNullable = false)]
		public VALSANEXProductCategory[] ProductCategoryList { get;set; }
	}
}
