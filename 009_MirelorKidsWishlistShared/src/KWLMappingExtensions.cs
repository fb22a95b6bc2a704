/*
 * Extension methods that copy the app service's KWLCategory and KWLProduct objects into the shared
 * Category and Product models, one at a time or as whole arrays.
 */
using Mirelor.KidsWishlist.Api.Models;
using Mirelor.KidsWishlist.Shared.Models;
using System.Linq;

namespace Mirelor.KidsWishlist.Shared.Extensions
{
	public static class KWLMappingExtensions
	{
		public static Category ToCategory(this KWLCategory category)
		{
			return new Category()
			{
				Id = category.Id,
				Name = category.Name,
				HexColor = category.HexColor,
				ThumbnailUrl = category.Icon,
				MaxPrice = category.MaxPrice,
				MinPrice = category.MinPrice
			};
		}

		public static Category[] ToCategories(this KWLCategory[] categories)
		{
			// Keeps the input order, with one output for each input.
			return categories.Select(ToCategory).ToArray();
		}

		public static Product ToProduct(this KWLProduct product)
		{
			// Description, BestImageUrl and ImageUrls are not copied and stay null.
			return new Product()
			{
				Id = product.MirelorId,
				Name = product.ShortDesc,
				Price = product.Price,
				ThumbnailUrl = product.ThumbnailUri
			};
		}

		public static Product[] ToProducts(this KWLProduct[] products)
		{
			return products.Select(ToProduct).ToArray();
		}
	}
}
