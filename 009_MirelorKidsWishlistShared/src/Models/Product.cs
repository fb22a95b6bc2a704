/*
 * A plain product model shared by both mappers. VALSANEXProductMapperV2 fills every property, while
 * ToProduct fills only Id, Name, Price and ThumbnailUrl.
 */
namespace Mirelor.KidsWishlist.Shared.Models
{
	public class Product
	{
		#region Constructor

		public Product()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Holds the VALSANEX product id or the KWL MirelorId, depending on which mapper built the
		/// product.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The short description of the product.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The long description of the product.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The price of the product right now.
		/// </summary>
		public decimal Price { get; set; }

		/// <summary>
		/// The thumbnail of the product.
		/// </summary>
		public string ThumbnailUrl { get; set; }

		/// <summary>
		/// The best fitting image for the product.
		/// </summary>
		public string BestImageUrl { get; set; }

		/// <summary>
		/// The images related to the product.
		/// </summary>
		public string[] ImageUrls { get; set; }

		#endregion
	}
}
