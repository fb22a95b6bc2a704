/*
 * Drives the app's view models end to end through a TestPresenter. The app's services sit in the
 * TinyIoC container, and the device-side interfaces are answered by DispatchProxy fakes. Both back
 * ends are replaced by one local HttpListener that serves fixed JSON and XML and records every
 * request. The static constructor builds the container and the server once per process; each test
 * instance then points the library, cache and wishlist file schemes at a temporary folder, and
 * Dispose puts back the paths they had. The container, the request log and the captured mail are
 * shared statics, so the assembly attribute keeps tests from running in parallel, and tests poll
 * with WaitFor because replies arrive on other threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Core.Services;
using Consortium.Client.Droid;
using Mirelor.KidsWishlist.Core;
using Mirelor.KidsWishlist.Shared;
using Mirelor.KidsWishlist.Shared.Models;
using Newtonsoft.Json.Linq;
using TinyIoC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KidsWishlist.Tests
{
	/// <summary>The device's part for the app's services: main thread at once, silent audio, alerts answered yes, a fixed screenshot.</summary>
	public class AppFake<T> : DispatchProxy
	{
		/// <summary>
		/// DispatchProxy.Create gives an object of interface T whose every member call is routed to
		/// Invoke below.
		/// </summary>
		public static T Make() { return Create<T, AppFake<T>>(); }

		/// <summary>
		/// Answers by member name alone, whatever the interface, so a same-named member on any
		/// faked interface gets the same reply. InvokeOnMainThread runs its action at once on the
		/// calling thread, and Create hands out another fake, typed IAudioPlayer.
		/// </summary>
		protected override object Invoke(MethodInfo method, object[] args)
		{
			switch (method.Name)
			{
				case "InvokeOnMainThread": ((Action)args[0])(); return null;
				case "get_Platform": return Platform.Android;
				case "Create": return AppFake<IAudioPlayer>.Make();
				// ShowYesNo's callback is its third argument; a null callback is skipped,
				// otherwise it is called with 1.
				case "ShowYesNo": ((Action<int>)args[2])?.Invoke(1); return null;
				case "get_Image": return new byte[] { 1, 2, 3 };
				// Get returns whatever was passed as its last argument, unchanged.
				case "Get": return args[args.Length - 1];
			}
			// Any other member returns its type's default: a zeroed struct from Activator, or null
			// for classes, interfaces and void.
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}
	}

	/// <summary>A view that hands its return parameters back before it closes, as the app's views do.</summary>
	public abstract class AppView : TestView, IConsortiumView
	{
		/// <summary>
		/// Declared with new, so it hides TestView.Close instead of overriding it. The return
		/// parameters are sent only when Close is called through an AppView or derived reference,
		/// not through a TestView one.
		/// </summary>
		public new void Close() { Presenter.SendReturnParamaters(this); base.Close(); }
	}
	/// <summary>
	/// These empty views sit in the test assembly that Presenter caches, and the tests tell which
	/// screen is current by checking presenter.Last against their types.
	/// </summary>
	public class ListSelectView : AppView { }
	public class ListCreateView : AppView { }
	public class ListSelfieView : AppView { }
	public class CategoriesView : AppView { }
	public class ErrorView : AppView { }
	public class MoodboardView : AppView { }
	public class NoEmailView : AppView { }
	public class ParentalGateView : AppView { }
	public class SettingsView : AppView { }
	public class ConfirmSendView : AppView { }
	public class SendView : AppView { }
	public class SendCompleteView : AppView { }
	public class ManageListsView : AppView { }
	public class ProductView : AppView { }
	public class ProductsView : AppView { }
	public class OnBoardingView : AppView { }

	public class AppCoreTests : IDisposable
	{
		/// <summary>
		/// File schemes moved into s_root for each test; m_previous keeps their earlier paths in
		/// this same order.
		/// </summary>
		static readonly string[] s_schemes = { "library", "cache", "wishlist" };
		/// <summary>
		/// One temporary folder for the whole run, created on first use of the class. Files written
		/// by one test are still there for the next unless it clears them, as NewActiveList does
		/// for lists.
		/// </summary>
		static readonly string s_root = Directory.CreateTempSubdirectory("appcore").FullName;
		/// <summary>
		/// The earlier system path of each scheme, or null where SystemPath threw because the
		/// scheme had none.
		/// </summary>
		readonly string[] m_previous;
		/// <summary>
		/// Single-quoted JSON, which JObject.Parse accepts and Serve rewrites as standard JSON. The
		/// root's OriginalId 41 is the catalogue id the onboarding test waits for. With a price
		/// limit of 50, Toys (MinPrice 5) and Kites (20) are expected while Bikes (100) is not.
		/// </summary>
		const string c_categories = "{'Total':1,'Categories':[{'Id':1,'Name':'All','Level':0,'Include':true,'IsVisibleToCustomers':true,'OriginalId':'41','Categories':["
			+ "{'Id':7,'Name':'Toys','MinPrice':5,'Categories':[{'Id':8,'Name':'Kites','MinPrice':20}]},{'Id':9,'Name':'Bikes','MinPrice':100}]}]}";
		/// <summary>
		/// Served only for CatagoryId 7; at the price limit of 50 the Kite at 9.99 is expected and
		/// the Bike at 120 is not.
		/// </summary>
		const string c_products = "{'Total':2,'Products':[{'MirelorId':'p1','CategoryId':7,'ShortDesc':'Kite','Price':9.99},{'MirelorId':'p3','CategoryId':7,'ShortDesc':'Bike','Price':120}]}";
		/// <summary>
		/// The VALSANEX reply for p1; its short description, current amount and image href are what
		/// the product test compares.
		/// </summary>
		const string c_product = "<ProductList xmlns='http://schemas.homeretailgroup.com/product-v2'><Product id='p1'><Brand>mirelor</Brand>"
			+ "<DescriptionList><Description type='short'>Red kite</Description><Description type='long'>A kite</Description></DescriptionList>"
			+ "<PricingInformation><Price type='current' xmlns='http://schemas.homeretailgroup.com/price'><Amount>9.99</Amount></Price></PricingInformation>"
			+ "<AssociatedMedia><Content usage='image' href='http://img/kite.jpg' /></AssociatedMedia></Product></ProductList>";

		/// <summary>
		/// One "METHOD path?query" entry per request; locked because the server's task adds entries
		/// while tests count them.
		/// </summary>
		static readonly List<string> s_requests = new List<string>();
		/// <summary>
		/// Body of the last POST to /mail, read by the send test.
		/// </summary>
		static string s_mail;

		static AppCoreTests()
		{
			// As the app starts: every [ConsortiumService] registered (Consortium's unless another test class did), the device's
			// services, the base address, then KWLSetup.
			var container = TinyIoCContainer.Current;
			// When IFileService already resolves, Consortium's services are in the container, so
			// only this app's assembly is scanned.
			var parts = container.CanResolve<IFileService>() ? new[] { typeof(WishlistService) } : new[] { typeof(ConsortiumIoC), typeof(WishlistService) };
			foreach (var type in parts.SelectMany(x => x.Assembly.GetTypes()).Where(t => t.GetCustomAttributes(typeof(ConsortiumServiceAttribute), false).Any()))
				container.RegisterSingleton(type);
			// Make returns T, so each fake is registered under its interface type.
			container.Register(AppFake<IMobileDevice>.Make());
			container.Register(AppFake<IStringService>.Make());
			container.Register(AppFake<IAudioService>.Make());
			container.Register(AppFake<Mirelor.KidsWishlist.Core.IAnalyticsService>.Make());
			container.Register(AppFake<IDeviceAlbumService>.Make());
			container.Register(AppFake<IScreenshotService>.Make());
			container.Register(AppFake<IAlertBox>.Make());
			container.Register(AppFake<IToastService>.Make());
			// The only base address the app gets, so every back-end request, product detail
			// included, reaches Serve's listener.
			container.Register(new ApiSettings { ApiBaseUrl = Serve() });
			new KWLSetup().InitialiseFirst();
		}

		/// <summary>The app's files in a folder of these tests while they run; the other tests keep theirs.</summary>
		public AppCoreTests()
		{
			DroidTests.ForgetCaches();
			var files = Get<FileService>();
			// Recorded before the schemes are replaced, so Dispose can restore them.
			m_previous = s_schemes.Select(x => { try { return files.SystemPath(x + "://"); } catch (FileNotFoundException) { return null; } }).ToArray();
			foreach (var scheme in s_schemes)
			{
				// Each scheme gets its own subfolder of s_root, and MkDir makes its root folder
				// exist.
				files.RegisterScheme(scheme, new FileSchemeLocal(Path.Combine(s_root, scheme)));
				files.MkDir(scheme + "://");
			}
		}

		/// <summary>
		/// Only schemes that had a path before are put back; the rest stay in s_root.
		/// </summary>
		public void Dispose()
		{
			var files = Get<FileService>();
			for (int i = 0; i < s_schemes.Length; i++)
			{
				if (m_previous[i] == null) continue;
				files.RegisterScheme(s_schemes[i], new FileSchemeLocal(m_previous[i]));
				files.MkDir(s_schemes[i] + "://");
			}
		}

		/// <summary>The two back ends on 127.0.0.1 as the tests need them; each request is recorded.</summary>
		static string Serve()
		{
			// Binding port 0 lets the system pick a free loopback port; the probe is stopped so
			// the HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			// Serves one request at a time for the rest of the process. /categories and /products
			// answer JSON, /products with the two products only when CatagoryId is 7 and an empty
			// page otherwise. /mail keeps the body in s_mail, and /product/mirelor/p1 answers the
			// XML with the request's own Accept value as its content type. Anything else, such as
			// p2, gets 404 with an Error body.
			Task.Run(async () =>
			{
				while (true)
				{
					var context = await listener.GetContextAsync();
					string path = context.Request.Url.AbsolutePath, type = "application/json", body;
					// Logged before the reply is written, so a test that has seen the reply also
					// finds the request counted.
					lock (s_requests) s_requests.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
					context.Response.StatusCode = 200;
					if (path == "/categories") body = JObject.Parse(c_categories).ToString();
					else if (path == "/products") body = JObject.Parse(context.Request.QueryString["CatagoryId"] == "7" ? c_products : "{'Total':0,'Products':[]}").ToString();
					else if (path == "/mail") { s_mail = new StreamReader(context.Request.InputStream).ReadToEnd(); body = "{\"Message\":\"success\"}"; }
					else if (path == "/product/mirelor/p1") { type = context.Request.Headers["Accept"]; body = c_product; }
					else { context.Response.StatusCode = 404; type = "application/xml"; body = "<Error xmlns='http://schemas.homeretailgroup.com/response'><Code>404</Code><Message>No such product</Message></Error>"; }
					var bytes = Encoding.UTF8.GetBytes(body);
					context.Response.ContentType = type;
					await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			});
			return url;
		}

		static T Get<T>() where T : class { return TinyIoCContainer.Current.Resolve<T>(); }

		/// <summary>
		/// Prefix match on the whole logged line, query included, so parameter order and spelling
		/// must be exactly as the app sends them.
		/// </summary>
		static int Requests(string start) { lock (s_requests) return s_requests.Count(x => x.StartsWith(start)); }

		/// <summary>
		/// Polls up to 200 times, 50 ms apart, about ten seconds; the final assert fails the test
		/// if the condition never held.
		/// </summary>
		static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 200 && !done(); i++) Thread.Sleep(50);
			Assert.True(done());
		}

		/// <summary>
		/// A new presenter per call, so no screens carry over from earlier ones. Parameters go
		/// through MethodUtility.ToJsonParameters before the root view model is shown.
		/// </summary>
		static TestPresenter Presenter(Type root, object parameters = null)
		{
			var presenter = new TestPresenter();
			presenter.CacheViewsAndViewModels(new[] { typeof(AppCoreTests).Assembly, typeof(WishlistService).Assembly });
			presenter.Show(root, MethodUtility.ToJsonParameters(presenter, parameters));
			return presenter;
		}

		/// <summary>
		/// Deletes every saved list first, so the new list, saved with photo bytes {9, 9}, is the
		/// only one and is active.
		/// </summary>
		static Wishlist NewActiveList(string name)
		{
			var wishlists = Get<WishlistService>();
			wishlists.ClearWishlistDirectory();
			var list = new Wishlist(name, "Mo");
			wishlists.SaveList(list, new byte[] { 9, 9 });
			wishlists.SetActive(list);
			return list;
		}

		[Fact]
		public void Wishlist_CreatedWithHelperPhotoAndName_IsSavedAndOpened()
		{
			var wishlists = Get<WishlistService>();
			wishlists.ClearWishlistDirectory();
			var presenter = Presenter(typeof(ListSelectViewModel));
			var select = (ListSelectViewModel)presenter.Last.ViewModel;
			// With no lists saved the select screen moves on to creation; both conditions are
			// awaited because the items arrive later.
			WaitFor(() => presenter.Last is ListCreateView && select.Items != null);
			var create = (ListCreateViewModel)presenter.Last.ViewModel;
			create.SelectHelper("Gil");
			create.OnComplete();
			var selfie = (ListSelfieViewModel)presenter.Last.ViewModel;
			Assert.Equal("Gil", selfie.Helper);
			selfie.OnTakePhoto();
			selfie.OnPhotoTaken(new byte[] { 4, 5, 6 });
			// Name is not set yet, so OnDone saves nothing, as the count of 0 shows.
			selfie.OnDone();
			Assert.Equal(0, wishlists.Count);

			selfie.Name = "Ann";
			selfie.OnDone();
			WaitFor(() => presenter.Last is CategoriesView);
			Assert.Equal("Ann", wishlists.Active.Profile.Name);
			Assert.Equal(new byte[] { 4, 5, 6 }, Get<FileService>().ReadBytes(wishlists.Active.Profile.PhotoUri));
		}

		[Fact]
		public void ManageLists_NewestFirst_RenameKept_DeleteRefusesActive()
		{
			var older = NewActiveList("Older");
			var wishlists = Get<WishlistService>();
			// A short pause so the second list is created measurably later than the first, which
			// the newest-first order relies on.
			Thread.Sleep(5);
			var newer = new Wishlist("Newer", "Fly");
			wishlists.SaveList(newer, null);
			var manage = (ManageListsViewModel)Presenter(typeof(ManageListsViewModel)).Last.ViewModel;
			WaitFor(() => manage.Items != null);
			Assert.Equal(new[] { "Newer", "Older" }, manage.Items.Select(x => x.Profile.Name));

			// Items[0] is Newer, renamed here. Items[1] is Older, the active list, and deleting it
			// leaves both lists; deleting Items[0] then succeeds.
			manage.OnSelectWishlist(manage.Items[0]);
			manage.OnItemEditingEnded("Renamed");
			manage.OnDeleteWishlist(manage.Items[1]);
			Assert.Equal(new[] { "Renamed", "Older" }, wishlists.LoadAll().Result.Select(x => x.Profile.Name));
			manage.OnDeleteWishlist(manage.Items[0]);
			Assert.Equal(new[] { "Older" }, wishlists.LoadAll().Result.Select(x => x.Profile.Name));
		}

		[Fact]
		public void CategoriesAndProducts_FromTheApi_UnderThePriceLimit_ForTheChosenCategory()
		{
			NewActiveList("Ann");
			Get<SettingsService>().PriceLimit = 50;
			// The fetch with start/pageSize is counted once catalogue id 41 is set. Opening
			// onboarding again must not add another such request within 300 ms.
			Presenter(typeof(OnBoardingViewModel), false);
			WaitFor(() => Get<CatalogueService>().Id == 41);
			int fetched = Requests("GET /categories?start=0&pageSize=150");
			Presenter(typeof(OnBoardingViewModel), false);
			Thread.Sleep(300);
			Assert.Equal(fetched, Requests("GET /categories?start=0&pageSize=150"));

			var categories = (CategoriesViewModel)Presenter(typeof(CategoriesViewModel)).Last.ViewModel;
			WaitFor(() => categories.Categories.Count > 0);
			// The root and Bikes are left out; Bikes' MinPrice of 100 is above the limit of 50.
			Assert.Equal(new[] { "Toys", "Kites" }, categories.Categories.Select(x => x.Name));
			Assert.True(Requests("GET /categories?StartIndex=0&Count=150&CatalogueId=41&Depth=2") > 0);

			// Products are opened for Toys (Id 7), so the server returns Kite and Bike; the Bike
			// at 120 is over the limit, so only Kite remains.
			var products = (ProductsViewModel)Presenter(typeof(ProductsViewModel), categories.Categories[0]).Last.ViewModel;
			WaitFor(() => products.Products.Count > 0);
			Assert.Equal("Kite", products.Products.Single().Name);
			Assert.True(Requests("GET /products?StartIndex=0&Count=1000&CatagoryId=7&CatalogueId=41") > 0);

			// five seconds without a touch make the categories' helper bored
			WaitFor(() => categories.BoredHelper);
		}

		[Fact]
		public void Product_DetailFromVALSANEX_Cached_AddedWithinTheItemLimit()
		{
			NewActiveList("Ann");
			// An item limit of 1, so after p1 is added the list is full.
			Get<SettingsService>().ItemLimit = 1;
			var presenter = Presenter(typeof(ProductViewModel), new ProductItem { Id = "p1" });
			var product = (ProductViewModel)presenter.Last.ViewModel;
			WaitFor(() => product.Product.Name == "Red kite");
			Assert.Equal(9.99m, product.Product.Price);
			Assert.Equal("http://img/kite.jpg", product.Product.BestImageUrl);
			product.OnAdd();
			Assert.True(Get<WishlistService>().IsAdded("p1"));

			// Read without waiting, and still only one request counted, so the detail came from
			// the cache.
			var again = (ProductViewModel)Presenter(typeof(ProductViewModel), new ProductItem { Id = "p1" }).Last.ViewModel;
			Assert.Equal("Red kite", again.Product.Name);
			Assert.Equal(1, Requests("GET /product/mirelor/p1?apiKey=YOUR_API_KEY"));

			// p2 gets 404 from the server. The test waits for the error screen, then checks that
			// adding leaves only p1 and that the error screen shows the full-list title.
			presenter = Presenter(typeof(ProductViewModel), new ProductItem { Id = "p2" });
			var full = (ProductViewModel)presenter.Last.ViewModel;
			WaitFor(() => presenter.Last is ErrorView);
			full.OnAdd();
			Assert.Equal(new[] { "p1" }, Get<WishlistService>().GetProducts().Select(x => x.ProductId));
			Assert.Equal("SORRY YOUR WISHLIST IS FULL, YOU CANNOT SELECT ANY MORE GIFTS", ((ErrorViewModel)presenter.Last.ViewModel).ErrorTitle);
		}

		[Fact]
		public void Moodboard_StickersAndFavourites_AreKept()
		{
			var list = NewActiveList("Ann");
			var wishlists = Get<WishlistService>();
			wishlists.AddProduct(new Product { Id = "p1", Price = 9.99m });
			var board = (MoodboardViewModel)Presenter(typeof(MoodboardViewModel)).Last.ViewModel;
			// The palette's first sticker; placing it clears Selected, and deleting the placed
			// sticker sets it again.
			var star = (TabCellItem)board.Stickers[0];
			board.AddDraggedSticker(star, 10, 20);
			board.OnFavouriteObject(board.Objects.OfType<WishlistProduct>().Single());
			board.OnDeleteObject(board.Objects[0]);
			Assert.Equal(3, board.Objects.Count);
			Assert.False(star.Selected);

			// The list is made active again before the checks, which then read the favourite flag
			// and the sticker's Y of 20 through the service.
			wishlists.SetActive(list);
			Assert.True(wishlists.GetProducts().Single().IsFavourited);
			Assert.Equal(20, wishlists.GetStickers().Single().PositionY);
			board.OnDeleteObject(board.Objects.OfType<WishlistSticker>().Single());
			Assert.Empty(wishlists.GetStickers());
			Assert.True(star.Selected);
		}

		[Fact]
		public void ParentalGate_FromNoEmail_WrongAnswerNewSum_RightAnswerOpensSettings()
		{
			NewActiveList("Ann");
			Get<SettingsService>().SendMail = string.Empty;
			var presenter = Presenter(typeof(MoodboardViewModel));
			((MoodboardViewModel)presenter.Last.ViewModel).OnSend();
			((NoEmailViewModel)presenter.Last.ViewModel).OnSettings();
			var gate = (ParentalGateViewModel)presenter.Last.ViewModel;
			int errors = 0;
			gate.OnError = () => errors++;
			// Question is read as "A op B": x multiplies, + adds and any other sign subtracts. The
			// answer is typed as two digits, so for 7 x 8 the right answer 56 is entered as 5 then
			// 6, and the wrong one as 5 then 7.
			var parts = gate.Question.Split(' ');
			int a = int.Parse(parts[0]), b = int.Parse(parts[2]);
			int answer = parts[1] == "+" ? a + b : parts[1] == "x" ? a * b : a - b;
			// One more than the answer, except 99, which becomes 98, so the wrong answer still
			// fits in two digits.
			int wrong = answer == 99 ? 98 : answer + 1;
			gate.Append(wrong / 10);
			gate.Append(wrong % 10);
			// A wrong answer must raise OnError once, re-enable the gate and clear Answer; the
			// question is read again afterwards because a new sum is expected.
			WaitFor(() => errors == 1 && gate.Enabled);
			Assert.Equal(string.Empty, gate.Answer);

			parts = gate.Question.Split(' ');
			a = int.Parse(parts[0]); b = int.Parse(parts[2]);
			answer = parts[1] == "+" ? a + b : parts[1] == "x" ? a * b : a - b;
			gate.Append(answer / 10);
			gate.Append(answer % 10);
			WaitFor(() => presenter.Last is SettingsView);
		}

		[Fact]
		public void Settings_KeptAcrossRuns()
		{
			var settings = (SettingsViewModel)Presenter(typeof(SettingsViewModel)).Last.ViewModel;
			// An address ending in @ is flagged invalid.
			settings.SendMail = "mum@";
			Assert.True(settings.InvalidEmail);
			settings.SendMail = "mum@example.com";
			settings.PriceLimit = 30;
			settings.ItemLimit = 7;
			settings.Music = false;
			settings.SoundFX = false;
			settings.OptDontRecieveOffers = false;
			settings.OnClose();

			// A new SettingsService over the same FileService stands for the next run and must
			// read back every value set before OnClose.
			var next = new SettingsService(Get<FileService>());
			Assert.Equal(new object[] { "mum@example.com", 30, 7, false, false, false },
				new object[] { next.SendMail, next.PriceLimit, next.ItemLimit, next.Music, next.SoundFX, next.OptDontRecieveOffers });
		}

		[Fact]
		public void Settings_TakeAnAddressWithALongTopLevelDomain()
		{
			var settings = (SettingsViewModel)Presenter(typeof(SettingsViewModel)).Last.ViewModel;
			settings.SendMail = "mum@example.family";
			Assert.False(settings.InvalidEmail);
		}

		[Fact]
		public void DeletedList_TakesItsPhotoAndDrawingWithIt()
		{
			var list = NewActiveList("Ann");
			var wishlists = Get<WishlistService>();
			var files = Get<FileService>();
			string drawing = wishlists.ActiveDrawingPath + ".png";
			files.WriteBytes(drawing, new byte[] { 1 });
			// Cleared first because deleting the active list is refused, as the manage-lists test
			// shows.
			wishlists.ClearActive();

			Assert.True(wishlists.DeleteWishlist(list));
			Assert.False(files.Exists(list.Profile.PhotoUri));
			Assert.False(files.Exists(drawing));
		}

		[Fact]
		public void Send_MailsTheListWithFavouritesMoodboardAndSelfie()
		{
			NewActiveList("Ann");
			var wishlists = Get<WishlistService>();
			wishlists.AddProduct(new Product { Id = "p1", Price = 9.99m });
			wishlists.AddProduct(new Product { Id = "p2", Price = 5m });
			Get<SettingsService>().SendMail = "mum@example.com";
			// Reset to null; the last check expects false once the list is sent.
			Get<SettingsService>().SentAWishlist = null;
			var presenter = Presenter(typeof(MoodboardViewModel));
			var board = (MoodboardViewModel)presenter.Last.ViewModel;
			// Favouriting the first product puts p1 in PrioritisedProducts and leaves p2 in
			// Products.
			board.OnFavouriteObject(board.Objects.OfType<WishlistProduct>().First());
			board.OnSend();
			((ConfirmSendViewModel)presenter.Last.ViewModel).OnConfirm();
			// OnViewOpened is called by hand on the screen shown after confirming; the test then
			// waits for SendCompleteView.
			presenter.Last.ViewModel.OnViewOpened();
			WaitFor(() => presenter.Last is SendCompleteView);

			// s_mail is the body the server received at /mail.
			var mail = JObject.Parse(s_mail);
			Assert.Equal("mum@example.com", (string)mail["EmailAddress"]);
			Assert.Equal(new[] { "p1" }, mail["PrioritisedProducts"].ToObject<string[]>());
			Assert.Equal(new[] { "p2" }, mail["Products"].ToObject<string[]>());
			Assert.Equal("Ann", (string)mail["WishlistName"]);
			Assert.False(string.IsNullOrEmpty((string)mail["Moodboard"]) || string.IsNullOrEmpty((string)mail["Selfie"]));
			Assert.NotNull(wishlists.Active.LastSent);
			Assert.False(Get<SettingsService>().SentAWishlist);
		}
	}
}
