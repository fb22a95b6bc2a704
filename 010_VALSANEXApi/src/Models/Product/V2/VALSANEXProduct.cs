/*
 * Maps one product element of the product-v2 XML schema for XmlSerializer and adds read-only
 * helpers that pick entries out of its description and media lists by their type or usage codes.
 * The helpers only read the deserialized arrays, so they reflect whatever those arrays hold when
 * called. A missing wrapper element leaves its array null, and each helper then returns null.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	[XmlTypeAttribute (AnonymousType = true, Namespace = "http://schemas.homeretailgroup.com/product-v2")]
	public class VALSANEXProduct
	{
		public VALSANEXProduct ()
		{
		}

		[XmlAttribute ("id")]
		public string Id { get;set; }

		[XmlElement ("Brand")]
		public string Brand { get;set; }

		[XmlArrayItem ("Description", IsNullable = false)]
		[XmlArray(Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName="DescriptionList")]
		public VALSANEXProductDescription[] Descriptions { get; set; }

		[XmlArray(Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName= "PurchasingOptions")]
		[XmlArrayItem("Option", IsNullable = false)]
		public VALSANEXProductOption[] PurchasingOptions { get; set; }

		[XmlArrayItem ("Price", Namespace="http://schemas.homeretailgroup.com/price", IsNullable = false)]
		[XmlArray (Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName="PricingInformation")]
		public VALSANEXPrice[] PricingInformation { get; set; }

		[XmlArray(Namespace="http://schemas.homeretailgroup.com/product-v2",ElementName="AssociatedMedia")]
		[XmlArrayItem("Content", IsNullable = false)]
		public VALSANEXProductMedia[] AssociatedMedia { get; set; }

		public override string ToString ()
		{
			StringBuilder stringResult = new StringBuilder ($"[VALSANEXSearchProductDto: Id={Id}");
			if (Descriptions != null)
				foreach (var desc in Descriptions)
					stringResult.Append ($"\n{desc}");

			if (PurchasingOptions != null)
				foreach (var desc in PurchasingOptions)
					stringResult.Append ($"\n{desc}");

			if (PricingInformation != null)
				foreach (var desc in PricingInformation)
					stringResult.Append ($"\n{desc}");

			if (AssociatedMedia != null)
				foreach (var desc in AssociatedMedia)
					stringResult.Append ($"\n{desc}");
			
			return stringResult.ToString ();
		}

		/// <summary>
		/// Takes the first media entry whose usage is the image code; Images returns every such
		/// entry in document order.
		/// </summary>
		public VALSANEXProductMedia MainImage =>
			AssociatedMedia?.FirstOrDefault (x => x.Usage == VALSANEXProductMedia.ImageUsage);

		public VALSANEXProductMedia[] Images =>
			AssociatedMedia?.Where (x => x.Usage == VALSANEXProductMedia.ImageUsage).ToArray ();

		/// <summary>
		/// Both lookups find the same first thumbnail entry, so its href attribute is preferred and
		/// its element text is the fallback; a later thumbnail is never consulted.
		/// </summary>
		public string ThumbnailUri =>
			AssociatedMedia?.FirstOrDefault (x => x.Usage == VALSANEXProductMedia.ThumbnailUsage)?.Href ??
			AssociatedMedia?.FirstOrDefault (x => x.Usage == VALSANEXProductMedia.ThumbnailUsage)?.Url;

		/// <summary>
		/// Gives null when there is no description list, an empty string when the list has no short
		/// entry, and otherwise the first short entry with HTML entities decoded, so "&amp;amp;"
		/// becomes "&amp;".
		/// </summary>
		public string ShortDescription {
			get {
				if (Descriptions == null)
					return null;

				var shortDesc = Descriptions.FirstOrDefault (x => x.Type == VALSANEXProductDescription.ShortDescType);
				return shortDesc != null ? WebUtility.HtmlDecode (shortDesc.Description) : string.Empty;
			}
		}

		public string LongDescription {
			get {
				if (Descriptions == null)
					return null;

				// Follows the same null and empty rules as ShortDescription, but URL-decodes the
				// text instead.
				var longDesc = Descriptions.FirstOrDefault (x => x.Type == VALSANEXProductDescription.LongDescType);
				return longDesc != null ? WebUtility.UrlDecode (longDesc.Description) : string.Empty;
			}
		}
	}
}
