/*
 * Drives the Android client of Consortium through Application, Looper and ActivityStack hooks.
 * Start resets the data root, resource roots and open activities. It then creates ConsortiumApp,
 * calls OnCreate, launches DroidSplash and clears the static service caches before running the
 * main looper. Tests then show DroidHomeViewModel and check activities, fragments, bound controls
 * and dialogs. Shows, closes and back presses only take effect on the main looper, so each is
 * followed by Pump before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Consortium.Controls.Droid;
using TinyIoC;
using Xunit;

[assembly: ConsortiumViewProvider]
[assembly: ConsortiumViewModelProvider]

namespace KidsWishlist.Tests.Droid
{
	/// <summary>The ids of the tests' layouts (tests/Droid/Resources).</summary>
	public static class Resource
	{
		public static class Layout
		{
			public const int droid_home = 0x7f7e0001;
			public const int droid_cell = 0x7f7e0002;
			public const int droid_page = 0x7f7e0003;
		}

		public static class Id
		{
			public const int droid_name = 0x7f7e0101;
			public const int droid_edit = 0x7f7e0102;
			public const int droid_tap = 0x7f7e0103;
			public const int droid_kids = 0x7f7e0104;
			public const int droid_cell = 0x7f7e0105;
			public const int droid_page = 0x7f7e0106;
			public const int droid_pages = 0x7f7e0107;
		}
	}
}

namespace KidsWishlist.Tests
{
	using Resource = KidsWishlist.Tests.Droid.Resource;

	public class Kid
	{
		public string Name { get; set; }
	}

	public class DroidHomeViewModel : ConsortiumViewModel
	{
		string m_name;
		public string Name { get { return m_name; } set { m_name = value; RaisePropertyChanged(() => Name); } }
		/// <summary>
		/// Two kids feed the collection and pager controls; the tests rely on Ann at index 0 and Bo
		/// at index 1.
		/// </summary>
		public List<Kid> Kids { get; } = new List<Kid> { new Kid { Name = "Ann" }, new Kid { Name = "Bo" } };
		public int Taps;
		public object Picked;
		public string Returned;
		public void Init(string name) { Name = name; }
		public void OnTap() { Taps++; }
		public void OnPick(object kid) { Picked = kid; }
		public void OnReturn(string answer) { Returned = answer; }
		/// <summary>
		/// showType lets a test ask for a Modal or other presentation instead of the default.
		/// </summary>
		public void Show<T>(object parameters = null, ViewShowType showType = ViewShowType.Default) { ShowViewModel<T>(parameters, showType); }
	}

	public class DroidChildViewModel : ConsortiumViewModel
	{
		public void Show<T>(ViewShowType showType) { ShowViewModel<T>(showType); }
	}

	public class DroidPageViewModel : ConsortiumViewModel
	{
		public string Title { get { return "Page"; } }
	}

	public class DroidHomeView : ConsortiumNavigationView
	{
		public DroidHomeView() : base(Resource.Layout.droid_home) { }
	}

	public class DroidChildView : ConsortiumActivity
	{
		public DroidChildView() : base(0) { }
	}

	public class DroidPageView : ConsortiumFragment
	{
		public DroidPageView() : base(Resource.Layout.droid_page) { }
	}

	/// <summary>The app's first activity: the splash that waits for the start-up.</summary>
	public class DroidSplash : ConsortiumAppActivity
	{
		public readonly List<string> Calls = new List<string>();
		/// <summary>
		/// A zero splash duration lets the splash finish within the first Pump.
		/// </summary>
		public DroidSplash() { SplashDurationMs = 0; }
		public override void InitializationComplete() { Calls.Add("init"); }
		public override void SplashComplete() { Calls.Add("splash"); }
	}

	public class DroidTests : IDisposable
	{
		/// <summary>Forgets the services that static caches took from the container, which each test set-up fills anew.</summary>
		public void Dispose()
		{
			ForgetCaches();
		}

		internal static void ForgetCaches()
		{
			// The private static fields are found by name, so if either name does not match,
			// GetField yields null and SetValue throws.
			foreach (var field in new[] { typeof(ConsortiumViewModel).GetField("s_manager", BindingFlags.NonPublic | BindingFlags.Static), typeof(ThreadUtility).GetField("m_device", BindingFlags.NonPublic | BindingFlags.Static) })
			{
				field.SetValue(null, null);
			}
		}

		static T Get<T>() where T : class { return TinyIoCContainer.Current.Resolve<T>(); }
		/// <summary>
		/// Runs the main looper until it is idle, so posted UI work completes before assertions.
		/// </summary>
		static void Pump() { Looper.MainLooper.RunUntilIdle(20, 5000); }

		/// <summary>As the device starts the app: its [Application] made and OnCreate'd, the UI loop run.</summary>
		ConsortiumApp Start()
		{
			var root = AppContext.BaseDirectory;
			// Walks up from the output directory until a folder containing
			// 002_ConsortiumClientDroid is found; without one, the walk reaches a null root and
			// Path.Combine throws.
			while (!Directory.Exists(Path.Combine(root, "002_ConsortiumClientDroid")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			// A fresh data root per start keeps files from earlier tests out.
			Application.DataRoot = Directory.CreateTempSubdirectory("droid").FullName;
			Application.ResourceRoots.Clear();
			// Resources are looked up in the tests' own folder first, then in the client and
			// controls projects.
			Application.ResourceRoots.AddRange(new[] { "tests/Droid", "002_ConsortiumClientDroid", "004_ConsortiumControlsDroid" }.Select(x => Path.Combine(root, x)));
			Android.Content.Res.ResourceTable.Reset();
			// The stack is copied because Finish changes it while the loop runs.
			foreach (var activity in ActivityStack.Activities.ToList())
			{
				activity.Finish();
			}
			Pump();

			// The NLog configuration is saved and restored afterwards, so whatever the app
			// start-up sets does not carry over to other tests.
			var log = NLog.LogManager.Configuration;
			var app = new ConsortiumApp(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			app.OnCreate();
			app.StartActivity(new Intent(app, typeof(DroidSplash)).AddFlags(ActivityFlags.NewTask));
			// Clears the static caches after OnCreate has filled the container, so later lookups
			// see the services this start registered.
			Dispose();
			Pump();
			NLog.LogManager.Configuration = log;
			return app;
		}

		static DroidHomeView ShowHome()
		{
			var presenter = Get<IConsortiumPresenter>();
			presenter.Show(typeof(DroidHomeViewModel), MethodUtility.ToJsonParameters(presenter, new { name = "Ann" }));
			Pump();
			// After pumping, the top activity must be the home view, or the test fails here.
			return Assert.IsType<DroidHomeView>(ActivityStack.Current);
		}

		[Fact]
		public void Startup_RegistersTheServices_AndCallsTheObservers()
		{
			var app = Start();

			Assert.Equal(new[] { "init", "splash" }, Assert.IsType<DroidSplash>(ActivityStack.Current).Calls);
			Assert.IsType<ConsortiumPresenter>(Get<IConsortiumPresenter>());
			// One presenter instance also serves as the view resolver.
			Assert.Same(Get<IConsortiumPresenter>(), Get<IConsortiumViewResolver>());
			Assert.IsType<MobileDevice>(Get<IMobileDevice>());
			Get<FileService>().WriteText("library://droid.txt", "kite");
			// The library scheme writes into the app's FilesDir.
			Assert.Equal("kite", File.ReadAllText(Path.Combine(app.FilesDir.AbsolutePath, "droid.txt")));
		}

		[Fact]
		public void ShowViewModel_StartsTheActivity_AndCloseOrBackReturnToTheParent()
		{
			Start();
			var home = ShowHome();
			var vm = Assert.IsType<DroidHomeViewModel>(home.ViewModel);
			Assert.Equal("Ann", vm.Name);

			vm.Show<DroidChildViewModel>();
			Pump();
			var child = Assert.IsType<DroidChildView>(ActivityStack.Current);
			((ConsortiumViewModel)child.ViewModel).Close(new { answer = "yes" });
			Pump();
			Assert.Same(home, ActivityStack.Current);
			Assert.Equal("yes", vm.Returned);

			vm.Show<DroidChildViewModel>();
			Pump();
			((ConsortiumViewModel)((DroidChildView)ActivityStack.Current).ViewModel).SetReturnParameters(new { answer = "back" });
			ActivityStack.Back();
			Pump();
			Assert.Same(home, ActivityStack.Current);
			Assert.Equal("back", vm.Returned);
		}

		[Fact]
		public void FragmentViews_AttachToTheirTarget_OrOverlayTheScreen()
		{
			Start();
			var home = ShowHome();
			var vm = (DroidHomeViewModel)home.ViewModel;

			vm.Show<DroidPageViewModel>();
			Pump();
			// A fragment view shown from home is added to home's own fragment manager.
			var page = Assert.IsType<DroidPageView>(home.SupportFragmentManager.Fragments.Last());
			Assert.Equal("Page", ((TextView)page.View).Text);
			((ConsortiumViewModel)page.ViewModel).Close(ViewCloseType.CurrentView);
			Pump();
			Assert.DoesNotContain(page, home.SupportFragmentManager.Fragments);

			vm.Show<DroidChildViewModel>();
			Pump();
			var child = (DroidChildView)ActivityStack.Current;
			((DroidChildViewModel)child.ViewModel).Show<DroidPageViewModel>(ViewShowType.Overlay);
			Pump();
			var over = Assert.IsType<DroidPageView>(child.SupportFragmentManager.Fragments.Last());
			((DroidChildViewModel)child.ViewModel).Show<DroidPageViewModel>(ViewShowType.ClearStackAndPush);
			Pump();
			Assert.DoesNotContain(over, child.SupportFragmentManager.Fragments);
			Assert.IsType<DroidPageView>(Assert.IsType<ConsortiumModalWrapper>(ActivityStack.Current).SupportFragmentManager.Fragments.Single());

			// Modal wraps the page in its own ConsortiumModalWrapper activity instead of adding it
			// to home.
			vm.Show<DroidPageViewModel>(null, ViewShowType.Modal);
			Pump();
			var modal = Assert.IsType<ConsortiumModalWrapper>(ActivityStack.Current);
			Assert.IsType<DroidPageView>(modal.SupportFragmentManager.Fragments.Single());
		}

		[Fact]
		public void BindInflate_BindsProperties_TwoWay_Commands_AndTheControlsItems()
		{
			Start();
			var home = ShowHome();
			var vm = (DroidHomeViewModel)home.ViewModel;
			var name = home.FindViewById<TextView>(Resource.Id.droid_name);
			var edit = home.FindViewById<EditTextControl>(Resource.Id.droid_edit);

			vm.Name = "Bo";
			Assert.Equal("Bo", name.Text);
			edit.Text = "Cy";
			Assert.Equal("Cy", vm.Name);
			home.FindViewById<ButtonControl>(Resource.Id.droid_tap).PerformClick();
			Assert.Equal(1, vm.Taps);

			var kids = home.FindViewById<CollectionControl>(Resource.Id.droid_kids);
			Assert.Equal(2, kids.Adapter.Count);
			var cell = kids.Adapter.GetView(1, null, kids);
			Assert.Equal("Bo", cell.FindViewById<TextView>(Resource.Id.droid_cell).Text);
			// Position 0 is passed to the click handler, so the first kid is picked, not the
			// clicked cell's kid.
			kids.PerformItemClick(cell, 0, 0);
			Assert.Same(vm.Kids[0], vm.Picked);

			var pages = home.FindViewById<PagerControl>(Resource.Id.droid_pages);
			// The pager builds one page per kid, and scrolling to page 1 picks Kids[1].
			Assert.Equal(new[] { "Ann", "Bo" }, pages.Descendants(false).OfType<TextView>().Select(t => t.Text));
			pages.ScrollToPage(1, false);
			Assert.Same(vm.Kids[1], vm.Picked);
		}

		[Fact]
		public void SpannedFromHtml_SizesFontTextAsHtmlDoes()
		{
			Start();
			var text = (Android.Text.SpannedString)new SpannedFromHtmlConverter().ConvertValue("<font size=\"3\">a</font><font size=\"9\">b</font>", null);

			Assert.Equal("ab", text.ToString());
			// Font size 3 maps to a relative size of 1 and size 9 to 3.
			Assert.Equal(new[] { 1f, 3f }, text.GetSpans(0, 2, null).OfType<Android.Text.Style.RelativeSizeSpan>().Select(s => s.SizeChange));
		}

		[Fact]
		public void AlertToastAndSpinner_ReachTheScreen()
		{
			Start();
			ShowHome();
			var picked = -1;
			Get<IAlertBox>().ShowYesNo("Send?", "To Gran", i => picked = i);
			Get<IToastService>().Show("Sent");
			var spinner = Get<ISpinnerService>().Show("Sending");
			Pump();

			var alert = Dialog.Showing.OfType<AlertDialog>().First(d => d.Title == "Send?");
			Assert.Equal("To Gran", alert.Message);
			// The positive button passes 1 to the callback.
			alert.GetButton((int)DialogButtonType.Positive).PerformClick();
			Assert.Equal(1, picked);
			Assert.Equal("Sent", Toast.Shown.Last().Text);
			Assert.Contains(Dialog.Showing, d => d is ProgressDialog);
			Get<ISpinnerService>().Dismiss(spinner);
			Pump();
			Assert.DoesNotContain(Dialog.Showing, d => d is ProgressDialog);
		}
	}
}
