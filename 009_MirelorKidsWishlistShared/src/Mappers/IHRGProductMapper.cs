/*
 * Contract for turning a held catalogue product into the shared Product model.
 */
using Mirelor.KidsWishlist.Shared.Models;

namespace Mirelor.KidsWishlist.Shared.Mappers
{
	public interface IHRGProductMapper
	{
		Product GetProduct();
	}
}
