/*
 * Base for the app's fragments. Once the view exists, it takes the host activity's navigation bar,
 * keeps the window in sticky immersive mode and resolves the shared audio service from the TinyIoC
 * container. Background music then follows the fragment's start and stop. A resume is passed on to
 * the view model when it is a KidsAppViewModel.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Android.Content.PM;
using Mirelor.KidsWishlist.Core;
using NLog;
using OpenTK.Platform.Android;
using TinyIoC;
using Android.Support.V4.App;



namespace Mirelor.KidsWishlist.Droid
{
    public class KWLFragmentBase : ConsortiumFragment    
    {
        /// <summary>
        /// Resolved in OnViewCreated, which the fragment lifecycle runs before OnStart, so the
        /// music calls find it set.
        /// </summary>
        private SharedAudio m_audio;
        private bool m_isResumed = true;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public KWLFragmentBase(int layout) : base(layout)
        {
        }

        public NavigationItem[] NavItems
        {
            get { return null; }
            // The value goes straight to the host activity's navigation setup. It is dropped when
            // the host is not a KWLNavViewBase.
            set
            {
                var navView = Activity as KWLNavViewBase;
                navView?.SetupNavigationItems(value);
            }    
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var navView = Activity as KWLNavViewBase;
            if (navView != null)
            {
                // The nav bar is taken only from a KWLNavViewBase host; any other host leaves
                // NavBar unchanged.
                NavBar = navView.NavBar;
            }
            Activity?.MakeStickyImmersive();

            m_audio = TinyIoCContainer.Current.Resolve<SharedAudio>();
        }

        public override void OnResume()
        {
            base.OnResume();
            Activity?.MakeStickyImmersive();
            var vm = ViewModel as KidsAppViewModel;
            // Only view models derived from KidsAppViewModel receive the resume call; others are
            // skipped.
            vm?.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            m_isResumed = false;
        }

        public override void OnStart()
        {
            base.OnStart();
            m_audio.StartBackgroundMusic();
        }

        public override void OnStop()
        {
            base.OnStop();
            m_audio.PauseBackgroundMusic();
        }
    }
}
