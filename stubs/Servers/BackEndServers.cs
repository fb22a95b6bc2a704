/*
 * Stands in for the app's two back ends, which can't be had here, on one local address
 * (http://127.0.0.1:8765/ unless told otherwise):
 * - the wishlist API the "KWL" Siesta client calls (006's requests, routed by [ConsortiumRoute], JSON):
 *   GET /categories, GET /products and POST /mail;
 * - the VALSANEX product API (010's VALSANEXProductRequest, XML): GET /product/{brand}/{id}.
 * Every answer is computed from catalogue.json (embedded in this assembly), filtered and paged by the
 * request's values; each mail received is kept as a file in the outbox folder.
 * Run it with: dotnet run --project stubs/Servers [-- URL-or-port [outbox folder]],
 * or in-process with BackEndServers.Start(url, outbox) and Dispose to stop it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace KidsWishlist.Servers
{
	public sealed class BackEndServers : IDisposable
	{
		public const string DefaultUrl = "http://127.0.0.1:8765/";

		private static readonly XNamespace ProductNs = "http://schemas.homeretailgroup.com/product-v2";
		private static readonly XNamespace PriceNs = "http://schemas.homeretailgroup.com/price";
		private static readonly XNamespace ResponseNs = "http://schemas.homeretailgroup.com/response";
		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		private readonly HttpListener m_listener = new HttpListener();
		private readonly Uri m_baseUri;
		private readonly Catalogue m_catalogue;
		private readonly CategoryData m_root;
		private int m_mailCount;

		private BackEndServers(string url, string outbox)
		{
			m_baseUri = new Uri(url);
			Url = url;
			Outbox = outbox;
			using (var stream = typeof(BackEndServers).Assembly.GetManifestResourceStream("catalogue.json"))
			{
				var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
				m_catalogue = JsonSerializer.Deserialize<Catalogue>(stream, options);
			}
			m_root = m_catalogue.Categories.Single(c => c.ParentId == null);
			SetLevels(m_root, 0);
		}

		public string Url { get; }

		public string Outbox { get; }

		/// <summary>Where each request is logged, if set.</summary>
		public TextWriter Log { get; set; }

		/// <summary>Starts serving both back ends at url (a URL or a port on 127.0.0.1), keeping mails in outbox.</summary>
		public static BackEndServers Start(string url = DefaultUrl, string outbox = null)
		{
			url = string.IsNullOrEmpty(url) ? DefaultUrl : url;
			if (int.TryParse(url, out int port))
			{
				url = "http://127.0.0.1:" + port + "/";
			}
			url = url.EndsWith("/") ? url : url + "/";
			var servers = new BackEndServers(url, outbox ?? Path.Combine(Path.GetTempPath(), "kidswishlist-outbox"));
			servers.m_listener.Prefixes.Add(url);
			servers.m_listener.Start();
			_ = servers.Listen();
			return servers;
		}

		public static void Main(string[] args)
		{
			using (var servers = Start(args.Length > 0 ? args[0] : DefaultUrl, args.Length > 1 ? args[1] : null))
			{
				servers.Log = Console.Out;
				Console.WriteLine("Back-end stand-ins on " + servers.Url + ", outbox " + servers.Outbox + " (Ctrl+C stops)");
				var stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stop.Set();
				};
				stop.Wait();
			}
		}

		public void Dispose()
		{
			if (m_listener.IsListening)
			{
				m_listener.Stop();
			}
			m_listener.Close();
		}

		private async Task Listen()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await m_listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Handle(context));
			}
		}

		private void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.Substring(Math.Min(m_baseUri.AbsolutePath.Length, request.Url.AbsolutePath.Length));
			string[] parts = path.Trim('/').Split('/');
			var query = ParseQuery(request.Url.Query);
			Reply reply;
			try
			{
				if (parts.Length == 1 && parts[0] == "categories" && request.HttpMethod == "GET")
				{
					reply = Json(200, Categories(query));
				}
				else if (parts.Length == 1 && parts[0] == "products" && request.HttpMethod == "GET")
				{
					reply = Json(200, Products(query));
				}
				else if (parts.Length == 1 && parts[0] == "mail" && request.HttpMethod == "POST")
				{
					using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					{
						reply = Mail(reader.ReadToEnd());
					}
				}
				else if (parts.Length == 3 && parts[0] == "product" && request.HttpMethod == "GET")
				{
					reply = Product(Uri.UnescapeDataString(parts[1]), Uri.UnescapeDataString(parts[2]), request.Headers["Accept"]);
				}
				else
				{
					reply = new Reply(404, "text/plain", "No such resource: " + request.HttpMethod + " " + path);
				}
			}
			catch (Exception e)
			{
				reply = new Reply(500, "text/plain", e.ToString());
			}
			Log?.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + reply.Status);
			byte[] body = Encoding.UTF8.GetBytes(reply.Body);
			var response = context.Response;
			response.StatusCode = reply.Status;
			response.ContentType = reply.ContentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		#region Wishlist API

		// CategoriesRequest's values, or the onboarding's start/pageSize: the catalogue's categories in
		// tree order, down to Depth levels below the root and within the price bounds, paged; each one
		// nests the categories of the page below it.
		private object Categories(Dictionary<string, string> query)
		{
			int? catalogueId = Int(query, "CatalogueId");
			int? depth = Int(query, "Depth");
			decimal? minPrice = Decimal(query, "MinPrice");
			decimal? maxPrice = Decimal(query, "MaxPrice");
			var matched = new List<CategoryData>();
			if (catalogueId == null || catalogueId == m_root.Id)
			{
				matched = Flatten(m_root).Where(c => (depth == null || c.Level <= depth)
					&& (minPrice == null || (c.Prices.Any() && c.Prices.Max() >= minPrice))
					&& (maxPrice == null || (c.Prices.Any() && c.Prices.Min() <= maxPrice))).ToList();
			}
			var page = Page(matched, query);
			return new
			{
				StartIndex = Start(query),
				FetchCount = page.Count,
				TotalCount = matched.Count,
				Total = matched.Count,
				CatalogueId = catalogueId ?? m_root.Id,
				Categories = page.Where(c => !page.Any(p => p.Id == c.ParentId)).Select(c => CategoryJson(c, page)).ToArray()
			};
		}

		private object CategoryJson(CategoryData category, List<CategoryData> page)
		{
			return new
			{
				category.Id,
				CatalogueId = m_root.Id,
				OriginalId = category.Id.ToString(CultureInfo.InvariantCulture),
				category.Name,
				category.Level,
				Include = category.Prices.Any(),
				IsVisibleToCustomers = true,
				category.HexColor,
				Icon = Absolute(category.Icon),
				ThumbnailUrl = Absolute(category.Icon),
				OrderIndex = m_catalogue.Categories.IndexOf(category),
				MinPrice = category.Prices.DefaultIfEmpty().Min(),
				MaxPrice = category.Prices.DefaultIfEmpty().Max(),
				Categories = page.Where(c => c.ParentId == category.Id).Select(c => CategoryJson(c, page)).ToArray()
			};
		}

		// ProductsRequest's values: the catalogue's products in the category (and those below it),
		// within the price bounds, paged, as 006's KWLProduct reads them (MirelorId: the VALSANEX id).
		private object Products(Dictionary<string, string> query)
		{
			int? catalogueId = Int(query, "CatalogueId");
			int? categoryId = Int(query, "CategoryId", "CatagoryId");
			decimal? minPrice = Decimal(query, "MinPrice");
			decimal? maxPrice = Decimal(query, "MaxPrice");
			var category = m_catalogue.Categories.FirstOrDefault(c => c.Id == categoryId && categoryId != 0);
			var matched = new List<ProductData>();
			if ((catalogueId == null || catalogueId == m_root.Id) && (categoryId == null || categoryId == 0 || category != null))
			{
				var categories = Flatten(category ?? m_root).Select(c => c.Id).ToList();
				matched = m_catalogue.Products.Where(p => categories.Contains(p.CategoryId)
					&& (minPrice == null || p.Price >= minPrice) && (maxPrice == null || p.Price <= maxPrice)).ToList();
			}
			var page = Page(matched, query);
			return new
			{
				StartIndex = Start(query),
				FetchCount = page.Count,
				TotalCount = matched.Count,
				Total = matched.Count,
				CatalogueId = catalogueId ?? m_root.Id,
				Products = page.Select(p => new
				{
					Id = m_catalogue.Products.IndexOf(p) + 1,
					MirelorId = p.Id,
					p.CategoryId,
					OrderIndex = m_catalogue.Products.IndexOf(p),
					ShortDesc = p.Name,
					p.Price,
					ThumbnailUri = Absolute(p.Images.First())
				}).ToArray()
			};
		}

		// MailSendRequest as JSON: kept as a file in the outbox; SendViewModel looks for "success".
		private Reply Mail(string body)
		{
			string address = null;
			try
			{
				using (var document = JsonDocument.Parse(body))
				{
					var email = document.RootElement.EnumerateObject().FirstOrDefault(p => string.Equals(p.Name, "EmailAddress", StringComparison.OrdinalIgnoreCase));
					address = email.Value.ValueKind == JsonValueKind.String ? email.Value.GetString() : null;
				}
			}
			catch (Exception)
			{
				return Json(400, "error: the body is not a JSON object");
			}
			if (string.IsNullOrWhiteSpace(address) || !address.Contains("@"))
			{
				return Json(400, "error: no e-mail address");
			}
			Directory.CreateDirectory(Outbox);
			string name = string.Format(CultureInfo.InvariantCulture, "mail-{0:yyyyMMdd-HHmmss-fff}-{1}.json", DateTime.UtcNow, Interlocked.Increment(ref m_mailCount));
			File.WriteAllText(Path.Combine(Outbox, name), body);
			return Json(200, "success: kept as " + name);
		}

		#endregion

		#region VALSANEX API

		// VALSANEXProductRequest: a ProductList of the one product, as 010's V2 models read it, in the
		// XML type the request accepts; an unknown brand or id gets the Error body and 404.
		private Reply Product(string brand, string id, string accept)
		{
			string contentType = (accept ?? "").Split(',').Select(a => a.Trim()).FirstOrDefault(a => a.Contains("xml")) ?? "application/xml";
			var product = m_catalogue.Products.FirstOrDefault(p => p.Id == id);
			if (product == null || !string.Equals(brand, m_catalogue.Brand, StringComparison.OrdinalIgnoreCase))
			{
				var error = new XElement(ResponseNs + "Error",
					new XElement(ResponseNs + "Code", 404),
					new XElement(ResponseNs + "Message", "No product " + id + " for brand " + brand));
				return new Reply(404, contentType, error.ToString());
			}
			var media = new List<XElement>
			{
				new XElement(ProductNs + "Content", new XAttribute("index", 0), new XAttribute("type", "image/jpeg"),
					new XAttribute("usage", "thumbnail"), new XAttribute("href", Absolute(product.Images.First())))
			};
			media.AddRange(product.Images.Select((image, i) => new XElement(ProductNs + "Content", new XAttribute("index", i + 1),
				new XAttribute("type", "image/jpeg"), new XAttribute("usage", "image"), new XAttribute("href", Absolute(image)))));
			var list = new XElement(ProductNs + "ProductList",
				new XElement(ProductNs + "Product", new XAttribute("id", product.Id),
					new XElement(ProductNs + "Brand", m_catalogue.Brand),
					new XElement(ProductNs + "DescriptionList",
						new XElement(ProductNs + "Description", new XAttribute("type", "short"), product.Name),
						new XElement(ProductNs + "Description", new XAttribute("type", "long"), WebUtility.UrlEncode(product.Description))),
					new XElement(ProductNs + "PricingInformation",
						new XElement(PriceNs + "Price", new XAttribute("type", "current"), new XAttribute("Amountcurrency", m_catalogue.Currency),
							new XElement(PriceNs + "Amount", product.Price))),
					new XElement(ProductNs + "AssociatedMedia", media)));
			return new Reply(200, contentType, list.ToString());
		}

		#endregion

		#region Helpers

		private static Dictionary<string, string> ParseQuery(string query)
		{
			var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int equals = pair.IndexOf('=');
				string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
				values[key] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
			}
			return values;
		}

		private static int? Int(Dictionary<string, string> query, params string[] keys)
		{
			foreach (string key in keys)
			{
				if (query.TryGetValue(key, out string text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
				{
					return value;
				}
			}
			return null;
		}

		private static decimal? Decimal(Dictionary<string, string> query, string key)
		{
			if (query.TryGetValue(key, out string text) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value))
			{
				return value;
			}
			return null;
		}

		private static int Start(Dictionary<string, string> query)
		{
			return Math.Max(0, Int(query, "StartIndex", "start") ?? 0);
		}

		// The first positive of FetchCount, Count and pageSize; none takes the rest.
		private static List<T> Page<T>(List<T> items, Dictionary<string, string> query)
		{
			int? count = new[] { Int(query, "FetchCount"), Int(query, "Count"), Int(query, "pageSize") }.FirstOrDefault(c => c > 0);
			return items.Skip(Start(query)).Take(count ?? int.MaxValue).ToList();
		}

		private IEnumerable<CategoryData> Flatten(CategoryData category)
		{
			yield return category;
			foreach (var child in m_catalogue.Categories.Where(c => c.ParentId == category.Id))
			{
				foreach (var below in Flatten(child))
				{
					yield return below;
				}
			}
		}

		private void SetLevels(CategoryData category, int level)
		{
			category.Level = level;
			foreach (var child in m_catalogue.Categories.Where(c => c.ParentId == category.Id))
			{
				SetLevels(child, level + 1);
			}
			var ids = Flatten(category).Select(c => c.Id).ToList();
			category.Prices = m_catalogue.Products.Where(p => ids.Contains(p.CategoryId)).Select(p => p.Price).ToList();
		}

		private string Absolute(string path)
		{
			return path == null ? null : new Uri(m_baseUri, path).AbsoluteUri;
		}

		private static Reply Json(int status, object value)
		{
			return new Reply(status, "application/json", JsonSerializer.Serialize(value, JsonOptions));
		}

		private sealed record Reply(int Status, string ContentType, string Body);

		private sealed class Catalogue
		{
			public string Brand { get; set; }
			public string Currency { get; set; }
			public List<CategoryData> Categories { get; set; }
			public List<ProductData> Products { get; set; }
		}

		private sealed class CategoryData
		{
			public int Id { get; set; }
			public int? ParentId { get; set; }
			public string Name { get; set; }
			public string HexColor { get; set; }
			public string Icon { get; set; }
			public int Level { get; set; }
			public List<decimal> Prices { get; set; }
		}

		private sealed class ProductData
		{
			public string Id { get; set; }
			public int CategoryId { get; set; }
			public string Name { get; set; }
			public string Description { get; set; }
			public decimal Price { get; set; }
			public string[] Images { get; set; }
		}

		#endregion
	}
}
