/*
 * A plain category model that ToCategory fills from the app service's KWLCategory, including its
 * price range and colour.
 */
namespace Mirelor.KidsWishlist.Shared.Models
{
	public class Category
	{
		#region Constructor

		public Category()
		{
		}

		#endregion

		#region Properties

		public int Id { get; set; }
		public string Name { get; set; }
		public string ThumbnailUrl { get; set; }
		public string HexColor { get; set; }
		public decimal MaxPrice { get; set; }
		public decimal MinPrice { get; set; }

		#endregion
	}
}
