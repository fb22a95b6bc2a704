/*
 * Maps one price entry: type, currency and commentary type are attributes on the price element,
 * while Amount and Commentary are child elements.
 */
using System;
using System.Xml.Serialization;

namespace VALSANEX.Api.Models
{
	public class VALSANEXPrice
	{
		public VALSANEXPrice ()
		{
		}

		[XmlAttribute("type")]
		public string Type { get; set; }

		/// <summary>
		/// A missing Amount element leaves 0, and non-numeric text fails deserialization.
		/// </summary>
		[XmlElement("Amount")]
		public decimal Amount { get; set; }

		[XmlAttribute ("Amountcurrency")]
		public string Currency { get; set; }

		[XmlElement ("Commentary")]
		public string Commentary { get; set; }

		[XmlAttribute ("Commentarytype")]
		public string CommentaryType { get; set; }

		public override string ToString ()
		{
			return $"[VALSANEXPrice: Type={Type}, Amount={Amount}, Currency={Currency}, Commentary={Commentary}, CommentaryType={CommentaryType}]";
		}
	}
}
