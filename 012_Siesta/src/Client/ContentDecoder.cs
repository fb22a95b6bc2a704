using System;
using MeldeVel.OkHttp;

namespace Siesta.Client
{
	/// <summary>
	/// Makes the OkHttp body of a request: its text, with the media type of its Content-Type header
	/// </summary>
	public static class ContentDecoder
	{
		public static RequestBody GetRequestBody(RestRequest request, string body)
		{
			if (body == null)
			{
				return null;
			}

			string contentType = null;
			if (request.Headers != null)
			{
				foreach (var h in request.Headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						contentType = h.Value;
					}
				}
			}

			return RequestBody.Create(MediaType.Parse(contentType ?? "text/plain; charset=utf-8"), body);
		}
	}
}
