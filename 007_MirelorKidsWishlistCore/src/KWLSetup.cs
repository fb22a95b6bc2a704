using System;
using AutoMapper;
using Consortium.Client.Core;
using Mirelor.KidsWishlist.Shared;
using Mirelor.KidsWishlist.Shared.Models;
using Siesta;
using TinyIoC;

[assembly: ConsortiumSetupProvider(Priority = 400)]

namespace Mirelor.KidsWishlist.Core
{
	/// <summary>
	/// The app's start: the "KWL" client of the wishlist API (at the ApiSettings base address, caching
	/// through KWLCacheService) and the product mapping.
	/// </summary>
	public class KWLSetup : IConsortiumSetup
	{
		public void InitialiseFirst()
		{
			TinyIoCContainer.Current.Register<SiestaClient>((c, p) =>
			{
				var client = new RestClient(c.Resolve<IMobileDevice>());
				client.BaseUri = new Uri(c.Resolve<ApiSettings>().ApiBaseUrl);
				client.Cache = c.Resolve<KWLCacheService>();
				return client;
			}, "KWL");

			// The start may run again in one process (the launcher restarting the app)
			Mapper.Reset();
			Mapper.Initialize(cfg => cfg.CreateMap<Product, ProductItem>());
		}

		public void InitialiseLast()
		{
		}
	}
}
