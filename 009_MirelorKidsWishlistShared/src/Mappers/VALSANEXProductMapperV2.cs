/*
 * Converts one VALSANEXProduct from the catalogue service into the app's Product model. The constructor
 * stores the product, and GetProduct reads it through the price and image helpers. A null product
 * gives a null result.
 */
using Mirelor.KidsWishlist.Shared.Models;
using VALSANEX.Api.Models.Product.V2;
using System.Linq;

namespace Mirelor.KidsWishlist.Shared.Mappers
{
	public class VALSANEXProductMapperV2 : IHRGProductMapper
	{
		#region Fields

		private VALSANEXProduct m_dto;

		#endregion

		#region Constructor

		public VALSANEXProductMapperV2(VALSANEXProduct dto)
		{
			m_dto = dto;
		}

		#endregion

		#region Public Methods

		public Product GetProduct()
		{
			if (m_dto == null)
			{
				return null;
			}
			var product = new Product()
			{
				Id = m_dto.Id,

				Name = m_dto.ShortDescription,
				Description = m_dto.LongDescription,

				Price = GetPrice(m_dto),

				ThumbnailUrl = m_dto.ThumbnailUri,

				BestImageUrl = GetBestImageUrl(m_dto),
				ImageUrls = GetImageUrls(m_dto)
			};
			return product;
		}

		public decimal GetPrice(VALSANEXProduct dto)
		{
			if (dto.PricingInformation == null || dto.PricingInformation.Length <= 0)
			{
				// A price of -1 marks a product with no pricing entries. Otherwise only the first
				// entry's Amount is used.
				return -1;
			}
			return dto.PricingInformation[0].Amount;
		}

		public string GetBestImageUrl(VALSANEXProduct dto)
		{
			if (m_dto.MainImage == null)
			{
				return null;
			}
			// Href is preferred, and Url is used only when Href is null.
			return m_dto.MainImage.Href ?? m_dto.MainImage.Url;
		}

		public string[] GetImageUrls(VALSANEXProduct dto)
		{
			if (m_dto.Images == null)
			{
				return null;
			}
			return m_dto.Images.Select(x => x.Href ?? x.Url).ToArray();
		}

		#endregion
	}

}
