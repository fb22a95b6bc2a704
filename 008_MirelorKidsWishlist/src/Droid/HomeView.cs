/*
 * Intro screen that plays a bundled video and hands control to HomeViewModel when it ends. When
 * playback finishes, OnCompletion calls the view model's OnStart. A skip prompt fades in only when
 * the view model allows skipping; otherwise the skip button is disabled. Back presses are
 * swallowed.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Consortium.Client.Core;
using Java.Interop;
using Android.Content.Res;
using Android.Media;

using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (Theme = "@style/KWLThemeNoActionBar", Label = "$(Name}")]			
	public class HomeView : KWLViewBase, MediaPlayer.IOnCompletionListener
	{
		public HomeView() : base(Resource.Layout.HomeView)
		{
		}

		protected override void OnStart ()
		{
			base.OnStart ();

			var videoview = FindViewById<ScalableVideoViewControl>( Resource.Id.HomeVideoControl );
			if(null != videoview)
			{
				// The URI addresses the raw resource introvideo inside this app's package.
				var path = "android.resource://" + BaseContext.PackageName + "/raw/introvideo";
				videoview.SetVideoPath( path );
				videoview.SetOnCompletionListener( this );

				videoview.Start ();
			}

			var skipText = FindViewById<TextView> (Resource.Id.HomeSkip);
			// Starts invisible so it can fade in, and stays invisible when skipping is not
			// allowed.
			skipText.Alpha = 0;

			// If we can skip, then we do...
			if( (ViewModel as HomeViewModel).CanSkip )
			{
				// Fades to full opacity over two seconds after a half-second delay.
				skipText.Animate ().Alpha (1).SetDuration (2000).SetStartDelay (500);
			}
			else
			{
				var exitButton = FindViewById<Button> (Resource.Id.HomeSkipButton);
				exitButton.Enabled = false;
			}
		}

		public void OnCompletion (MediaPlayer mp)
		{
			(ViewModel as HomeViewModel).OnStart ();
		}

		// event, disabled
		public override void OnBackPressed()
		{
		}
	}
}
