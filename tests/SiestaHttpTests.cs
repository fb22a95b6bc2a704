/*
 * Tests the Siesta REST client against Loopback, a one-shot HTTP server on a free local port. Each
 * test gives Loopback the response to send, points a SiestaClient at its Url and makes one call.
 * It then checks both sides: what Loopback recorded of the request (method, path and query,
 * headers and body) and the RestReply the client returned.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Siesta;
using Siesta.Client;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>A server on 127.0.0.1 that records one request and answers it as the test says.</summary>
	public sealed class Loopback : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		public string Url { get; }
		public string Method, PathAndQuery, Body;
		public NameValueCollection Headers;

		public Loopback(Func<HttpListenerResponse, Task> answer)
		{
			// Port 0 lets the OS pick a free port. The probe is stopped so that HttpListener can
			// bind that same port under its URL prefix.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			m_listener.Prefixes.Add(Url);
			m_listener.Start();
			// Only the first request is served, on a pool thread, so the constructor returns at
			// once. Its fields are filled before the answer is written, so they are set by the
			// time the client has its reply.
			Task.Run(async () =>
			{
				var context = await m_listener.GetContextAsync();
				Method = context.Request.HttpMethod;
				PathAndQuery = context.Request.Url.PathAndQuery;
				Headers = context.Request.Headers;
				// The whole body is read for the POST checks; a request without a body leaves an
				// empty string.
				Body = new StreamReader(context.Request.InputStream).ReadToEnd();
				await answer(context.Response);
				context.Response.Close();
			});
		}

		public static async Task Write(HttpListenerResponse response, int code, string body)
		{
			response.StatusCode = code;
			var bytes = Encoding.UTF8.GetBytes(body);
			// The length is set before any bytes are written, because the headers go out with the
			// first write.
			response.ContentLength64 = bytes.Length;
			await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
		}

		public void Dispose()
		{
			m_listener.Close();
		}
	}

	public class SiestaHttpTests
	{
		private static SiestaClient Client(Loopback server)
		{
			return new SiestaClient(new SiestaHttpClient()) { BaseUri = new Uri(server.Url) };
		}

		[Fact]
		public async Task GetSendsHeadersAndReadsStatusHeadersAndJson()
		{
			using (var server = new Loopback(r =>
			{
				r.ContentType = "application/json";
				r.AddHeader("X-Total", "1");
				return Loopback.Write(r, 203, "{\"Names\":[\"Kite\"]}");
			}))
			{
				// Brand and ProductId become path segments and Page becomes a query parameter, and
				// the request's Accept header asks for XML.
				var reply = await Client(server).Get<ProductList>(new ProductQuery { Brand = "b", ProductId = "9", Page = 2 });

				Assert.Equal("GET /product/b/9?Page=2", server.Method + " " + server.PathAndQuery);
				Assert.Equal("application/xml", server.Headers["Accept"]);
				// The 203 shows that the reply carries the status as the server sent it, not just
				// success.
				Assert.Equal(203, reply.Code);
				Assert.Equal("1", reply.Headers["X-Total"]);
				Assert.Equal(new[] { "Kite" }, reply.Object.Names);
			}
		}

		[Fact]
		public async Task PostSendsJsonBody()
		{
			using (var server = new Loopback(r => Loopback.Write(r, 201, "success")))
			{
				// The MailQuery is sent to /mail as a JSON body, and the plain-text answer comes
				// back as the string.
				var reply = await Client(server).Post<string>(new MailQuery { EmailAddress = "a@b.c" });

				Assert.Equal("POST /mail", server.Method + " " + server.PathAndQuery);
				Assert.StartsWith("application/json", server.Headers["Content-Type"]);
				Assert.Equal("a@b.c", (string)JObject.Parse(server.Body)["EmailAddress"]);
				Assert.Equal(201, reply.Code);
				Assert.Equal("success", reply.Object);
			}
		}

		[Fact]
		public async Task DownloadFileWritesBodyAndReportsProgress()
		{
			string body = new string('x', 2500);
			// The sub folder does not exist yet, so the download has to create the file's
			// directory.
			string path = Path.Combine(Directory.CreateTempSubdirectory("dl").FullName, "sub", "file.txt");
			long done = 0, total = 0;
			using (var server = new Loopback(r => Loopback.Write(r, 200, body)))
			{
				var client = Client(server);
				// A 1000-byte chunk size spreads the 2500-byte body over several chunks, and the
				// last progress call must report 2500 of 2500.
				client.DownloadChunkSize = 1000;
				var reply = await client.DownloadFile("/file.txt", path, (d, t) => { done = d; total = t; });

				Assert.Equal(200, reply.Code);
				Assert.Equal(path, reply.Object);
				Assert.Equal(body, File.ReadAllText(path));
				Assert.Equal(2500, done);
				Assert.Equal(2500, total);
			}
		}

		[Fact]
		public async Task DownloadFileUnzipsAGzipBodyLongerThanAChunk()
		{
			// A fixed seed gives the same bytes on every run. Random bytes barely compress, so the
			// gzip body stays longer than a 1000-byte chunk.
			var random = new Random(7);
			var body = new byte[5000];
			random.NextBytes(body);
			var zipped = new MemoryStream();
			using (var zip = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Compress, true))
				zip.Write(body, 0, body.Length);
			string path = Path.Combine(Directory.CreateTempSubdirectory("dl").FullName, "file.bin");
			using (var server = new Loopback(async r =>
			{
				r.AddHeader("Content-Encoding", "gzip");
				// The compressed length is sent, so the client has to unzip while reading to write
				// back the original 5000 bytes.
				r.ContentLength64 = zipped.Length;
				await r.OutputStream.WriteAsync(zipped.ToArray(), 0, (int)zipped.Length);
			}))
			{
				var client = Client(server);
				client.DownloadChunkSize = 1000;
				var reply = await client.DownloadFile("/file.bin", path, null);

				Assert.Equal(200, reply.Code);
				Assert.Equal(body, File.ReadAllBytes(path));
			}
		}

		[Fact]
		public async Task CancelledRequestComesBackCancelled()
		{
			// The server holds the answer for 5 seconds, while the token cancels after 300 ms, so
			// the call is cancelled before any reply arrives.
			using (var server = new Loopback(r => Task.Delay(5000)))
			using (var cancel = new CancellationTokenSource(300))
			{
				var reply = await Client(server).Get<string>("/slow", cancel.Token);

				// The expected code is taken from a reply built by CreateCanceled, rather than
				// from a fixed number.
				Assert.Equal(RestReply<string>.CreateCanceled("").Code, reply.Code);
				Assert.False(reply.Success);
			}
		}
	}
}
