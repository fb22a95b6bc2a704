using Consortium.Client.Core;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TinyIoC;

namespace Mirelor.KidsWishlist.Core
{
    /// <summary>
    /// This is the base class that all ViewModels are derived from
    /// </summary>
    public abstract class KidsAppViewModel : ConsortiumViewModel
    {
		#region Data

		private Action m_callOnResume;
        private bool m_loading;
        private SharedAudio m_audio;
        private IAnalyticsService m_analytics;

        #endregion

        /// <summary>
        /// CTOR
        /// </summary>
        protected KidsAppViewModel()
        {
            // Init
            Loading = false;
        }

        /// <summary>
        /// Loading flag
        /// </summary>
        public bool Loading
        {
            get { return m_loading; }
            protected set
            {
                m_loading = value;
                RaisePropertyChanged(() => Loading);
            }
        }

        /// <summary>
        /// Local audio service
        /// </summary>
        public SharedAudio Audio
        {
            get
            {
                if (m_audio == null)
                {
                    m_audio = TinyIoCContainer.Current.Resolve<SharedAudio>();
                }

                return m_audio;
            }
        }

        /// <summary>
        /// Analytics
        /// </summary>
        public IAnalyticsService Analytics
        {
            get
            {
                if (m_analytics == null)
                {
                    m_analytics = TinyIoCContainer.Current.Resolve<IAnalyticsService>();
                }

                return m_analytics;
            }
        }

        /// <summary>
        /// Called when view opened 
        /// </summary>
        public override void OnViewOpened()
        {
            base.OnViewOpened();

            TrackView();
        }

        /// <summary>
        /// Track navigation back
        /// </summary>
        public override void OnViewDidReturn(IConfiguration values)
        {
            base.OnViewDidReturn(values);

            TrackView();
        }

        /// <summary>
        /// Default callback, override to handle return result
        /// </summary>
        public virtual void OnResume()
        {
			if (m_callOnResume != null) 
			{
				m_callOnResume();
				m_callOnResume = null;
			}
        }

        /// <summary>
        /// Called to reload a page after an update, e.g. a change of language.
        /// Waits briefly so that the actual device language has been picked up
        /// </summary>
        public virtual async void OnReload()
        {
            await Task.Delay(500).ConfigureAwait(false);
        }

        /// <summary>
        /// Used to call ViewModel on Resume method after take photo
        /// </summary>
        /// <param name="callOnResume"></param>
        protected void CallOnResume(Action callOnResume)
        {
            IMobileDevice device = TinyIoCContainer.Current.Resolve<IMobileDevice>();

            if (device.Platform == Platform.Android)
            {
                m_callOnResume = callOnResume;
            }
            else if (callOnResume != null)
            {
				callOnResume();
            }
        }

        private void TrackView()
        {
            string view = GetType().Name;

            if (view.EndsWith("ViewModel"))
            {
                view = view.Substring(0, view.Length - 9);
            }

            Analytics.TrackPage(view);
        }
    }
}
