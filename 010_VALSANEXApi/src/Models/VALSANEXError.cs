/*
 * Maps an Error element in the response namespace. Code and Message have no XML attributes, so
 * XmlSerializer reads them as child elements named after the properties.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models
{
	[XmlRoot(ElementName = "Error", Namespace = "http://schemas.homeretailgroup.com/response", IsNullable = false)]
	[XmlTypeAttribute(Namespace = "http://schemas.homeretailgroup.com/response", AnonymousType = true, TypeName = "Error")]
	public class VALSANEXError
	{
		public VALSANEXError () { }

		public uint Code { get; set; }

		public string Message { get; set; }

		[XmlArray (ElementName = "Examples")]
		[XmlArrayItem("Example", IsNullable = false)]
		public string [] Examples { get; set; }

		/// <summary>
		/// Picks one of four layouts by whether Message is empty and Examples is null. For example,
		/// Code 404 with Message "Not found" and no Examples gives "VALSANEXError: 404 Not found";
		/// when Examples exist, each one goes on its own tab-indented line.
		/// </summary>
		public override string ToString ()
		{
			if (string.IsNullOrEmpty (Message) && Examples == null)
				return $"VALSANEXError: {Code}";

			if (Examples == null)
				return $"VALSANEXError: {Code} {Message}";

			if (string.IsNullOrEmpty (Message))
				return $"VALSANEXError: {Code}\nExamples:-\n\t{string.Join ("\n\t", Examples)}\n";

			return $"VALSANEXError: {Code} {Message}\nExamples:-\n\t{string.Join ("\n\t", Examples)}\n"; 
		}
	}
}
