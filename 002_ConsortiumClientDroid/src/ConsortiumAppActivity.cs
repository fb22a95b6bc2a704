/*
 * Base class for the app's activities that ties each one into ConsortiumApp's startup sequence.
 * Constructing an activity makes it the current activity, records its assembly as the entry
 * assembly and reloads the NLog configuration from the NLog.config asset. OnCreate then applies
 * the app orientation, registers for the startup callbacks and, if a splash layout id was given,
 * shows it. Subclasses override InitializationComplete and SplashComplete and can open view models
 * through the presenter from the container.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V4.View;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Provider;
using System.IO;
using Android.Graphics.Drawables.Shapes;
using Android.Opengl;
using Java.Nio;
using Consortium.Client.Core;
using Android.Support.V4.App;
using TinyIoC;
using System.Xml;
using NLog.Config;
using FragmentManager = Android.Support.V4.App.FragmentManager;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Base activity for consortium apps
    /// </summary>
    public abstract class ConsortiumAppActivity : Activity, IConsortiumStartupObserver
    {
        public int SplashDurationMs
        {
            get;
            protected set;
        }

        int m_layout;

        /// <summary>
        /// Creates the consortium application activity without a layout (for activities that don't have splash screens).
        /// </summary>
        protected ConsortiumAppActivity(int splashResourceId = 0)
        {
            // Runs in the constructor, so the newest constructed activity becomes
            // ConsortiumApp.CurrentActivity even before its OnCreate runs.
            ConsortiumApp.CurrentActivity = this;
            ConsortiumApp.EntryAssembly = GetType().Assembly;
            SplashDurationMs = 1000;
            m_layout = splashResourceId;

            // Depends on ConsortiumApp.Instance, which the application's OnCreate sets; if the
            // NLog.config asset is missing, Open throws and the activity cannot be constructed.
            using (Stream stream = ConsortiumApp.Instance.Assets.Open("NLog.config"))
            {
                using (XmlTextReader reader = new XmlTextReader(stream))
                {
                    NLog.LogManager.Configuration = new XmlLoggingConfiguration(reader, "NLog.config");
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestedOrientation = ConsortiumApp.Instance.Orientation;
            // When startup is already over, both callbacks run at once, initialization first and
            // then splash, before base.OnCreate and before any content view is set.
            if (!ConsortiumApp.Instance.RegisterStartUpObserver(this))
            {
                InitializationComplete();
                SplashComplete();
            }

            base.OnCreate(savedInstanceState);
            // A layout id of 0, the default, means no splash view is inflated.
            if (m_layout > 0)
            {
                var view = LayoutInflater.Inflate(m_layout, null);
                SetContentView(view);
            }
        }

        /// <summary>
        /// Shows a view model
        /// </summary>
        protected void ShowViewModel<T>() where T : ConsortiumViewModel
        {
            var presenter = TinyIoCContainer.Current.Resolve<IConsortiumPresenter>();
            presenter.Show(typeof(T));
        }

        /// <summary>
        /// Shows a view model with a specific show type
        /// </summary>
        /// <param name="showType"></param>
        protected void ShowViewModel<T>(ViewShowType showType) where T : ConsortiumViewModel
        {
            var presenter = TinyIoCContainer.Current.Resolve<IConsortiumPresenter>();
            presenter.Show(typeof(T), null, showType, null, null);
        }

        public virtual void InitializationComplete()
        {
            // do nothing
        }

        public virtual void SplashComplete()
        {
            // do nothing
        }
    }
}
