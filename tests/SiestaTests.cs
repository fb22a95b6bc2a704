/*
 * Tests drive the REST client against a file-backed stub. Each test writes a canned reply under
 * DocumentsPath/Stubs/{method}/{path` and builds a ControllableStubClient over the same TempFiles.
 * An OnCanSend handler records each outgoing RestRequest in m_sent, so assertions can check both
 * the reply and the route, headers and body that were sent. The queue test shares one
 * SiestaFileQueueStore between two queues of the same name, and the pager test checks page
 * arithmetic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Consortium.Model.Engine;
using Consortium.Model.Engine.Paging;
using Newtonsoft.Json.Linq;
using Siesta;
using Siesta.Queueing;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>Files kept in a temporary folder, for the stub client and the queue store.</summary>
	public class TempFiles : ISiestaFiles
	{
		/// <summary>
		/// Each TempFiles instance gets a new temporary subdirectory, and xUnit builds a new test
		/// class instance per test, so tests do not share stub or queue files.
		/// </summary>
		public string DocumentsPath { get; } = Directory.CreateTempSubdirectory("siesta").FullName;
		public bool Exists(string path) { return File.Exists(path); }
		public string ReadText(string path) { return File.ReadAllText(path); }
		public bool WriteText(string path, string text)
		{
			// Stub paths nest by method and route segments, so any missing parent folders are
			// created before writing.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return true;
		}
	}

	[RestRoute("/product/{Brand}/{ProductId}", "GET")]
	[RestHeaderField("Accept", "application/xml")]
	public class ProductQuery
	{
		public string Brand { get; set; }
		public string ProductId { get; set; }
		public string ApiKey { get; set; }
		public int? Page { get; set; }
	}

	public class ProductList
	{
		public string[] Names { get; set; }
	}

	[ConsortiumRoute("/mail", "POST", "Send")]
	public class MailQuery
	{
		public string EmailAddress { get; set; }
		public string[] Products { get; set; }
	}

	public class SiestaTests
	{
		private readonly TempFiles m_files = new TempFiles();
		private readonly List<RestRequest> m_sent = new List<RestRequest>();

		private ControllableStubClient Stub(string method, string path, string body)
		{
			// The stub file is named with raw route values, such as "7 1", while the recorded
			// route carries the escaped "7%201".
			m_files.WriteText(Path.Combine(m_files.DocumentsPath, "Stubs", method, path), body);
			var stub = new ControllableStubClient(m_files);
			// Returning true lets each request through after it has been recorded.
			stub.OnCanSend += r => { m_sent.Add(r); return true; };
			return stub;
		}

		[Fact]
		public async Task GetRoutesRestRouteAndDeserializesXml()
		{
			var client = new SiestaClient(Stub("GET", "product/mirelor/7 1", "<ProductList><Names><string>Kite</string></Names></ProductList>"));
			client.BaseUri = new Uri("http://127.0.0.1:8765/");

			var reply = await client.Get<ProductList>(new ProductQuery { Brand = "mirelor", ProductId = "7 1", ApiKey = "k&1" });

			Assert.True(reply.Success);
			Assert.Equal(new[] { "Kite" }, reply.Object.Names);
			// ApiKey is not in the route template, so it goes to the query string, with "k&1"
			// escaped to "k%261". Page is null and does not appear.
			Assert.Equal("http://127.0.0.1:8765/product/mirelor/7%201?ApiKey=k%261", m_sent.Single().Route);
			Assert.Equal("application/xml", m_sent.Single().Headers["Accept"]);
		}

		[Fact]
		public async Task PostSendsJsonBody()
		{
			var client = new SiestaClient(Stub("POST", "mail", "success"));

			var reply = await client.Post<string>(new MailQuery { EmailAddress = "a@b.c", Products = new[] { "1", "2" } });

			Assert.Equal("success", reply.Object);
			var sent = m_sent.Single();
			Assert.Equal("http://localhost/mail", sent.Route);
			Assert.Equal("application/json", sent.Headers["Content-Type"]);
			var body = JObject.Parse(sent.BodyText);
			Assert.Equal("a@b.c", (string)body["EmailAddress"]);
			Assert.Equal(2, body["Products"].Count());
		}

		[Fact]
		public async Task QueueKeepsRequestAcrossRestart()
		{
			var store = new SiestaFileQueueStore(m_files);
			// With AutoStart false and no OnCanSend handler, the test expects the post to remain
			// incomplete after Stop.
			var first = new SiestaQueue(new SiestaQueue.Desc { Name = "mail", Storage = store, Client = new SiestaClient(new ControllableStubClient(m_files)), AutoStart = false });
			var pending = first.Post<string>("/mail", new MailQuery { EmailAddress = "a@b.c" });
			await first.Stop();
			Assert.False(pending.IsCompleted);

			var second = new SiestaQueue(new SiestaQueue.Desc { Name = "mail", Storage = store, Client = new SiestaClient(Stub("POST", "mail", "success")) });
			await second.WaitTillEnd();

			// A zero count after WaitTillEnd shows the stored request was consumed.
			Assert.Equal(0, second.QueuerCount);
			Assert.Equal("a@b.c", (string)JObject.Parse(m_sent.Single().BodyText)["EmailAddress"]);
		}

		[Fact]
		public void PagerPageArithmetic()
		{
			// Page 4 at 10 per page gives Skip (4-1)*10 = 30, and the next link skips 40.
			var pager = Pager.FromPageNumber("/p?skip={skip}&take={take}", 4, 10);
			pager.NumOfItems = 95;

			Assert.Equal(30, pager.Skip);
			Assert.Equal(9, pager.LastPageIndex);
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, pager.PageIndexes);
			Assert.Equal("/p?skip=40&take=10", pager.NextButtonHref);
			Assert.True(pager.ShowLastEllipses);
		}
	}
}
