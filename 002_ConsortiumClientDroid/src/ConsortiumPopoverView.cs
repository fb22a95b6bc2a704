/*
 * Shows a screen that is not an activity inside a PopupWindow anchored to the static SourceView.
 * Present registers with the view resolver to get a view model and inflates the layout, optionally
 * wrapping it in a rounded, bordered frame. It then tells the view model it opened, hands the
 * content to the subclass through OnViewCreated and shows the window. Close only dismisses;
 * OnDismiss, raised by any dismissal, does all teardown and returns the state to Closed, after
 * which Present can show the view again.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;
using TinyIoC;

namespace Consortium.Client.Droid
{
	public abstract class ConsortiumPopoverView : IConsortiumView, IBindTarget
	{
		private PopupWindow m_popover;
		private int m_layoutId;
		private IConsortiumViewResolver m_viewResolver;
		private Core.Utility.ILogger m_logger;

		/// <summary>
		/// Shared anchor for every popover; Present refuses to show while it is null.
		/// </summary>
		public static View SourceView { get; set; }

	
		/// <summary>
		/// A value of 0 shows the window as a drop-down under SourceView; any other value places it
		/// with ShowAtLocation using Left and Top and the popup animation.
		/// </summary>
		public GravityFlags Gravity { get; protected set; }

		public int Width { get; protected set; }
		public int Height { get; protected set; }

		public int Left { get; protected set; }
		public int Top { get; protected set; }

		public float CornerRadius { get; protected set; }
		public float BorderWidth{ get; protected set; }
		public Color BorderColor{ get; protected set; }

		public virtual string ViewName
		{
			get
			{
				// Uses the runtime type name, so each subclass reports its own name.
				return GetType().Name;
			}
		}

		public ConsortiumViewRequest ViewRequest { get; set; }

		public ConsortiumViewState ViewState { get; set; }

		public ConsortiumActionBar NavBar { get; set; }

		public LayoutInflater LayoutInflater { get; private set; }

		public IConsortiumViewModel ViewModel{ get; set; }

		public object BindContext
		{
			get
			{
				return ViewModel;
			}
		}

		/// <summary>
		/// Resolved lazily on first use.
		/// </summary>
		protected ILogger Logger
		{
			get
			{
				if(m_logger == null)
				{
					m_logger = TinyIoCContainer.Current.Resolve<ILogger>();
				}

				return m_logger;
			}
		}
		#region Lifecycle

		protected ConsortiumPopoverView(int layoutId)
		{
			
			m_layoutId = layoutId;
			m_viewResolver = TinyIoCContainer.Current.Resolve<IConsortiumViewResolver>();
		
			// With a positive CornerRadius, which is the default, Present wraps the content in a
			// RoundedFrameLayout.
			CornerRadius = 6f;
			BorderColor = Color.Gray;
			BorderWidth = 2f;

			ViewState = ConsortiumViewState.Closed;
		}




		/// <summary>
		/// Only a showing popover moves to Closing; the dismissal then raises OnDismiss, which
		/// finishes the close.
		/// </summary>
		public void Close()
		{
			if(m_popover != null && m_popover.IsShowing)
			{
				ViewState = ConsortiumViewState.Closing;
				m_popover.Dismiss ();
			}
		}

		public bool Present ()
		{
			if(SourceView == null)
			{
				Logger.Warn("POPOVER: Sourceview is not set, cannot present popover: {}", this.GetType().Name);
				return false;
			}


			// The view model is opened before OnViewCreated and before the window is shown.
			ViewState = ConsortiumViewState.Opening;
			LayoutInflater = ConsortiumApp.Inflator;
			ViewModel = m_viewResolver.Register(this);

			// Create popover
			var popLayout = LayoutInflater.Inflate (m_layoutId, null);

			// Width and Height size both the window and the rounded frame.
			m_popover = new PopupWindow (Width, Height);

			if(CornerRadius > 0)
			{
				// Add rounded corners
				var frame = new RoundedFrameLayout (Android.App.Application.Context);
				frame.SetCornerRadius(CornerRadius);
				frame.SetBorderColor (BorderColor);
				frame.SetBorderWidth (BorderWidth);
				frame.LayoutParameters = new ViewGroup.LayoutParams(Width, Height);

				// Add the created content to the rounded panel
				frame.AddView (popLayout);

				// Set that as the content of the window
				m_popover.ContentView = frame;

			}
			else
			{
				// Set the layout as the content of the popup
				m_popover.ContentView = popLayout;
			}
				
			// Allow touches
			m_popover.Touchable = true;
			m_popover.OutsideTouchable = true;
			m_popover.Focusable = true;
		
			// Connect event
			m_popover.DismissEvent += OnDismiss;

			// Set an empty background
			m_popover.SetBackgroundDrawable (new BitmapDrawable ());

			// Inform view of source
			ViewModel.OnViewOpened ();

			// Ready to open
			OnViewCreated (popLayout);

			if(Gravity != 0)
			{
				m_popover.AnimationStyle = Resource.Style.PopupAnimation;
				m_popover.ShowAtLocation(SourceView, Gravity, Left, Top);
			}
			else
			{
				m_popover.ShowAsDropDown (SourceView);

			}

			// Opened is set right after the show call, and the resolver is notified.
			ViewState = ConsortiumViewState.Opened;
			m_viewResolver.Opened (this);
			return true;
		}

		/// <summary>
		/// Unhooks and disposes the window first, then informs the view model, unregisters, clears
		/// bindings and drops every per-presentation reference, leaving the object ready for
		/// another Present.
		/// </summary>
		public void OnDismiss(object sender, EventArgs e)
		{
			m_popover.DismissEvent -= OnDismiss;
			m_popover.Dispose ();
			m_popover = null;

			if (ViewModel != null) 
			{
				//Inform view
				ViewModel.OnViewClosed ();
			}
			m_viewResolver.Unregister (this);
			this.ClearAllBindings ();
			ViewModel = null;

			ViewState = ConsortiumViewState.Closed;
			ViewRequest = null;
			NavBar = null;
			LayoutInflater = null;
		}
		#endregion

		protected abstract void OnViewCreated(View view);

		public enum PositionMode
		{
			FromView,
			Absolute,
			Center
		}
	}
}
