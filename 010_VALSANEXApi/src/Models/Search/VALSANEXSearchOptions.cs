/*
 * Wraps the search Options element; the Sort child is its only content.
 */
using System.Xml.Serialization;

namespace VALSANEX.Api.Models.Search
{
	public class VALSANEXSearchOptions
	{
		public VALSANEXSearchOptions ()
		{
		}

		[XmlElement("Sort")]
		public VALSANEXSearchSortOptions SortOptions { get; set; }
	}
}
