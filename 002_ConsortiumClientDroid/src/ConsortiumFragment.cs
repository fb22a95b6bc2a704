/*
 * Runs a support fragment that links a layout to a view model obtained from an
 * IConsortiumViewResolver. OnCreate resolves the resolver and restores the request, attach id,
 * name and layout from a saved bundle. OnCreateView registers with the resolver to get the
 * ViewModel, tells it the view opened or resumed, inflates the bound layout, reads nav bar titles
 * from tags and adds a refresh button when the root is a view container. Later lifecycle callbacks
 * are forwarded to the view model, and OnDestroyView unregisters and clears bindings. Present asks
 * a resolved target to attach this fragment, and Close asks it to detach. ViewState moves from
 * Invalidated to Creating, then Created, then Closing or back to Invalidated.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Support.V4.App;
using Consortium.Client.Core;
using Java.Lang;


using Exception = System.Exception;
using Consortium.Client.Droid.Extensions;

namespace Consortium.Client.Droid
{
    public class ConsortiumFragment : Android.Support.V4.App.Fragment, IConsortiumViewSource, IConsortiumView, IBindTarget, IConsortiumDrawerViewItem
    {
        /// <summary>
        /// Stripped by UpdateName, e.g. "LoginModel" becomes "Login".
        /// </summary>
        const string c_modelPostfix = "Model";

        int m_layoutId;
        string m_title;
        string m_subtitle;
        ConsortiumViewRequest m_viewRequest;
        IConsortiumViewResolver m_viewResolver;
        Consortium.Client.Core.Utility.ILogger m_logger;
        /// <summary>
        /// Set in OnDestroy and checked in OnDetach, so the object is disposed only once both
        /// callbacks have run.
        /// </summary>
        bool m_isDestroyed;
        public ConsortiumFragment()
            : this(0)
        {
        }

        public ConsortiumFragment(int layoutId)
        {
            // Starts as the runtime type name; a later ViewRequest assignment can overwrite it
            // through UpdateName.
            ViewName = GetType().Name;
            ViewState = ConsortiumViewState.Invalidated;
            // Resolved at construction, so the container must already be able to resolve
            // IStringService when any fragment is created.
            Localiser = TinyIoC.TinyIoCContainer.Current.Resolve<IStringService>();

            m_layoutId = layoutId;
            RefreshIcon = Resource.Drawable.consortium_icon_refresh;
        }

        protected override void Dispose(bool disposing)
        {
            // The base runs first; references are dropped only on an explicit dispose, but
            // IsDisposed is set on both paths.
            base.Dispose(disposing);

            if (disposing)
            {
                m_viewRequest = null;
                m_viewResolver = null;
                InputManager = null;
                ViewRequest = null;
                LayoutInflater = null;
                ViewModel = null;
                NavBar = null;
            }

            IsDisposed = true;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            ViewState = ConsortiumViewState.Creating;
            LayoutInflater = ConsortiumApp.Inflator;

            // Resolved before base.OnCreate so it is ready for the view creation that follows.
            m_viewResolver = TinyIoC.TinyIoCContainer.Current.Resolve<IConsortiumViewResolver>();

            base.OnCreate(savedInstanceState);

            // Restored values only fill fields that are still empty, so a request or layout set
            // before restoration, for example through Present or the constructor, wins. ViewName
            // is set in the constructor, so its fallback only applies if it was later set to null.
            if (savedInstanceState != null)
            {
                if (ViewRequest == null)
                {
                    ViewRequest = ConsortiumViewRequest.FromJson(savedInstanceState.GetString("ViewRequest"));
                }

                if (AttachId == null)
                {
                    AttachId = savedInstanceState.GetString("AttachId", null);
                }

                if (ViewName == null)
                {
                    ViewName = savedInstanceState.GetString("ViewName", "unknown");
                }

                if (m_layoutId == 0)
                {
                    m_layoutId = savedInstanceState.GetInt("LayoutId");
                }
            }

            IConsortiumView attachView = Activity as IConsortiumView;
            // A fragment counts as root when the hosting activity's request id equals this
            // request's parent id; ViewRequest must be set by this point.
            IsRootFragment = attachView != null && attachView.ViewRequest.ViewId == ViewRequest.ViewParentId;
        }

        /// <summary>
        /// Sealed, so subclasses supply their layout through the constructor's layoutId rather than
        /// overriding view creation.
        /// </summary>
        public sealed override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // OnSaveInstanceState always stores true, so a fragment rebuilt from saved state calls
            // OnViewResumed while a new one calls OnViewOpened; a new fragment then also gets
            // OnViewResumed from OnResume.
            bool isResumed = savedInstanceState != null ? savedInstanceState.GetBoolean("IsResumed", false) : false;

            // Assigned before inflation so BindContext, which returns ViewModel, is not null while
            // the layout is bound.
            ViewModel = m_viewResolver.Register(this);
            if (!isResumed)
            {
                ViewModel.OnViewOpened();
            }
            else
            {
                ViewModel.OnViewResumed();
            }

            View root = this.BindInflate(m_layoutId, null);
            // The layout can carry its nav bar title and subtitle as string tags on the root view;
            // the property setters push them to NavBar if one exists.
            if (root.GetTag(Resource.Id.navbar_title) != null)
            {
                Title = (string)root.GetTag(Resource.Id.navbar_title);
            }

            if (root.GetTag(Resource.Id.navbar_subtitle) != null)
            {
                Subtitle = (string)root.GetTag(Resource.Id.navbar_subtitle);
            }

            FrameContainer = root as IConsortiumViewContainer;

            // Account for any refresh integration
            if (FrameContainer != null)
            {
                // Added whenever the root is a container but shown only when HasRefresh is true;
                // MakeRefreshButton gives it a background, so it measures square.
                var refreshButton = MakeRefreshButton(root.Context);
                refreshButton.Visibility = FrameContainer.HasRefresh ? ViewStates.Visible : ViewStates.Gone;
                NavBar.AppendRightBarButton(refreshButton);
            }

            // Created is set before the resolver is told the view opened; Close only acts in this
            // state.
            ViewState = ConsortiumViewState.Created;
            m_viewResolver.Opened(this);

            return root;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Ensures clicks behind our view don't make it through
            view.Clickable = true;
            // Obtained here, so HideKeyboard does nothing for calls made before the view exists.
            InputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);

        }

        public override void OnStart()
        {
            base.OnStart();

            HideKeyboard();
        }

        public override void OnResume()
        {
            base.OnResume();

            // The resolver is told the view is visible before the view model hears about the
            // resume.
            m_viewResolver.OpenedAndVisible(this);

            ViewModel.OnViewResumed();
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel.OnViewPaused();
        }

        public override void OnStop()
        {
            HideKeyboard();

            base.OnStop();
        }

        public override void OnDestroyView()
        {
            // Return parameters go out before the view model is closed and the fragment
            // unregistered; after that, bindings are cleared, the state returns to Invalidated and
            // the view tree is disposed before the base call.
            m_viewResolver.SendReturnParamaters(this);
            ViewModel.OnViewClosed();
            m_viewResolver.Unregister(this);
            this.ClearAllBindings();

            ViewState = ConsortiumViewState.Invalidated;
            View.DisposeEx();

            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            m_isDestroyed = true;
        }

        public override void OnDetach()
        {
            base.OnDetach();

            // A detach without an earlier OnDestroy leaves the object alive.
            if (m_isDestroyed)
            {
                base.Dispose();
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // Always true, which is what sends a restored fragment down the OnViewResumed path in
            // OnCreateView.
            outState.PutBoolean("IsResumed", true);
            outState.PutString("ViewName", ViewName);
            outState.PutInt("LayoutId", m_layoutId);
            // Serialised as JSON and read back with FromJson in OnCreate; AttachId is written only
            // when set, so it restores as null otherwise.
            outState.PutString("ViewRequest", ViewRequest.ToJson());

            if (AttachId != null)
            {
                outState.PutString("AttachId", AttachId);
            }
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Present the specified view using the type requested within the AttachTarget property.
        /// </summary>
        /// <returns><c>true</c>, if present succeeded, <c>false</c> otherwise.</returns>
        public bool Present()
        {
            // Fills in the attach type from AttachTarget only when the request has none.
            if (ViewRequest.ViewAttachType == null)
            {
                ViewRequest.ViewAttachType = AttachTarget.AssemblyTypeName();
            }

            // Resolved again here because Present can run before OnCreate has set the field.
            m_viewResolver = TinyIoC.TinyIoCContainer.Current.Resolve<IConsortiumViewResolver>();
            IConsortiumViewTarget attachTarget = m_viewResolver.GetAttachTarget(ViewRequest);
            if (attachTarget == null)
            {
                Logger.Error("SHOW FAILED: Could not find a target of type {0} for fragment {1}", AttachTarget.Name, ViewName);
                return false;
            }

            // Stored so Close can later look the same target up by id through the resolver.
            AttachId = attachTarget.ViewRequest.ViewId;
            return attachTarget.Attach(this, ViewRequest);
        }

        /// <summary>
        /// Returns whether the view is allowed to close.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Close requests that we are added to our parent view attach target, this should not be overridden
        /// </summary>
        public virtual void Close()
        {
            // Only a Created fragment can close. The state then becomes Closing, so a second call
            // does nothing, and the OnCloseRequested handlers get null event args.
            if (ViewState == ConsortiumViewState.Created)
            {
                IConsortiumViewTarget target = m_viewResolver.GetView(AttachId) as IConsortiumViewTarget;
                if (target != null)
                {
                    target.Detach(this);
                }

                if (OnCloseRequested != null)
                {
                    OnCloseRequested(this, null);
                }
                ViewState = ConsortiumViewState.Closing;
            }
        }

        /// <summary>
        /// Hide the soft keyboard for the current view.
        /// </summary>
        protected virtual void HideKeyboard()
        {
            if (InputManager != null)
            {
                KeyboardUtility.HideKeyboard(View, InputManager);
            }
        }

        protected virtual ConsortiumFragment GetTopFragment()
        {
            // Returns null for a null or empty fragment list.
            if (FragmentManager.Fragments == null || FragmentManager.Fragments.Count == 0)
            {
                return null;
            }

            // Scans from the newest fragment backwards, skipping fragments of other types and
            // fragments already closing, and returns the first match.
            for (int i = FragmentManager.Fragments.Count - 1; i >= 0; i--)
            {
                ConsortiumFragment fragment = FragmentManager.Fragments[i] as ConsortiumFragment;
                if (fragment != null && fragment.ViewState != ConsortiumViewState.Closing)
                {
                    return fragment;
                }
            }

            return null;
        }

        /// <summary>
        /// If no ViewName has been set we update it from the ViewRequest
        /// </summary>
        private void UpdateName()
        {
            // Runs on every ViewRequest assignment and overwrites ViewName whenever the model type
            // ends with the postfix; e.g. "SettingsModel" gives "Settings", while a null request
            // or another suffix keeps the current name.
            if (ViewRequest != null)
            {
                if (ViewRequest.ViewModelType.EndsWith(c_modelPostfix))
                {
                    ViewName = ViewRequest.ViewModelType.Substring(0, ViewRequest.ViewModelType.Length - c_modelPostfix.Length);
                }
            }
        }

        private BarButton MakeRefreshButton(Context context)
        {
            BarButton barButton = new BarButton(context);
            // Going through the BarButton override makes the button measure as a square.
            barButton.SetBackgroundResource(RefreshIcon);
            barButton.Click += OnRefreshButton;
            return barButton;
        }

        private void OnRefreshButton(object sender, EventArgs e)
        {
            if (FrameContainer != null)
            {
                // Taps are ignored while the container is loading in either mode; otherwise the
                // view model is asked to reload.
                if (FrameContainer.IsLoading || FrameContainer.IsBackgroundLoading)
                {
                    return;
                }
            }

            ViewModel.OnViewReload();
        }

        #region Properties

        protected InputMethodManager InputManager { get; set; }

        /// <summary>
        /// Returns true if this fragment is the initial view priovided by the ConsortiumActivity.
        /// </summary>
        protected bool IsRootFragment { get; set; }

        protected bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the View Name associated with this class
        /// </summary>
        public string ViewName
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the View Request associated with this instance
        /// </summary>
        public ConsortiumViewRequest ViewRequest
        {
            get
            {
                return m_viewRequest;
            }

            set
            {
                m_viewRequest = value;
                UpdateName();
            }
        }

        /// <summary>
        /// Gets the view state.
        /// </summary>
        public ConsortiumViewState ViewState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the type requested by this class calling present.
        /// In the scenario this class is dismissed this is the class that ViewRequest.ViewAttachType will be updated to.
        /// </summary>
        /// <value>The type of the attach target.</value>
        public virtual Type AttachTarget
        {
            get
            {
                return typeof(IConsortiumViewTarget);
            }
        }

        public LayoutInflater LayoutInflater
        {
            get;
            private set;
        }

        public ConsortiumActionBar NavBar
        {
            get;
            set;
        }

        public IConsortiumViewModel ViewModel
        {
            get;
            private set;
        }

        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                m_title = value;

                // Support late assignment
                if (NavBar != null)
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

                // Support late assignment
                if (NavBar != null)
                {
                    NavBar.SubTitle = value;
                }
            }
        }

        public event EventHandler OnCloseRequested;

        /// <summary>
        /// The view model is the object the layout's bindings resolve against.
        /// </summary>
        public object BindContext
        {
            get
            {
                return ViewModel;
            }
        }

        public int RefreshIcon
        {
            get;
            protected set;
        }

        public IConsortiumViewContainer FrameContainer
        {
            get;
            protected set;
        }

        protected IStringService Localiser
        {
            get;
            private set;
        }

        protected Consortium.Client.Core.Utility.ILogger Logger
        {
            get
            {
                // Resolved lazily on first use and then cached.
                if (m_logger == null)
                {
                    m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<Consortium.Client.Core.Utility.ILogger>();
                }
                return m_logger;
            }
        }
        #endregion

        #region views
        /// <summary>
        /// Represents what the fragment attach ID is whilst visible
        /// </summary>
        public string AttachId
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to true; subclasses can override it to report that they do not cover earlier
        /// views.
        /// </summary>
        public virtual bool IsCoveringPreviousViews
        {
            get { return true; }
        }

        #endregion
    }
}
