/*
 * Activity with a side drawer menu whose main area holds a stack of ConsortiumFragment screens.
 * The activity always uses the consortium_drawer layout; the layout id given to the constructor
 * fills the drawer menu instead. Attach stores an incoming fragment as pending, and CheckPending
 * later shows it, either replacing the whole back stack for a root view or pushing it on top. If
 * the drawer is open and SwapImmediately is false, the swap waits until the drawer closes. A stack
 * of left bar buttons records whether each level shows the drawer or a back button, and back
 * presses pop fragments until only the root remains, then close the activity.
 */
using Android.App;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Android.Widget;
using Android.Support.V4.Widget;
using Consortium.Client.Core;
using Consortium.Client.Core.Extensions;
using Consortium.Client.Droid.Extensions;
using Android.Views;

namespace Consortium.Client.Droid
{
	public abstract class ConsortiumDrawerView : ConsortiumActivity, IConsortiumViewTarget 
	{
		/// <summary>
		/// Fragment waiting to be shown; CheckPending clears it once committed, and OnDestroy
		/// closes it if it was never shown.
		/// </summary>
		private IConsortiumViewSource m_pendingView;
		/// <summary>
		/// True when the pending view's request names this activity as its parent, which makes it a
		/// new root that replaces the back stack.
		/// </summary>
		private bool m_pendingRoot;
		private DrawerLayout m_drawer;
		private DrawerListener m_drawerListener;
		private FrameLayout m_drawerMenu;
		private int m_drawerMenuId;
		/// <summary>
		/// Set by OnSaveInstanceState or OnStop and cleared by the next OnResume. While it is set,
		/// CheckPending avoids the plain Commit and adds the fragment instead of replacing the
		/// stack.
		/// </summary>
		private bool stateSaved;

		/// <summary>
		/// Holds one entry per left button pushed; a null entry marks a level that shows the back
		/// button instead of the drawer button.
		/// </summary>
		private Stack<BarButton> m_drawerButtonStack = new Stack<BarButton>();

		public ICommand DrawerActivityCommand { get; set; }

		public bool SwapImmediately { get; protected set; }

		public bool ShowBackButton { get; protected set; }

		public int DrawerIcon { get; protected set; }

		public int BackIcon { get; protected set; }

		/// <summary>
		/// The getter returns the most recent button; the setter pushes rather than replaces, so a
		/// pop in OnBackPressed exposes the previous one.
		/// </summary>
		protected BarButton DrawerButton
		{
			// Peek at the top of the stack
			get { return m_drawerButtonStack.Peek(); }

			// Save a new tray button incase we need to return to the previous tray button
			set{ m_drawerButtonStack.Push(value); }
		}

		public bool DrawerOpenState 
		{ 
			get{ return IsDrawerOpen;}
			set
			{
				if(value)
				{
					DrawerOpen();
				}
				else
				{
					DrawerClose();
				}
			}
		}

		public bool IsDrawerOpen
		{
			// False until OnCreate has found the drawer menu.
			get{ return m_drawerMenu != null && m_drawer.IsDrawerOpen(m_drawerMenu); }
		}

		/// <summary>
		/// layoutId is the drawer menu's content; the layout passed to the base activity is always
		/// consortium_drawer.
		/// </summary>
		protected ConsortiumDrawerView (int layoutId) 
			: base(Resource.Layout.consortium_drawer)
		{
			DrawerIcon = Resource.Drawable.consortium_icon_drawer;
			BackIcon = Resource.Drawable.consortium_icon_back;

			m_drawerListener = new DrawerListener();
			m_drawerMenuId = layoutId;
		}

		#region Overrides

		/// <summary>
		/// Only ConsortiumFragment sources are accepted. The source is stored as pending before the
		/// menu check, so a call made before OnCreate returns false yet the view is still shown by
		/// CheckPending in OnStart. With the drawer open and SwapImmediately false, the swap is
		/// deferred to OnDrawerClosed, which the CloseDrawer call below leads to.
		/// </summary>
		public bool Attach(IConsortiumViewSource source, ConsortiumViewRequest request)
		{
			if(source == null || !(source is ConsortiumFragment))
			{
				return false;
			}
				
			m_pendingView = source;
			m_pendingRoot = request.ViewParentId == ViewRequest.ViewId;

			if(m_drawerMenu == null || m_pendingView == null)
			{
				return false;
			}
				
			if(SwapImmediately || !IsDrawerOpen)
			{
				CheckPending();
			}

			m_drawer.CloseDrawer (m_drawerMenu);

			AttachedViewChanged (source, m_pendingRoot);

			return true;
		}

		/// <summary>
		/// Index 0 means the root fragment is closing, so the whole activity closes. For a higher
		/// index, one back stack entry is popped for each non-closing ConsortiumFragment from the
		/// top down to that index. For example, with four fragments and index 2, positions 3 and 2
		/// give up to two pops. Returns false when the fragment is absent or nothing was popped.
		/// </summary>
		public bool Detach(IConsortiumViewSource source)
		{
			var index = GetFragmentIndex(source as ConsortiumFragment);

			// Close this activity because the only fragment has been closed
			if(index == 0)
			{
				Close();
				return true;
			}

			// Remove all fragments on top of this one
			if(index > 0)
			{
				var popped = false;
				for(var i = SupportFragmentManager.Fragments.Count -1; i >= index; --i)
				{
					var fragment = SupportFragmentManager.Fragments[i] as ConsortiumFragment;
					if(fragment != null && fragment.ViewState != ConsortiumViewState.Closing)
					{
						SupportFragmentManager.PopBackStack();
						popped = true;
					}
				}
				if(popped)
				{
					return true;
				}
			}

			// Something went wrong that could not be handled gracefully
			return false;
		}
		#endregion

		#region Lifecycle 

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			Window.SetSoftInputMode(SoftInput.StateHidden);

			// A recreated activity starts the button stack afresh with a single drawer button.
			this.m_drawerButtonStack.Clear();
			DrawerButton = MakeDrawerButton ();
			NavBar.LeftButton = DrawerButton;


			m_drawer = FindViewById<DrawerLayout>(Resource.Id.consortium_drawer_layout);
			m_drawer.SetDrawerShadow(Resource.Drawable.drawer_shadow_dark, (int)GravityFlags.End);

			m_drawerMenu = FindViewById<FrameLayout>(Resource.Id.consortium_drawer_menu);
			// Inflate the drawer content
			var content = this.BindInflate (m_drawerMenuId, null);
			// The drawer menu's content comes from the layout id given to the constructor.
			m_drawerMenu.AddView (content);

			// Record events
			m_drawer.SetDrawerListener(m_drawerListener);
			// The listener's handlers are plain delegate fields; the handlers added here run on
			// every open, close and slide.
			m_drawerListener.DrawerOpened += (sender, e) =>
			{
				OnDrawerOpened();
			};
			m_drawerListener.DrawerClosed += (sender, e) =>
			{
				OnDrawerClosed();
			};
			m_drawerListener.DrawerSlide += (sender, e) =>
			{
				OnDrawerSlide();
			};
		}

		protected override void OnStart ()
		{
			base.OnStart ();
			// Shows a view that was attached before the activity started or while it was stopped.
			CheckPending ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// Once resumed, fragment transactions may use a normal commit again.
			stateSaved = false;
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			if (!stateSaved) 
			{
				stateSaved = true;
			}
			base.OnSaveInstanceState (outState);
		}

		protected override void OnStop ()
		{
			base.OnStop ();
			stateSaved = true;
		}

		protected override void OnDestroy ()
		{
			// A pending fragment that was never committed is closed along with the activity.
			if(m_pendingView != null)
			{
				m_pendingView.Close();
				m_pendingView = null;
			}

			base.OnDestroy ();
		}

		public override bool OnPrepareOptionsMenu (IMenu menu)
		{
			// Every options menu item is hidden while the drawer is open and shown again at the
			// next menu preparation after it closes.
			var open = m_drawer.IsDrawerOpen (m_drawerMenu);
			for (var i = 0; i < menu.Size (); ++i) {
				menu.GetItem (i).SetVisible (!open);
			}
			return base.OnPrepareOptionsMenu (menu);
		}

		#endregion

		#region Properties

		public virtual void DrawerToggle()
		{
			if(IsDrawerOpen)
			{
				DrawerClose();
			}
			else
			{
				DrawerOpen();
			}
		}

		public virtual void DrawerClose()
		{
			if(m_drawerMenu != null && m_drawer.IsDrawerOpen(m_drawerMenu))
			{
				m_drawer.CloseDrawer (m_drawerMenu);
			}
		}

		public virtual void DrawerOpen()
		{
			if(m_drawerMenu != null)
			{
				m_drawer.OpenDrawer (m_drawerMenu);
			}
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// DrawerActivityCommand receives true on open and false on close.
		/// </summary>
		protected virtual void OnDrawerOpened()
		{
			if(DrawerActivityCommand != null)
			{
				DrawerActivityCommand.ExecuteWithRethrow (true);
			}	
		}

		protected virtual void OnDrawerClosed()
		{
			if(DrawerActivityCommand != null)
			{
				DrawerActivityCommand.ExecuteWithRethrow (false);
			}	
			// A view attached while the drawer was open is shown now.
			CheckPending ();
		}

		protected virtual void OnDrawerSlide()
		{
			// Any slide of the drawer hides the soft keyboard.
			HideKeyboard ();
		}

		protected virtual void OnDrawerButton(object sender, EventArgs e)
		{
			DrawerToggle ();
		}

		protected virtual void OnBackButton(object sender, EventArgs e)
		{
			// The back bar button acts only when a ConsortiumFragment is on top.
			var current = GetTopFragment();
			if(current != null)
			{
				OnBackPressed();
			}
		}

		#endregion

		#region System Calls

		//< Since we allow fragments in the root, we need to manage the back button
		//  to enable navigating back to a previous view for multiple levels
		//  Tether onbackpressed to navigating back to the Main menu
		public override void OnBackPressed ()
		{
			// Remove a drawer button
			if(m_drawerButtonStack.Count > 0)
			{
				// Each back press drops one left-button entry, restoring the button of the level
				// below.
				m_drawerButtonStack.Pop();
			}

			// check to see the back states
			// greater then one because the initial view from OnCreate is always offered up first
			if(SupportFragmentManager.BackStackEntryCount > 1)
			{
				// The top fragment is taken at index BackStackEntryCount-1, so three entries look
				// at Fragments[2]. It is popped unless its CanClose returns false, and the
				// activity stays open either way.
				var topFragment = SupportFragmentManager.Fragments[SupportFragmentManager.BackStackEntryCount-1] as ConsortiumFragment;
				if(topFragment == null || topFragment.CanClose())
				{
					SupportFragmentManager.PopBackStack();
				}

				return;
			}

			// If last item, close this activity completing the transition
			Close();

		}
			
		#endregion

		#region Implementations

		protected override void OnAttachActionBar(ConsortiumFragment fragment)
		{
			// True for any fragment above the root; such a fragment gets a back button when
			// ShowBackButton is set.
			var top = GetFragmentIndex (fragment) > 0;
			// Fragment bars copy the activity bar's colours so every level looks alike.
			fragment.NavBar.BackgroundColor = NavBar.BackgroundColor;
			fragment.NavBar.NavigationBarShadowColor = NavBar.NavigationBarShadowColor;
			fragment.NavBar.TextColor = NavBar.TextColor;
			fragment.NavBar.TintColor = NavBar.TintColor;
			if( ShowBackButton && top) 
			{
				// Pushes a null entry for this level so that a later back press pops it.
				DrawerButton = null;
				fragment.NavBar.LeftButton = MakeBackButton();
			}
			else 
			{
				// A root level, or any level without a back button, resets the stack to a single
				// fresh drawer button.
				m_drawerButtonStack.Clear();
				DrawerButton = MakeDrawerButton();
				fragment.NavBar.LeftButton = DrawerButton;
			}
		}

		protected void ClearDrawerButtonStack()
		{
			if(m_drawerButtonStack != null)
			{
				m_drawerButtonStack.Clear ();
			}
		}

		/// <summary>
		/// A root view with no saved state clears the entire back stack, since PopBackStack with a
		/// null name and flag 1 (POP_BACK_STACK_INCLUSIVE) pops every entry, and then replaces the
		/// content as one new entry. Otherwise the view is added on top with slide animations,
		/// hiding the previous top when it reports IsCoveringPreviousViews. That commit allows
		/// state loss so it can proceed after state was saved.
		/// </summary>
		private void CheckPending()
		{
			if(m_pendingView != null)
			{
				// Change the root view or the close if the state has been changed
				if(m_pendingRoot && !stateSaved)
				{
					SupportFragmentManager.PopBackStack(null, 1);
					SupportFragmentManager.BeginTransaction()
						.Replace(Resource.Id.consortium_drawer_content, m_pendingView as Android.Support.V4.App.Fragment)
						.AddToBackStack(null)
						.Commit();
				}
				else
				{
					var trans = SupportFragmentManager.BeginTransaction();
					// Hide any existing screens
					var top = GetTopFragment();
					trans
						.AddToBackStack(null)
						.SetCustomAnimations(Resource.Drawable.slide_in, Resource.Drawable.slide_out)
						.Add(Resource.Id.consortium_drawer_content, m_pendingView as Android.Support.V4.App.Fragment);
						
					var behaviour = m_pendingView as IConsortiumDrawerViewItem;
					if(top != null && behaviour != null && behaviour.IsCoveringPreviousViews)
					{
						trans.Hide(top);
					}

					trans.CommitAllowingStateLoss();
				}

				// Don't use the same fragment again
				m_pendingView = null;
			}
		}

		/// <summary>
		/// Hook called after each accepted Attach; requestedByCurrentView carries the root flag.
		/// </summary>
		protected virtual void AttachedViewChanged(IConsortiumViewSource newView, bool requestedByCurrentView)
		{
		}

		protected virtual BarButton MakeDrawerButton()
		{
			var barButton = new BarButton(this);
			barButton.SetBackgroundResource(DrawerIcon);
			barButton.Click += OnDrawerButton;
			return barButton;
		}

		protected BarButton MakeBackButton()
		{
			var barButton = new BarButton(this);
			barButton.SetBackgroundResource(BackIcon);
			barButton.Click += OnBackButton;
			return barButton;
		}

		/// <summary>
		/// Sets the count on every non-null button in the stack, so drawer buttons at all levels
		/// show the same value.
		/// </summary>
		protected void UpdateDrawerButtonCount(int val)
		{
			if(m_drawerButtonStack != null)
			{
				foreach (var item in m_drawerButtonStack) 
				{
					if(item != null)
					{
						item.Count = val;
					}
				}
			}
		}
		#endregion

		#region Drawer Listener

		/// <summary>
		/// Turns DrawerLayout callbacks into the three delegate fields wired in OnCreate; each one
		/// is invoked before the base method.
		/// </summary>
		private class DrawerListener : DrawerLayout.SimpleDrawerListener
		{
			public EventHandler DrawerOpened;
			public EventHandler DrawerClosed;
			public EventHandler DrawerSlide;

			public override void OnDrawerClosed (View drawerView)
			{
				DrawerClosed(this, new EventArgs());
				base.OnDrawerClosed (drawerView);
			}

			public override void OnDrawerOpened (View drawerView)
			{
				DrawerOpened(this, new EventArgs());
				base.OnDrawerOpened (drawerView);
			}

			public override void OnDrawerSlide (View drawerView, float slideOffset)
			{
				DrawerSlide(this, new EventArgs());
				base.OnDrawerSlide (drawerView, slideOffset);
			}
		}

		#endregion
	}
}
