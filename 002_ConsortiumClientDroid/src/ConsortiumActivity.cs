/*
 * Base Android activity that ties one view model to one screen and drives it through the
 * ConsortiumViewState cycle: Closed, Opening, Opened, Closing, then Closed again. OnCreate reads a
 * JSON view request from the launching intent and asks the resolver registered in TinyIoC for the
 * matching view model. It also builds an optional ConsortiumActionBar and inflates the layout.
 * Later lifecycle overrides report to both the view model and the resolver: OnStart marks the view
 * opened, OnStop sends return parameters once Close has started, and OnDestroy closes, unregisters
 * and disposes. The ActionBar shows the bar of the topmost open ConsortiumFragment, or the
 * activity's own bar when there is none.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;
using TinyIoC;
using Consortium.Client.Droid.Extensions;
using Android.Content;

namespace Consortium.Client.Droid
{
	public abstract class ConsortiumActivity : FragmentActivity , IConsortiumActivity, IConsortiumView, IConsortiumStartActivityForResult, IBindTarget
	{
		private int m_layoutId;

		private string m_title;
		private string m_subtitle;

		private IConsortiumViewResolver m_viewResolver;

		private readonly ILogger m_logger;

		protected bool IsPhone { get; private set; }
		protected bool IsDisposed { get; private set; }


		/// <summary>
		/// Applied to RequestedOrientation at the very start of OnCreate; by default it is the
		/// app-wide orientation.
		/// </summary>
		protected virtual ScreenOrientation Orientation { get{ return ConsortiumApp.Instance.Orientation; }}

		public virtual string ViewName { get; private set; }

		public ConsortiumViewRequest ViewRequest{ get; set; }

		public ConsortiumViewState ViewState { get; set; }

		public ConsortiumActionBar NavBar { get; set; }

		public IConsortiumViewModel ViewModel { get; private set; }

		public object BindContext 
		{
			get
			{
				return ViewModel;
			}
		} 

		public int RefreshIcon {get; protected set;}

		public IConsortiumViewContainer FrameContainer { get; protected set; }


		public string Title 
		{ 
			get
			{ 
				return m_title;
			}
			set
			{
				m_title = value;
				if(NavBar != null)
				{
					NavBar.Title = value;
				}
			}
		}

		public string Subtitle 
		{		
			get
			{ 
				return m_subtitle;
			}
			set
			{

				m_subtitle = value;
				if(NavBar != null)
				{
					NavBar.SubTitle = value;
				}
			}
		}

		protected IStringService Localiser { get; private set; }

		protected ILogger Logger
		{
			get { return m_logger; }
		}

		public event EventHandler<ConsortiumIntentResultEventArgs> OnIntentResult;

		/// <summary>
		/// A layoutId of 0 means OnCreate inflates no root content. The logger and string service
		/// are resolved here, before OnCreate runs.
		/// </summary>
		protected ConsortiumActivity(int layoutId)
		{
			m_logger = TinyIoCContainer.Current.Resolve<ILogger> ();

			m_layoutId = layoutId;
			ViewState = ConsortiumViewState.Closed;
			RefreshIcon = Resource.Drawable.consortium_icon_refresh;

			Localiser = TinyIoCContainer.Current.Resolve<IStringService>();
		}

		#region Lifecycle

		/// <summary>
		/// Managed references are dropped only when disposing is true; IsDisposed is set on either
		/// path. OnDestroy calls this as its last step.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			base.Dispose (disposing);

			if (disposing) 
			{
				m_viewResolver = null;
				ViewRequest = null;
				ViewModel = null;
				NavBar = null;
			}

			IsDisposed = true;
		}
		/// <summary>
		/// An activity cannot present itself through this interface member; it always throws
		/// NotSupportedException.
		/// </summary>
		public bool Present ()
		{
			throw new NotSupportedException ();
		}

		/// <summary>
		/// Only an Opened activity moves to Closing and finishes; calls made while still opening,
		/// or repeated calls, do nothing. The Closing state is what makes OnStop send return
		/// parameters.
		/// </summary>
		public virtual void Close ()
		{
			if(ViewState == ConsortiumViewState.Opened)
			{
				ViewState = ConsortiumViewState.Closing;
				this.Finish ();
			}
		}
		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Orientation, view state and the NavBar are all set up before base.OnCreate runs.
			RequestedOrientation = Orientation;

			ViewState = ConsortiumViewState.Opening;

			IsPhone = TinyIoCContainer.Current.Resolve<IMobileDevice>().IsPhone;

			// True when the activity is recreated from state saved by OnSaveInstanceState, which
			// always writes IsResumed as true.
			var resumed = (savedInstanceState != null && savedInstanceState.GetBoolean ("IsResumed", false));
			ViewRequest = ConsortiumViewRequest.FromJson(Intent.GetStringExtra("ViewRequest"));

			// The view name is the view model type with a trailing Model removed, so
			// LoginViewModel gives LoginView; any other type name leaves ViewName null.
			if(ViewRequest.ViewModelType.EndsWith("Model"))
			{
				ViewName = ViewRequest.ViewModelType.Substring(0, ViewRequest.ViewModelType.Length-"Model".Length);
			}

			m_viewResolver = TinyIoCContainer.Current.Resolve<IConsortiumViewResolver>();

			// Matching view model is registered
			ViewModel = m_viewResolver.Register (this);

			// A window that requested NoTitle before this point, as a subclass may do before
			// calling OnCreate, gets no NavBar, and every later NavBar step is skipped.
			if(this.Window != null && !this.Window.HasFeature(WindowFeatures.NoTitle))
			{
				NavBar = new ConsortiumActionBar (LayoutInflater);
			}

			SupportFragmentManager.BackStackChanged += OnBackStackChanged;
			base.OnCreate (savedInstanceState);

			if(NavBar != null)
			{
				NavBar.Title = Title;
				NavBar.SubTitle = Subtitle;
				// Attaches either the top fragment's bar or this NavBar to the ActionBar before
				// any back stack change has fired.
				OnBackStackChanged (this, null);
			}

			// Inform the view model
			if(!resumed)
			{
				// A fresh start opens the view model; a recreation resumes it instead.
				ViewModel.OnViewOpened ();
			}
			else 
			{
				ViewModel.OnViewResumed ();
			}

			this.Window.SetSoftInputMode (SoftInput.AdjustResize);

			// Create the root content
			if (m_layoutId != 0)
			{
				// Tags on the inflated root supply the title and subtitle only when none were set
				// earlier.
				var content = this.BindInflate(m_layoutId, null);

				if(string.IsNullOrEmpty(Title) && content.GetTag(Resource.Id.navbar_title) != null)
				{
					Title = (string)content.GetTag(Resource.Id.navbar_title);
				}

				if(string.IsNullOrEmpty(Subtitle) && content.GetTag(Resource.Id.navbar_subtitle) != null)
				{
					Subtitle = (string)content.GetTag(Resource.Id.navbar_subtitle);
				}

				// A root that implements IConsortiumViewContainer and reports HasRefresh gets a
				// refresh button on the right of the NavBar.
				FrameContainer = content as IConsortiumViewContainer;
				if(FrameContainer != null && FrameContainer.HasRefresh && NavBar != null)
				{
					var button = MakeRefreshButton();
					NavBar.AppendRightBarButton(button);
				}

				// Show
				SetContentView(content);
			}
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			// CurrentActivity is updated on every start and resume; OnDestroy clears it only if it
			// still points to this activity.
			ConsortiumApp.CurrentActivity = this;
			// Only the first start after OnCreate moves Opening to Opened and notifies the
			// resolver; restarts after a stop leave the state at Opened.
			if(ViewState == ConsortiumViewState.Opening)
			{
				ViewState = ConsortiumViewState.Opened;
				m_viewResolver.Opened (this);
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			ViewModel.OnViewPaused ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			ConsortiumApp.CurrentActivity = this;
			m_viewResolver.OpenedAndVisible (this);
			ViewModel.OnViewResumed ();
		}

		protected override void OnStop ()
		{
			// Closing is set by Close, so return parameters go out only on a stop that follows
			// Close.
			if (ViewState == ConsortiumViewState.Closing) 
			{
				m_viewResolver.SendReturnParamaters (this);
			}

			base.OnStop ();
		}

		protected override void OnDestroy ()
		{
			SupportFragmentManager.BackStackChanged -= OnBackStackChanged;
			if(ConsortiumApp.CurrentActivity == this)
			{
				ConsortiumApp.CurrentActivity = null;
			}

			base.OnDestroy ();

			// The view model and resolver are told only after base.OnDestroy. Dispose then nulls
			// ViewModel and the resolver reference, so nothing after this call may use them.
			ViewModel.OnViewClosed();
			m_viewResolver.Unregister (this);
			this.ClearAllBindings ();
			ViewState = ConsortiumViewState.Closed;
			this.Dispose ();
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			outState.PutBoolean ("IsResumed", true);

			base.OnSaveInstanceState (outState);
		}
		#endregion

		#region Implementations

		/// <summary>
		/// Returns the position of fragment in SupportFragmentManager.Fragments, scanning from the
		/// top. Returns -1 when the list is null or empty, or when the fragment is not in it.
		/// Drawer views treat 0 as the root fragment.
		/// </summary>
		protected virtual int GetFragmentIndex(ConsortiumFragment fragment)
		{
			if(SupportFragmentManager.Fragments == null || SupportFragmentManager.Fragments.Count == 0)
			{
				return -1;
			}
			// We need to find out the order of the fragments on the stack, start from top
			for(var i = SupportFragmentManager.Fragments.Count -1; i >= 0; --i)
			{
				if(SupportFragmentManager.Fragments[i] == fragment)
				{
					return i;
				}				
			}

			return -1;
		}

		/// <summary>
		/// Fragments of other types and fragments in the Closing state are skipped, so a fragment
		/// being dismissed never owns the ActionBar.
		/// </summary>
		protected virtual ConsortiumFragment GetTopFragment()
		{
			if(SupportFragmentManager.Fragments == null || SupportFragmentManager.Fragments.Count == 0)
			{
				return null;
			}

			for(var i = SupportFragmentManager.Fragments.Count -1; i >= 0; --i)
			{
				var fragment = SupportFragmentManager.Fragments[i] as ConsortiumFragment;
				if(fragment != null && fragment.ViewState != ConsortiumViewState.Closing)
				{
					return fragment;
				}
			}

			return null;
		}

		protected virtual void OnAttachActionBar(ConsortiumFragment fragment)
		{
			
		}
		/// <summary>
		/// Keeps the ActionBar showing the bar of the visible screen. When the top fragment has no
		/// NavBar, nothing is attached.
		/// </summary>
		protected virtual void OnBackStackChanged(object sender, EventArgs e)
		{
			var top = GetTopFragment ();
			if(top != null)
			{
				// Attach the fragments navigation bar
				if(top.NavBar != null)
				{
					top.NavBar.Attach (ActionBar);
				}
			}
			// There is no fragments, bind to the View Nav Bar
			else if(NavBar != null)
			{
				// Attach the activity navigation bar
				NavBar.Attach (ActionBar);
			}
		}

		/// <summary>
		/// A plain activity has no in-activity history, so back closes the whole view.
		/// </summary>
		public override void OnBackPressed()
		{
			// Close this activity
			Close();
		}

		public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
		{
			base.OnAttachFragment (fragment);

			var consortiumFragment = fragment as ConsortiumFragment;
			if(consortiumFragment != null)
			{
				// Each ConsortiumFragment gets a new bar built from its own title and subtitle
				// before subclasses style it in OnAttachActionBar.
				consortiumFragment.NavBar = new ConsortiumActionBar(LayoutInflater, consortiumFragment.Title, consortiumFragment.Subtitle);

				OnAttachActionBar(consortiumFragment);
			}
		}

		public override void OnUserInteraction()
		{
			base.OnUserInteraction ();
			// App-wide UTC timestamp of the latest user interaction.
			ConsortiumApp.LastInteraction = DateTime.UtcNow;
		}



		#endregion

		#region Activity results

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (OnIntentResult != null) 
			{
				OnIntentResult (this, new ConsortiumIntentResultEventArgs(requestCode, resultCode, data));
			}
		}
		#endregion

		#region Events

		private BarButton MakeRefreshButton()
		{
			var barButton = new BarButton(this);
			barButton.SetBackgroundResource(RefreshIcon);
			barButton.Click += OnRefreshButton;
			return barButton;
		}

		/// <summary>
		/// Reload is ignored while the frame container is loading in the foreground or background,
		/// so taps during a load do not start another one.
		/// </summary>
		private void OnRefreshButton(object sender, EventArgs e)
		{
			if(FrameContainer != null)
			{
				if(FrameContainer.IsLoading || FrameContainer.IsBackgroundLoading)
				{
					return;
				}
			}
			ViewModel.OnViewReload ();
		}
		#endregion

		/// <summary>
		/// Hides the soft keyboard for the top fragment's view; it does nothing when no open
		/// ConsortiumFragment is on top.
		/// </summary>
		protected virtual void HideKeyboard()
		{
			var current = GetTopFragment();
			if(current != null)
			{
				var inputManager = (global::Android.Views.InputMethods.InputMethodManager) GetSystemService(global::Android.Content.Context.InputMethodService);
				KeyboardUtility.HideKeyboard(current.View, inputManager);
			}
		}
	}
}
