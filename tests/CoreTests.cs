/*
 * Exercises the Consortium core away from a device, using one shared TinyIoC container. The static
 * constructor configures NLog with an in-memory target and registers every [ConsortiumService]
 * type as a singleton. It adds proxy fakes for the device and string services and maps the
 * "library" and "cache" schemes to a temporary folder. Before each test, the instance constructor
 * clears the static service caches through DroidTests.ForgetCaches. TestPresenter, TestView and
 * KidViewModel let showing, initialising and returning between view models be checked by type
 * name, and Label is a minimal bind target with a two-way property, an event and a command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Core.Services;
using Consortium.Client.Core.Utility;
using Consortium.Client.Droid;
using Consortium.Controls.Core;
using TinyIoC;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>Device and string service for the core tests: main-thread calls run at once, strings fall back.</summary>
	public class CoreFake<T> : DispatchProxy
	{
		/// <summary>
		/// Create&lt;T, CoreFake&lt;T&gt;&gt; builds a runtime class implementing interface T whose
		/// every member call is routed to Invoke, so T must be an interface.
		/// </summary>
		public static T Make() { return Create<T, CoreFake<T>>(); }

		protected override object Invoke(MethodInfo method, object[] args)
		{
			// The Action runs on the calling thread straight away, so main-thread work finishes
			// synchronously; it then falls through to the default return below.
			if (method.Name == "InvokeOnMainThread") ((Action)args[0])();
			if (method.Name == "get_Platform") return Platform.Android;
			// Any method named Get returns its last argument, e.g. Get("key", "fallback") gives
			// "fallback", so string lookups yield their default text.
			if (method.Name == "Get") return args[args.Length - 1];
			// Every other call returns the type's default: 0 or false for value types, null for
			// reference types; void is excluded because Activator cannot create it.
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}
	}

	public class Label : IBindTarget
	{
		string m_entry;
		public object BindContext { get; set; }
		public string Text { get; set; }
		public ICommand Command { get; set; }
		public event EventHandler EntryChanged;
		public event EventHandler Click;
		/// <summary>
		/// Each write raises EntryChanged, the event the binding test registers as the two-way
		/// trigger, which is how a typed value reaches the view model.
		/// </summary>
		public string Entry { get { return m_entry; } set { m_entry = value; EntryChanged?.Invoke(this, EventArgs.Empty); } }
		/// <summary>
		/// Click is invoked without a null check, so a binding must subscribe to it (as "Click
		/// OnTap" does) before Tap is called.
		/// </summary>
		public void Tap() { Click(this, EventArgs.Empty); }
	}

	public class KidViewModel : ConsortiumViewModel
	{
		string m_name;
		/// <summary>
		/// RaisePropertyChanged is what lets bound text such as "Hi {0}" follow Name.
		/// </summary>
		public string Name { get { return m_name; } set { m_name = value; RaisePropertyChanged(() => Name); } }
		public int Taps;
		public object Picked, Returned, Early;
		public IConfiguration Values;
		public void Init(string name) { Name = name; }
		public void OnTap() { Taps++; }
		public void OnPick(object item) { Picked = item; }
		/// <summary>
		/// OnEarlyReturn receives the action as soon as the child sends its return parameters,
		/// before the child closes.
		/// </summary>
		public void OnEarlyReturn(string action) { Early = action; }
		/// <summary>
		/// The three OnReturn overloads catch a string action, the date picker's DateTime and the
		/// picker's int-and-bool pair.
		/// </summary>
		public void OnReturn(string action) { Returned = action; }
		public void OnReturn(DateTime value) { Returned = value; }
		/// <summary>
		/// Only the int is kept, so after a picker returns, Returned holds the picked index.
		/// </summary>
		public void OnReturn(int value1, bool value2) { Returned = value1; }
		/// <summary>
		/// The same returned values arrive here as a configuration, read back by the key "action".
		/// </summary>
		public override void OnViewDidReturn(IConfiguration values) { Values = values; }
		public void Show<T>(object parameters) { ShowViewModel<T>(parameters); }
	}

	public abstract class TestView : IConsortiumView
	{
		public ConsortiumPresenterBase Presenter;
		/// <summary>
		/// The view name is the class name, the same key FindViews uses for its dictionary.
		/// </summary>
		public string ViewName { get { return GetType().Name; } }
		public ConsortiumViewRequest ViewRequest { get; set; }
		public ConsortiumViewState ViewState { get; set; }
		public IConsortiumViewModel ViewModel { get; set; }
		public bool Present() { return true; }
		/// <summary>
		/// Presenter must already be set, as PresentView does, because closing unregisters the view
		/// from it.
		/// </summary>
		public void Close() { ViewState = ConsortiumViewState.Closed; Presenter.Unregister(this); }
	}
	public class KidView : TestView { }
	public class PickerView : TestView { }
	public class DatePickerView : TestView { }

	/// <summary>The least presenter on the base: views by name, each opened at once.</summary>
	public class TestPresenter : ConsortiumPresenterBase
	{
		public TestView Last;

		static IDictionary<string, Type> ByName<T>(IEnumerable<Assembly> assemblies)
		{
			// Collects each concrete type assignable to T across the assemblies, keyed by simple
			// name; ToDictionary throws if two scanned types share a name.
			return assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract).ToDictionary(t => t.Name);
		}

		protected override IDictionary<string, Type> FindViews(IEnumerable<Assembly> assemblies) { return ByName<IConsortiumView>(assemblies); }

		protected override IDictionary<string, Type> FindViewModels(IEnumerable<Assembly> assemblies) { return ByName<IConsortiumViewModel>(assemblies); }

		protected override bool PresentView(ConsortiumViewRequest request, Type viewType)
		{
			// the view is the last one only once it has its view model (a view model's thread may look at it)
			var view = (TestView)Activator.CreateInstance(viewType);
			view.Presenter = this;
			view.ViewRequest = request;
			// Register pairs the new view with a view model and returns it.
			view.ViewModel = Register(view);
			view.ViewState = ConsortiumViewState.Opened;
			Last = view;
			Opened(view);
			// Returning true reports the view as presented at once, with no platform transition.
			return true;
		}
	}

	public class Toy
	{
		public string Name { get; set; }
	}

	public class CoreTests
	{
		/// <summary>
		/// A new temporary directory per run keeps runs from seeing each other's files.
		/// </summary>
		static readonly string s_root = Directory.CreateTempSubdirectory("core").FullName;
		/// <summary>
		/// With this layout, entries read like "Info|hello kid", the exact strings the logging test
		/// looks for.
		/// </summary>
		static readonly NLog.Targets.MemoryTarget s_log = new NLog.Targets.MemoryTarget { Layout = "${level}|${message}" };

		static CoreTests()
		{
			// As the app starts: NLog configured, every [ConsortiumService] registered, schemes set.
			var config = new NLog.Config.LoggingConfiguration();
			config.AddRuleForAllLevels(s_log);
			NLog.LogManager.Configuration = config;
			var container = TinyIoCContainer.Current;
			// Each type in the core assembly carrying ConsortiumServiceAttribute is registered as
			// a singleton under its own type.
			foreach (var type in typeof(ConsortiumIoC).Assembly.GetTypes().Where(t => t.GetCustomAttributes(typeof(ConsortiumServiceAttribute), false).Any()))
				container.RegisterSingleton(type);
			// The device and string services are registered as the proxy fakes.
			container.Register(CoreFake<IMobileDevice>.Make());
			container.Register(CoreFake<IStringService>.Make());
			var files = container.Resolve<IFileService>();
			// Both schemes point at subfolders of the temporary root, so moving between them stays
			// on one disk.
			files.RegisterScheme("library", new FileSchemeLocal(Path.Combine(s_root, "library")));
			files.RegisterScheme("cache", new FileSchemeLocal(Path.Combine(s_root, "cache")));
			// Creates the library root before any test writes under it.
			files.MkDir("library://");
		}

		public CoreTests()
		{
			// xUnit builds a new instance per test, so the static caches are cleared before every
			// test.
			DroidTests.ForgetCaches();
		}

		static T Get<T>() where T : class { return TinyIoCContainer.Current.Resolve<T>(); }

		static void BindText(Label label, Type context, params string[] texts)
		{
			var factory = Get<BindingFactory>();
			// Each text such as "Text StringFromFormat(Name, 'Hi {0}')" is parsed with the label
			// as both owner and target and the view-model type as context. Select is lazy, so the
			// bindings are only built by ToList below.
			var bindings = texts.Select(text => { var member = new BindingMember(label, label, context); member.Parse(text); return factory.CreateBinding(member); });
			Get<BindingService>().AddBindings(label, bindings.ToList());
		}

		[Fact]
		public void BindingEngine_KeepsTargetsInStep_TwoWay_Commands_AndClears()
		{
			// Registering Entry with EntryChanged before binding lets "Entry Name TwoWay" listen
			// for changes coming from the label.
			Get<IBindingTwoWayRegistry>().AddTwoWayEvent<Label>(l => l.Entry, "EntryChanged");
			var vm = new KidViewModel { Name = "Ann" };
			var label = new Label { BindContext = vm };
			BindText(label, typeof(KidViewModel), "Text StringFromFormat(Name, 'Hi {0}')", "Entry Name TwoWay", "Click OnTap");
			// The fluent set binds Command to OnPick, so Execute("kite") hands "kite" to OnPick.
			label.CreateBindingSet<Label, KidViewModel>().Bind(label).For(l => l.Command).To("OnPick").Apply();

			Assert.Equal("Hi Ann", label.Text);
			vm.Name = "Bo";
			Assert.Equal("Hi Bo", label.Text);
			label.Entry = "Cy";
			Assert.Equal("Cy", vm.Name);
			Assert.Equal("Hi Cy", label.Text);
			label.Tap();
			label.Command.Execute("kite");
			Assert.Equal(1, vm.Taps);
			Assert.Equal("kite", vm.Picked);

			// After clearing, view-model changes no longer reach the label and the command is
			// removed, so the text stays "Hi Cy".
			label.ClearAllBindings();
			vm.Name = "Dee";
			Assert.Equal("Hi Cy", label.Text);
			Assert.Null(label.Command);
		}

		[Fact]
		public void Presenter_ShowsByName_CallsInit_AndReturnsToParentByName()
		{
			var presenter = new TestPresenter();
			presenter.CacheViewsAndViewModels(new[] { typeof(CoreTests).Assembly });
			// ToJsonParameters turns the anonymous object into the form Show takes, and
			// Init(string name) then receives "Ann".
			presenter.Show(typeof(KidViewModel), MethodUtility.ToJsonParameters(presenter, new { name = "Ann" }));
			var parent = (KidViewModel)presenter.Last.ViewModel;
			parent.Show<KidViewModel>(new { name = "Bo" });
			var child = (KidViewModel)presenter.Last.ViewModel;
			Assert.Equal(new[] { "Ann", "Bo" }, new[] { parent.Name, child.Name });

			child.SetReturnParameters(new ReturnParameter<string>("reload"));
			// Sending before closing reaches OnEarlyReturn; the later Close delivers OnReturn and
			// OnViewDidReturn to the parent.
			presenter.SendReturnParamaters(presenter.Last);
			Assert.Equal("reload", parent.Early);
			child.Close();
			Assert.Equal("reload", parent.Returned);
			Assert.Equal("reload", parent.Values.GetString("action"));
		}

		[Fact]
		public async Task Pickers_ReturnTheirPicksThroughCommandParam()
		{
			var presenter = new TestPresenter();
			// The picker view models live in their own assembly, which must be scanned too.
			presenter.CacheViewsAndViewModels(new[] { typeof(CoreTests).Assembly, typeof(PickerViewModel).Assembly });
			presenter.Show(typeof(KidViewModel));
			var parent = (KidViewModel)presenter.Last.ViewModel;

			parent.Show<DatePickerViewModel>(new { title = "Birthday", initialValue = "2021-03-04" });
			var date = (DatePickerViewModel)presenter.Last.ViewModel;
			Assert.Equal("Birthday", date.Title);
			await date.OnDone();
			Assert.Equal(new DateTime(2021, 3, 4), parent.Returned);

			// Items arrive as a JSON string and are parsed into a list; startIndex 1 selects
			// "ball", and OnDone returns that index.
			parent.Show<PickerViewModel>(new { items = "[\"kite\",\"ball\"]", startIndex = 1 });
			var picker = (PickerViewModel)presenter.Last.ViewModel;
			Assert.Equal(new[] { "kite", "ball" }, picker.Items);
			Assert.Equal(1, picker.SelectedIndex);
			await picker.OnDone();
			Assert.Equal(1, parent.Returned);
		}

		[Fact]
		public void FileService_Schemes_TextBytesJson_CopyMove_Dirs()
		{
			var files = Get<IFileService>();
			files.MkDir("library://toys");
			files.WriteText("library://toys/a.txt", "kite");
			files.AppendText("library://toys/a.txt", "!");
			files.WriteBytes("library://toys/b.bin", new byte[] { 1, 2 });
			files.WriteJSON("library://toys/c.json", new Toy { Name = "ball" });
			Assert.Equal("kite!", files.ReadText("library://toys/a.txt"));
			Assert.Equal(new byte[] { 1, 2 }, files.ReadBytes("library://toys/b.bin"));
			Assert.Equal("ball", files.ReadJSON<Toy>("library://toys/c.json").Name);

			Assert.True(files.Copy("library://toys/a.txt", "library://toys/d.txt"));
			Assert.True(files.Move("library://toys/b.bin", "cache://b.bin"));
			Assert.False(files.Copy("library://toys/missing.txt", "library://toys/e.txt"));
			Assert.Equal("kite!", files.ReadText("library://toys/d.txt"));
			Assert.False(files.Exists("library://toys/b.bin"));
			Assert.Equal(new byte[] { 1, 2 }, files.ReadBytes("cache://b.bin"));
			// The listing is sorted before the comparison, so the order of the directory listing
			// does not matter.
			Assert.Equal(new[] { "library://toys/a.txt", "library://toys/c.json", "library://toys/d.txt" }, files.Files("library://toys").OrderBy(f => f));
			Assert.Equal(new[] { "library://toys" }, files.Directories("library://"));
			Assert.True(files.RmDir("library://toys"));
			Assert.False(files.Exists("library://toys/a.txt"));
		}

		[Fact]
		public async Task CacheService_AddsGetsFromFile_AndExpires()
		{
			var cache = Get<ICacheStore>();
			await cache.Add("toy", new Toy { Name = "kite" }, TimeSpan.FromHours(1));
			await cache.Add("old", new Toy { Name = "ball" }, TimeSpan.FromMilliseconds(1));
			// Waiting 20 ms lets the 1 ms entry expire while the one-hour entry stays.
			await Task.Delay(20);

			// A fresh CacheService over the same file service must read what the first one wrote,
			// which shows entries persist to file.
			var reopened = new CacheService(Get<IFileService>(), Get<ICacheFileWriter>(), Get<ILogger>());
			Assert.Equal("kite", (await reopened.Get<Toy>("toy")).Name);
			Assert.Null(await reopened.Get<Toy>("old"));
			Assert.False(await reopened.Contains("old"));
		}

		[Fact]
		public async Task ScheduledTimer_RunsOnTheMainThreadOnce()
		{
			var count = 0;
			var done = new TaskCompletionSource<bool>();
			ScheduledTimer.CreateOneShot(TimeSpan.FromMilliseconds(10), () => { count++; done.TrySetResult(true); });
			// The 5 s delay bounds the wait, so a timer that never fires fails the test instead of
			// hanging it.
			Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(5000)));
			// The extra 100 ms gives the timer a chance to fire again, so a count of 1 shows it
			// ran only once.
			await Task.Delay(100);
			Assert.Equal(1, count);
		}

		[Fact]
		public void ConfigurationStore_TypedValues_AndAsBindingContainer()
		{
			var store = new ConfigurationStore();
			store.SetInt("age", 7);
			store.SetBoolean("sound", true);
			store.SetObject("toys", new List<string> { "kite" });
			store.Append(new Dictionary<string, string> { { "title", "My list" } });
			Assert.Equal(7, store.GetInt("age"));
			Assert.True(store.GetBoolean("sound"));
			Assert.Equal("kite", store.GetObject<List<string>>("toys")[0]);
			Assert.Equal("none", store.GetString("missing", "none"));

			// Registering the store as "Settings" lets the path Settings.title read from it,
			// whatever the bind context.
			Get<IBindingContainerRegistry>().AddValueContainer("Settings", store);
			var label = new Label { BindContext = new KidViewModel() };
			BindText(label, typeof(KidViewModel), "Text Settings.title");
			Assert.Equal("My list", label.Text);
		}

		[Fact]
		public void LogUtility_WritesThroughNLog()
		{
			LogUtility.Info("hello {0}", "kid");
			LogUtility.Error(new InvalidOperationException("boom"));
			Assert.Contains("Info|hello kid", s_log.Logs);
			Assert.Contains("Error|boom", s_log.Logs);
		}

		[Fact]
		public void ValueConverters_ConvertAsNamed()
		{
			var registry = Get<IBindingConverterRegistry>();
			Func<string, object, object, object> convert = (name, value, parameter) => registry.GetValueConverter(name).ConvertValue(value, parameter);
			Assert.Equal(true, convert("IsNull", null, null));
			Assert.Equal(false, convert("IsNotNull", null, null));
			Assert.Equal(true, convert("IsFalse", false, null));
			Assert.Equal(false, convert("IsNotZero", 0, null));
			Assert.Equal(true, convert("IsStringEmptyOrNull", "", null));
			Assert.Equal(true, convert("IsStringNotEmptyOrNull", "a", null));
			Assert.Equal(1f, convert("BoolToFloat", true, null));
			Assert.Equal("3", convert("ToString", 3, null));
			// Parameter "1" picks the element at index 1, "ball".
			Assert.Equal("ball", convert("IndexOf", new[] { "kite", "ball" }, "1"));
			Assert.Equal("2.50", convert("StringFromFormat", 2.5, "{0:0.00}"));
			Assert.Equal("01:30:00", convert("StringFromTimeSpan", TimeSpan.FromMinutes(90), null));
			// "{ds}" gives the day with its suffix, so 1 March becomes "1st March".
			Assert.Equal("1st March", convert("StringFromDateTime", new DateTime(2020, 3, 1), "{ds} MMMM"));
			// With "true", a date two days back gives "2d".
			Assert.Equal("2d", convert("AgeFromDateTime", DateTime.UtcNow.AddDays(-2), "true"));
		}
	}
}
