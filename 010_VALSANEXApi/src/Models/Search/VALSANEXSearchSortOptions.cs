/*
 * Keeps the Option text under Sort as the current sort, unparsed.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Search
{
	public class VALSANEXSearchSortOptions
	{
		public VALSANEXSearchSortOptions ()
		{
		}

		[XmlElement("Option")]
		public string CurrentOption { get;set; }
	}
}
