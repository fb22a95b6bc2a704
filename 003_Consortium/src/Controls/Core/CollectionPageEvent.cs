/*
 * Holds a start index and a fetch count as settable integers.
 */
namespace Consortium.Controls.Core
{
	public class CollectionPageEvent
	{
		public int StartIndex { get; set; }

		public int FetchCount { get; set; }
	}
}
