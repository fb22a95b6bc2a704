/*
 * The wishlist API's endpoints as the app's cache keys them, and a categories reply split into pages
 * for the cache's page store.
 */
using Mirelor.KidsWishlist.Api.Models;
using Mirelor.KidsWishlist.Api.Responses;
using System.Linq;

namespace Mirelor.KidsWishlist.Shared.Extensions
{
	public enum Endpoints
	{
		Categories
	}

	public static class KWLStreamerExtensions
	{
		/// <summary>
		/// The endpoint's URI on the "KWL" client, as KWL://categories.
		/// </summary>
		public static string Url(this Endpoints endpoint)
		{
			return "KWL://" + endpoint.ToString().ToLowerInvariant();
		}

		/// <summary>
		/// The reply's categories in pages of at most pageSize, in order.
		/// </summary>
		public static KWLCategory[][] ToStreamerPages(this CategoriesResponse response, int pageSize)
		{
			return response.Categories
				.Select((category, index) => new { category, index })
				.GroupBy(x => x.index / pageSize, x => x.category)
				.Select(page => page.ToArray())
				.ToArray();
		}
	}
}
