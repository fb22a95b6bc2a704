/*
 * Holds process-wide state for the Android client and drives startup. When the platform creates
 * the application, OnCreate records the instance as Instance, picks a screen orientation from
 * manifest metadata and starts a ConsortiumStartupTask, which later calls SplashComplete and
 * InitializationComplete. Activities register as startup observers while the splash is still
 * running and receive both callbacks. Once the splash is over, registration is refused and the
 * caller runs the callbacks itself. Static helpers expose the logger from the TinyIoC container,
 * the current activity as the shared context, the layout inflater, the default display and the
 * last interaction time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Consortium.Client.Core.Utility;

using ILogger = Consortium.Client.Core.Utility.ILogger;

using String = Java.Lang.String;
using LogLevel = NLog.LogLevel;
using TinyIoC;
using NLog.Config;
using NLog.Targets;
using NLog;
using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Application that gets consortium started
    /// </summary>
    [Application(Debuggable = false)]
    public class ConsortiumApp : Application
    {
        /// <summary>
        /// Seeds LastInteraction with the current UTC time, so it holds a value before any code
        /// assigns it.
        /// </summary>
        static ConsortiumApp()
        {
            LastInteraction = DateTime.UtcNow;
        }

        public ConsortiumApp(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        private static ILogger _logger;
        public static ILogger Logger
        {
            get
            {
                // Resolved on first access, so the logger must already be registered in
                // TinyIoCContainer.Current before anything reads it; later reads reuse the cached
                // instance.
                if (_logger == null)
                {
                    _logger = TinyIoCContainer.Current.Resolve<ILogger>();
                }
                return _logger;
            }
        }

        public ScreenOrientation Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the layout inflater.
        /// </summary>
        public static LayoutInflater Inflator
        {
            get
            {
                // Fetched from the system service on every read rather than cached.
                return Application.Context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
            }
        }

        /// <summary>
        /// Gets the display
        /// </summary>
        public static Display Display
        {
            get
            {
                return Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>().DefaultDisplay;
            }
        }

        /// <summary>
        /// Gets the current context that can be used throughout the app.
        /// </summary>
        public static Context CurrentContext
        {
            get
            {
                // The shared context is just the current activity. It is null, and an error is
                // logged, until some activity has set CurrentActivity.
                return CurrentActivity;
            }
        }

        /// <summary>
        /// Gets the current application instance.
        /// </summary>
        public static ConsortiumApp Instance
        {
            get;
            private set;
        }

        public static DateTime LastInteraction
        {
            get;
            set;
        }

        public static Assembly EntryAssembly
        {
            get;
            internal set;
        }

        /// <summary>
        /// Observers that registered during startup; the list itself also serves as the lock
        /// object.
        /// </summary>
        private List<IConsortiumStartupObserver> m_startUpObservers = new List<IConsortiumStartupObserver>();
        /// <summary>
        /// True until SplashComplete runs; while it is true, RegisterStartUpObserver accepts new
        /// observers.
        /// </summary>
        private bool m_startingUp = true;
        /// <summary>
        /// Set once InitializationComplete has notified the observers; whichever of the two
        /// callbacks finishes second clears the observer list.
        /// </summary>
        private bool m_initializationDone;

        public override void OnCreate()
        {
            base.OnCreate();
            // Instance is set here, so ConsortiumApp.Instance is null until the platform has
            // called OnCreate on the application.
            Instance = this;
            Orientation = GetScreenOrientation();
            Console.WriteLine($"Using screen orientation {Orientation}");

            // The task receives both callbacks and decides their order; the two flags let either
            // order end with a cleared list.
            var startup = new ConsortiumStartupTask(SplashComplete, InitializationComplete);
            startup.Execute();
        }

        /// <summary>
        /// Registers and activity to be observed during startup
        /// </summary>
        /// <returns><c>true</c>, if startup observer was registered, <c>false</c> otherwise.</returns>
        /// <param name="observer">Observer.</param>
        public bool RegisterStartUpObserver(IConsortiumStartupObserver observer)
        {
            lock (m_startUpObservers)
            {
                // After the splash has completed, the observer is not stored and false is
                // returned, which tells the caller it missed the callbacks and must run them
                // itself.
                if (m_startingUp)
                {
                    m_startUpObservers.Add(observer);
                }

                return m_startingUp;
            }
        }

        /// <summary>
        /// Called when consortium has finished any work during startup
        /// </summary>
        protected virtual void InitializationComplete()
        {
            lock (m_startUpObservers)
            {
                // Notifying inside the lock keeps a registration from being added to the list
                // while it is enumerated here.
                foreach (var observer in m_startUpObservers)
                {
                    observer.InitializationComplete();
                }

                m_initializationDone = true;
                // If the splash already finished, no observer can register any more, so the list
                // is no longer needed.
                if (!m_startingUp)
                {
                    m_startUpObservers.Clear();
                }
            }
        }

        protected virtual void SplashComplete()
        {
            // Cleared first so that registrations arriving after this point are refused.
            m_startingUp = false;
            foreach (var observer in m_startUpObservers)
            {
                observer.SplashComplete();
            }

            lock (m_startUpObservers)
            {
                // The list is kept while initialization is unfinished, because
                // InitializationComplete still has to notify the same observers.
                if (m_initializationDone)
                {
                    m_startUpObservers.Clear();
                }
            }
        }

        private const string PHONE_ORIENTATION_META_KEY = "PhoneOrientation";
        private const string TABLET_ORIENTATION_META_KEY = "TabletOrientation";

        private ScreenOrientation GetScreenOrientation()
        {
            // Converts the screen width from pixels to density-independent units. For example,
            // 1080 pixels at density 3.0 gives 360, below 600, so the device is a phone, while
            // 1600 at 2.0 gives 800, a tablet.
            float widthDp = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            bool isTablet = widthDp >= 600f;

            var appInfo = PackageManager.GetApplicationInfo(PackageName, PackageInfoFlags.MetaData);
            // With no metadata bundle at all, the orientation stays User.
            string orientation = ScreenOrientation.User.ToString();
            if (appInfo.MetaData != null)
            {
                if (isTablet)
                {
                    // With metadata present but the key missing, tablets default to Portrait and
                    // phones to Landscape.
                    orientation = appInfo.MetaData.GetString(TABLET_ORIENTATION_META_KEY, ScreenOrientation.Portrait.ToString());
                }
                else
                {
                    orientation = appInfo.MetaData.GetString(PHONE_ORIENTATION_META_KEY, ScreenOrientation.Landscape.ToString());
                }
            }
            else
            {
                Console.WriteLine($"No orientation info found in meta data. Using default user orientation.");
            }

            if (string.IsNullOrEmpty(orientation))
            {
                throw new ArgumentException("Failed tp parse orientation as value was null");
            }

            // The metadata value must name a ScreenOrientation member (case-sensitive) or be a
            // number; any other string makes Enum.Parse throw an ArgumentException.
            var ret = Enum.Parse(typeof(ScreenOrientation), orientation);

            if (ret == null)
            {
                throw new ArgumentException($"Failed tp parse {orientation} to ScreenOrientation");
            }

            return (ScreenOrientation)ret;
        }

        private static Activity m_currentActivity;

        public static Activity CurrentActivity {
            get {

                if (m_currentActivity == null)
                {
                    // A missing activity is only logged; the getter still returns null, so callers
                    // such as CurrentContext also get null.
                    Logger.Error("CurrentActivity was null during access. This may cause a serious issue!");
                }

                return m_currentActivity;
            }
            set
            {
                m_currentActivity = value;
            }
        }

    }
}
