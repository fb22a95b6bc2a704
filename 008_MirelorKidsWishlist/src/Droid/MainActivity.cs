/*
 * Launcher activity that sets up app-wide services once initialization completes, then opens the
 * home screen after the splash. It registers these in the TinyIoC container: API settings from
 * manifest meta-data, a wishlist file scheme on local storage, binding defaults, two-way binding
 * events and value converters. AudioService plays assets through a MediaPlayer wrapper. The
 * wrapper reuses one asset file descriptor across plays and remembers pause and loop state.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Mirelor.KidsWishlist.Core;
using Mirelor.KidsWishlist.Shared;
using Consortium.Client.Core;
using System.Linq.Expressions;
using Android.Content.PM;
using Consortium.Controls.Droid;
using Android.Content;
using Android.Content.Res;
using Consortium.Client.Droid;
using Android.Text;
using Android.Media;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (MainLauncher = true, Theme = "@android:style/Theme.Holo.NoActionBar")]	
	public class MainActivity : ConsortiumAppActivity
	{
		/// <summary>
		/// Passes 0 as the layout, so no content layout is given.
		/// </summary>
		public MainActivity() : base(0)
		{
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			this.MakeStickyImmersive ();

			base.OnCreate (savedInstanceState);
		}

		public override void InitializationComplete()
		{
			base.InitializationComplete ();

			// Locks the app to portrait.
			ConsortiumApp.Instance.Orientation = ScreenOrientation.Portrait;

			// ApiBaseUrl comes from application meta-data in the manifest and is registered as
			// ApiSettings for later resolution.
			var metaData = PackageManager.GetApplicationInfo (PackageName, PackageInfoFlags.MetaData).MetaData;
			TinyIoCContainer.Current.Register (new ApiSettings { ApiBaseUrl = metaData.GetString ("ApiBaseUrl") });

			var fileService = TinyIoCContainer.Current.Resolve<FileService> ();
			var documentsFolder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);

			// Paths under the wishlist scheme map to the app's personal documents folder.
			fileService.RegisterScheme ( "wishlist", new FileSchemeLocal (documentsFolder));

			RegisterDefaultBindingNames();
			RegisterTwoWayBindingNames();
			RegisterValueConverters();
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			// Fonts are applied again on every resume.
			SetupReplacementFonts ();
		}

		public override void SplashComplete()
		{
			base.SplashComplete ();

			ShowViewModel<HomeViewModel> ();
		}

		private void RegisterDefaultBindingNames()
		{
			var registry = TinyIoCContainer.Current.Resolve<IBindingDefaultRegistry> ();

			// Click is the default bound member for ButtonTintControl.
			registry.AddDefaultBinding<ButtonTintControl> ("Click");
		}

		private void RegisterTwoWayBindingNames()
		{
			var registry = TinyIoCContainer.Current.Resolve<IBindingTwoWayRegistry> ();

			Expression<Func<SeekBarControl, object>> seekbarExpression = b => b.CurrentValue;
			Expression<Func<ToggleButton, object>> toggleExpression = b => b.Checked;
			Expression<Func<Switch, object>> switchExpression = s => s.Checked;
			Expression<Func<SwitchControl, object>> switchControlExpression = s => s.Checked;

			// Each entry names the event that signals a change in the property read by its paired
			// expression, so bindings can write the value back.
			registry.AddTwoWayEvent<SeekBarControl>(seekbarExpression, "ProgressChanged");
			registry.AddTwoWayEvent<ToggleButton>(toggleExpression, "CheckedChange");
			registry.AddTwoWayEvent<Switch>(switchExpression, "CheckedChange");
			registry.AddTwoWayEvent<SwitchControl>(switchControlExpression, "CheckedChange");
		}

		private void RegisterValueConverters()
		{
			var registry = TinyIoCContainer.Current.Resolve<IBindingConverterRegistry> ();

			registry.AddValueConverter ("ImageFromBundle", new ImageFromBundleConverter ());
			registry.AddValueConverter ("StringVisibility", new StringVisibilityConverter ());
			registry.AddValueConverter ("StringInvertedVisibility" , new StringInvertedVisibilityConverter());
			registry.AddValueConverter ("ImageFromBytes", new ImageFromBytesConverter());
		}

		private void SetupReplacementFonts()
		{
			// Replaces the SERIF and MONOSPACE default typefaces with bundled fonts.
			FontsOverride.setDefaultFont (this, "SERIF", "fonts/Mirelor-CondensedBook.otf");
			FontsOverride.setDefaultFont (this, "MONOSPACE", "fonts/Mirelor-CondensedExtraBold.otf");
		}
	}

	[ConsortiumService]
	public class AudioService : IAudioService
	{
		public IAudioPlayer Create ( string path )
		{
			if ( !path.StartsWith ("assets://"))
				return null;
			
			var assetPath = path.Substring (9);
			return new AudioMediaPlayer (assetPath);
		}

		private class AudioMediaPlayer : Java.Lang.Object, IAudioPlayer, MediaPlayer.IOnPreparedListener
		{
			public AudioMediaPlayer( string path )
			{
				// One asset descriptor is opened here, reused by every Play, and closed in
				// Dispose.
				m_fd = Android.App.Application.Context.Assets.OpenFd (path);
				m_player = new MediaPlayer ();
				m_player.SetOnPreparedListener ( this );
			}

			public bool Loop 
			{
				get { return m_loop; }
				// Also kept in a field so it can be applied again after Reset.
				set { m_loop = value; m_player.Looping = value; } 
			}
			public float Volume 
			{
				get { return m_volume; }
				set { m_player.SetVolume (value, value); m_volume = value; }
			}

			public bool IsPlaying { get { return m_player.IsPlaying; } }

			~AudioMediaPlayer()
			{
				Dispose ();
			}

			public void OnPrepared ( MediaPlayer mp )
			{
				// Reached after the async prepare started by Play; loop is applied again and
				// playback starts here.
				mp.Looping = m_loop;
				mp.Start ();
			}

			public void Play ()
			{
				// After Pause, Play resumes from the same position. Otherwise playback restarts
				// from the beginning through reset, data source and async prepare.
				if (m_paused)
				{
					m_player.Looping = m_loop;
					m_player.Start ();
					m_paused = false;
				}
				else
				{
					if( m_player.IsPlaying )
						m_player.Stop ();
					
					m_player.Reset ();
					// Offset and length select this asset's bytes within the descriptor.
					m_player.SetDataSource(m_fd.FileDescriptor, m_fd.StartOffset, m_fd.Length );
					m_player.PrepareAsync ();
				}
			}

			public void Stop ()
			{
				m_player.Stop ();
				// Clearing the flag makes the next Play restart instead of resume.
				m_paused = false;
			}

			public void Pause ()
			{
				m_player.Pause ();
				m_paused = true;
			}

			protected override void Dispose (bool disposing)
			{
				// Player and descriptor are nulled after release, so a second dispose skips them.
				if (disposing && null != m_player)
				{
					m_player.Release();
					m_player.Dispose();
					m_player = null;
				}
				if (disposing && null != m_fd)
				{
					m_fd.Close();
					m_fd = null;
				}
				base.Dispose (disposing);
			}

			private MediaPlayer m_player;
			private Android.Content.Res.AssetFileDescriptor m_fd;
			private bool m_loop;
			private bool m_paused;
			/// <summary>
			/// This is the value Volume reports until it is set.
			/// </summary>
			private float m_volume = 1.0f;
		}
	}
}
