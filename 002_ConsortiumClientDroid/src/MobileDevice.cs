/*
 * Implements IMobileDevice for Android by reading device facts from Build, Settings.Secure, the
 * connectivity service, resources and the default display, and by starting system intents for
 * links and the dialer. The only state is UserAgentType, set to Standard in the constructor, which
 * picks one of two fixed user-agent strings. The thread helpers compare against
 * Application.SynchronizationContext to decide whether to run an action inline or post it to the
 * main thread.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.App;
using Android.Provider;
using Consortium.Client.Core;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace Consortium.Client.Droid
{
    [ConsortiumService]
    public class MobileDevice : IMobileDevice
    {
        private const string c_userAgentStandard = "Mozilla/5.0 (MSIE 9.0; Windows NT 6.1; Trident/5.0)";
        private const string c_userAgentMobile = "Mozilla/5.0 (Linux; U; Android 4.0.2; en-us; Galaxy Nexus Build/ICL53F) AppleWebKit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30";

        #region IMobileDevice implementation

        public MobileDevice()
        {
            UserAgentType = AgentType.Standard;
        }

        public bool IsPhone
        {
            get
            {
                return !IsTablet;
            }
        }

        public virtual bool IsTablet
        {
            get
            {
                // Comes from the isTablet boolean resource, so the answer follows the resource
                // qualifiers Android selects for the current configuration. IsPhone and
                // IsTallPhone both derive from it.
                return ConsortiumApp.Instance.Resources.GetBoolean(Resource.Boolean.isTablet);;
            }
        }

        public bool IsTallPhone
        {
            get
            {
                return IsPhone;
            }
        }

        public string Name
        {
            get
            {
                var manufacturer = Build.Manufacturer;
                var model = Build.Model;
                // Avoids repeating the maker. For example, manufacturer "Acme" with model "Acme
                // X1" gives "Acme X1", and model "X1" also gives "Acme X1". The comparison is
                // case-sensitive.
                if (model.StartsWith(manufacturer))
                {
                    return model;
                }
                return manufacturer + " " + model;
            }
        }

        public Platform Platform
        {
            get
            {
                return Platform.Android;
            }
        }

        public string SoftwareVersion
        {
            get
            {
                // Returns the SDK API level as a string, which IsMajorVersionCompatible parses as
                // an integer.
                return Build.VERSION.Sdk;
            }
        }

        public string DeviceId
        {
            get
            {
                return UniqueDeviceId;
            }
        }

        public string UniqueDeviceId
        {
            get
            {
                // DeviceId returns this same Android ID value.
                return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
            }
        }


        public NetworkStatus NetworkStatus
        {
            get
            {
                var connMgr = (ConnectivityManager)ConsortiumApp.Instance.GetSystemService("connectivity");
                NetworkInfo active = connMgr.ActiveNetworkInfo;
                // No active network, or an active one that is neither Wi-Fi nor mobile, reports
                // NONE.
                if (active != null)
                {
                    if (active.Type == ConnectivityType.Wifi)
                        return NetworkStatus.WIFI;
                    if (active.Type == ConnectivityType.Mobile)
                        return NetworkStatus.CELLULAR;
                }
                return NetworkStatus.NONE;
            }
        }

        public AgentType UserAgentType
        {
            get; set;
        }

        public string UserAgentString
        {
            get
            {
                switch (UserAgentType)
                {
                    case AgentType.Standard:
                        return c_userAgentStandard;
                    case AgentType.Mobile:
                        return c_userAgentMobile;
                }
                // Any AgentType value other than the two handled falls back to the standard
                // string.
                return c_userAgentStandard;
            }
        }

        public DateTime LastInteraction
        {
            get
            {
                return ConsortiumApp.LastInteraction;
            }
        }

        public float DeviceWidth
        {
            get
            {
                var size = new Point();
                // GetSize fills the point with the display size in pixels.
                ConsortiumApp.Display.GetSize(size);
                return size.X;
            }
        }

        public float DeviceHeight
        {
            get
            {
                var size = new Point();
                ConsortiumApp.Display.GetSize(size);
                return size.Y;
            }
        }

        /// <summary>
        /// Invokes an action on the main thread.
        /// </summary>
        /// <param name="invoke">Action to invoke.</param>
        public void InvokeOnMainThread(Action invoke)
        {
            // On the main context the action runs synchronously; otherwise Post queues it and
            // returns before it runs.
            if (Application.SynchronizationContext == SynchronizationContext.Current)
            {
                invoke();
            }
            else
            {
                Application.SynchronizationContext.Post(x => invoke(), null);
            }
        }

        /// <summary>
        /// Invokes an action on a background thread.
        /// </summary>
        /// <param name="invoke">Action to invoke.</param>
        public async Task InvokeOnBackgroundThreadAsync(Action invoke)
        {
            // Runs the action on the thread pool, and an exception it throws surfaces when the
            // returned task is awaited.
            await Task.Run(() => invoke());
        }

        /// <summary>
        /// Opens a url in the mobile device's web browser.
        /// </summary>
        /// <param name="url">URL.</param>
        public void OpenUrl(string url)
        {
            var intent = new Intent ("android.intent.action.VIEW", Android.Net.Uri.Parse (url));
            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            intent.SetFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// Opens the phone dialer with a number.
        /// </summary>
        /// <param name="number">Phone number.</param>
        public void OpenPhoneNumber(string number)
        {
            Intent intent = new Intent(Intent.ActionDial);
            intent.SetFlags(ActivityFlags.NewTask);
            // The tel: scheme opens the dialer with the number filled in, and ActionDial does not
            // place the call.
            intent.SetData(Android.Net.Uri.Parse(string.Format("tel:{0}", number)));
            Application.Context.StartActivity(intent);
        }

        public bool IsMajorVersionCompatible(int major)
        {
            int version;
            // An unparsable SDK string yields false. For example, "19" gives false against major
            // 21 and true against 19.
            return int.TryParse(SoftwareVersion, out version) && version >= major;
        }


        public void HideKeyboard()
        {
            KeyboardUtility.HideKeyboard();
        }
  
        #endregion
    }
}
