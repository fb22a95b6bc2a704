/*
 * Describes one entry of an AssociatedMedia list: attributes give its index, MIME type, usage,
 * href and provider, and the element text holds a URL. VALSANEXProduct compares Usage against the
 * usage constants below to find images and thumbnails.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Product.V2
{
	public class VALSANEXProductMedia
	{
		public const string JpegType = "image/jpeg";
		public const string ImageUsage = "image";
		public const string MediumImageUsage = "mediumimage";
		public const string LargeImageUsage = "largeimage";
		public const string ThumbnailUsage = "thumbnail";

		public const string Scene7Provider = "Scene7";
		public const string VALSANEXProvider = "Home Retail Group";

		public VALSANEXProductMedia ()
		{
		}
		
		/// <summary>
		/// Index is unsigned, so a negative value in the XML fails deserialization.
		/// </summary>
		[XmlAttribute ("index")]
		public uint Index { get;set; }

		[XmlAttribute ("type")]
		public string Type { get;set; }

		[XmlAttribute ("usage")]
		public string Usage { get;set; }

		[XmlAttribute ("href")]
		public string Href { get;set; }

		[XmlText]
		public string Url { get;set; }

		[XmlAttribute ("provider")]
		public string Provider { get;set; }
		

		public override string ToString ()
		{
			return $"[VALSANEXMedia: Index={Index}, Type={Type}, Usage={Usage}, Href={Href}, Url={Url}, Provider={Provider}]";
		}
	}
}
