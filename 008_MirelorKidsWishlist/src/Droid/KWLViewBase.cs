/*
 * Base activity for the app's screens. It keeps the window in sticky immersive mode, forwards
 * resume to KidsAppViewModel, and ties the shared background music to the activity's start and
 * stop.
 */
using Android.Widget;
using Android.OS;
using Consortium.Client.Droid;
using Android.Content.PM;
using Mirelor.KidsWishlist.Core;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// A basic KWL view that has a navigation bar
	/// </summary>
	public abstract class KWLViewBase : ConsortiumActivity
	{
		public KWLViewBase(int layout) : base( layout )
		{}

		/// <summary>
		/// Write-only binding target: setting it rebuilds the nav bar buttons, and the getter
		/// always returns null.
		/// </summary>
		public NavigationItem[] NavItems 
		{ 
			get { return null; }
			set { this.SetupNavigationItems (value); }
		}
	
		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Immersive flags are applied before base creation and applied again in OnResume.
			this.MakeStickyImmersive ();
			base.OnCreate (savedInstanceState);

			// Resolved here because OnStart and OnStop use it, and Android calls OnCreate before
			// either.
			m_audio = TinyIoCContainer.Current.Resolve<SharedAudio> ();
		}

		protected override void OnResume()
		{
			base.OnResume ();
			this.MakeStickyImmersive ();

			var kwl = ViewModel as KidsAppViewModel;
			if(null != kwl)
				kwl.OnResume ();
		}

		protected override void OnStart()
		{
			base.OnStart ();

			m_audio.StartBackgroundMusic ();
		}

		protected override void OnStop()
		{
			base.OnStop ();

			m_audio.PauseBackgroundMusic ();
		}

		SharedAudio m_audio;
	}
}
