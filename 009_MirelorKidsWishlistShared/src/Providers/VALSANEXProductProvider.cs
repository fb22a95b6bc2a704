/*
 * Fetches one product from the catalogue service through a SiestaClient and maps it into a
 * Product. The constructor sets the base URI from the app's ApiSettings and registers VALSANEXProductSerializer. GetProductAsync
 * sends an VALSANEXProductRequest and maps the first returned product with VALSANEXProductMapperV2. When the
 * request fails, it stores a readable message in LastError and returns null.
 */
using Mirelor.KidsWishlist.Shared.Mappers;
using Mirelor.KidsWishlist.Shared.Models;
using VALSANEX.Api;
using VALSANEX.Api.Models;
using VALSANEX.Api.Models.Product.V2;
using VALSANEX.Api.Requests;
using VALSANEX.Api.Serializer;
using Siesta;
using Siesta.Client;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace Mirelor.KidsWishlist.Shared.Providers
{
	public class VALSANEXProductProvider
	{
		#region Constants

		private const string API_KEY = "YOUR_API_KEY";

		#endregion

		#region Fields

		protected SiestaClient m_client;

		#endregion

		#region Constructor

		public VALSANEXProductProvider(ApiSettings settings)
		{
			m_client = new SiestaClient(new SiestaHttpClient());

			m_client.BaseUri = new Uri(settings.ApiBaseUrl);
			m_client.RegisterSerializer(new VALSANEXProductSerializer(), false);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Null after a successful request, and set only when the reply reports failure.
		/// </summary>
		public string LastError { get; private set; }

		#endregion

		#region Public Methods

		public async Task<Product> GetProductAsync(string id)
		{
			RestReply<VALSANEXProductList> reply;

			// Cleared first so that LastError describes only the latest call.
			LastError = null;
			reply = await m_client.Get<VALSANEXProductList>(new VALSANEXProductRequest(id, API_KEY, "mirelor"));
			if (!reply.Success)
			{
				LastError = GetVALSANEXError(reply.Content, reply.Message);
				return null;
			}

			// An empty result also returns null, but LastError stays null in that case, unlike a
			// failed request.
			if (reply.Object != null && reply.Object.Products != null && reply.Object.Products.Length > 0)
			{
				IHRGProductMapper mapper;
				mapper = new VALSANEXProductMapperV2(reply.Object.Products[0]);
				return mapper.GetProduct();
			}
			return null;
		}

		public async Task<Product[]> GetProductsAsync(string[] ids)
		{
			await Task.Yield();
			return null;
		}

		#endregion

		#region Private Methods

		private string GetVALSANEXError(byte[] content, string fallback)
		{
			// The body is decoded as UTF-8 and parsed as XML into VALSANEXError. Any exception on the
			// way falls through to the fallback message.
			try
			{
				if (content != null && content.Length > 0)
				{
					String xmlText = Encoding.UTF8.GetString(content, 0, content.Length);
					XmlSerializer ser;
					ser = new XmlSerializer(typeof(VALSANEXError));
					using (var reader = new StringReader(xmlText))
					using (var xml = XmlReader.Create(reader))
					{
						var error = ser.Deserialize(xml) as VALSANEXError;
						if (error != null && !String.IsNullOrEmpty(error.Message))
						{
							return error.Message;
						}                        
					}
				}
			}
			catch (Exception)
			{
			}
			return fallback;
		}

		#endregion
	}
}
