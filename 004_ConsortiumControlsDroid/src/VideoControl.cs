/*
 * Shows a video inside a RelativeLayout that stacks a thumbnail, a loading spinner, a play button
 * and an error message over a VideoView. Setting Url runs RefreshUrl. A plain address becomes
 * playable at once. A YouTube address is resolved asynchronously through YouTubeProvider, and the
 * callbacks pick a stream by Quality, falling back to "medium". Play sets the URI only once
 * m_isReady is true, and the VideoView's Prepared event then hides the spinner and starts
 * playback. Event handlers are attached when the view is attached to a window and removed on
 * detach and in Dispose. m_disposed stops late callbacks from touching child views that have been
 * released.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;
using Consortium.Client.Core.Utility;
using System.Threading;
using Consortium.Controls.Core;
using TinyIoC;

namespace Consortium.Controls.Droid
{
	public class VideoControl : RelativeLayout
	{
        /// <summary>
        /// Child views are created in Initialize and set to null in Dispose, so code that can run
        /// after disposal checks m_disposed before using them.
        /// </summary>
        protected WebImageControl m_image;
        protected VideoView m_video;
        protected ProgressBar m_spinner;
        protected MediaController m_controller;
        protected ImageButton m_playButton;
        protected TextView m_message;

        /// <summary>
        /// Set at the start of Dispose. RefreshUrl and the posted YouTube callbacks check it,
        /// because a callback can arrive after the view is gone.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// True only while VideoUrl holds a playable address. Play returns without doing anything
        /// while it is false.
        /// </summary>
        private bool m_isReady;
        private string m_url;
        private ILogger m_logger;
        /// <summary>
        /// The key looked up in the dictionary that YouTubeProvider returns. "medium" is both the
        /// default and the fallback key.
        /// </summary>
        private string m_quality = "medium";

        /// <summary>
        /// The setter calls RefreshUrl every time, even when the value is unchanged. Null or empty
        /// stops and clears playback.
        /// </summary>
        public string Url
		{
			get { return m_url; }
			set
			{
                m_url = value;
                RefreshUrl();
			}
		}

        public string Quality
        {
            get { return m_quality; }
            set { m_quality = value; }
        }
        /// <summary>
        /// The address that Play passes to SetVideoURI. It equals Url for non-YouTube sources, or
        /// the chosen dictionary entry for YouTube.
        /// </summary>
        private string VideoUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Forwarded to the embedded image control. RefreshUrl fills it from YouTube only when it
        /// is empty, so a thumbnail set before Url is kept.
        /// </summary>
        public string ThumbnailUrl
        {
            get
            {
                return m_image.Uri;
            }
            set
            {
                if (m_image != null)
                {
                    m_image.Uri = value;
                }
            }
        }

        public bool IsPlaying
        {
            get
            {
                return m_video.IsPlaying;
            }
        }

        /// <summary>
        /// Resolved from the container on first use and cached afterwards.
        /// </summary>
        protected ILogger Logger
        {
            get
            {
                if (m_logger == null)
                {
                    m_logger = TinyIoCContainer.Current.Resolve<ILogger>();
                }

                return m_logger;
            }
        }

        public VideoControl(Context context)
			: base(context)
		{
			Initialize(null, 0);
		}

        public VideoControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
		{
            Initialize(attrs, 0);
        }

        public VideoControl(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
		{
            Initialize(attrs, defStyle);
        }

        /// <summary>
        /// Children are added in the order video, image, spinner, play button, message, and
        /// RelativeLayout draws later children on top. The message therefore covers everything, and
        /// the thumbnail hides the video until ShowPlay(false) runs. XML attributes are read last,
        /// so setting Url from them runs RefreshUrl with every child in place.
        /// </summary>
        private void Initialize(IAttributeSet attrs, int defStyle)
        {
            SetBackgroundColor(Android.Graphics.Color.Black);

            m_image = new WebImageControl(Context, attrs, defStyle)
            {
                Id = 1,
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            m_image.SetBackgroundColor(Android.Graphics.Color.Black);

            m_video = new VideoView(Context, attrs, defStyle)
            {
                Id = 2,
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                {},
            };

            (m_video.LayoutParameters as RelativeLayout.LayoutParams).AddRule(LayoutRules.CenterInParent);
            m_video.SetBackgroundColor(Android.Graphics.Color.Transparent);
            
            // The controller is never added as a child. OnLayout binds it to the video view
            // instead.
            m_controller = new MediaController(Context)
            {
                Id = 3,
            };
            m_controller.SetBackgroundColor(Android.Graphics.Color.Transparent);

            m_spinner = new ProgressBar(Context)
            {
                Id = 4,
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                { },
                Indeterminate = true,
            };
            (m_spinner.LayoutParameters as RelativeLayout.LayoutParams).AddRule(LayoutRules.CenterInParent);
            m_spinner.SetBackgroundColor(Android.Graphics.Color.Transparent);

            m_message = new TextView(Context, attrs, defStyle)
            {
                Id = 5,
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Text = "An error occured. Please try again later.",
                Gravity = GravityFlags.Center,
                Visibility = ViewStates.Invisible,
            };
            m_message.SetTextColor(Android.Graphics.Color.White);
            m_message.SetBackgroundColor(Android.Graphics.Color.Black);

            m_playButton = new ImageButton(Context, attrs, defStyle)
            {
                Id = 6,
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            m_playButton.SetScaleType(ImageView.ScaleType.FitCenter);
            m_playButton.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.consortium_icon_play));
            m_playButton.SetBackgroundColor(Android.Graphics.Color.Transparent);

            this.AddView(m_video);
            this.AddView(m_image);
            this.AddView(m_spinner);
            this.AddView(m_playButton);
            this.AddView(m_message);

            // The backing fields are assigned directly so that RefreshUrl does not run before the
            // attributes are read.
            m_isReady = false;
            m_url = string.Empty;

            m_message.Visibility = ViewStates.Invisible;
            m_spinner.Visibility = ViewStates.Invisible;

            var attributes = Context.Theme.ObtainStyledAttributes(attrs, Consortium.Controls.Droid.Resource.Styleable.VideoControl, defStyle, 0);
            var url = attributes.GetString(Consortium.Controls.Droid.Resource.Styleable.VideoControl_videoUrl);
            if (!string.IsNullOrEmpty(url))
            {
                Url = url;
            }
            // If videoUrl started a YouTube lookup, the posted callback reads Quality only when it
            // runs, so the quality set here still takes effect.
            var quality = attributes.GetString(Consortium.Controls.Droid.Resource.Styleable.VideoControl_videoQuality);
            if (!string.IsNullOrEmpty(quality))
            {
                Quality = quality;
            }
            // The styled attribute array is recycled only after both values have been read.
            attributes.Recycle();


        }

        /// <summary>
        /// Tap and long press both lead to Play.
        /// </summary>
        private void PlayClicked(object sender, EventArgs e)
        {
            Play();
        }

        private void PlayLongClicked(object sender, EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// Raised after Play has set the URI and the video has finished preparing. The spinner is
        /// hidden and playback starts.
        /// </summary>
        private void VideoPrepared(object sender, EventArgs e)
        {
            ShowBuffer(false);
            m_video.RequestFocus();
            m_video.Start();
        }

        private void VideoError(object sender, MediaPlayer.ErrorEventArgs e)
        {
            // The message shows the player's error codes. For example, What 1 and Extra 5 give "1
            // (5)".
            m_message.Text = string.Format("{0} ({1})", e.What, e.Extra);
            m_message.Visibility = ViewStates.Visible;
            ShowBuffer(false);
            // Hiding the thumbnail and play button leaves the message alone on the black
            // background.
            ShowPlay(false);
        }

        /// <summary>
        /// The controller is rebound on every layout pass, once the video view has been laid out.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            m_controller.SetAnchorView(m_video);
            m_controller.SetMediaPlayer(m_video);
            m_video.SetMediaController(m_controller);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Set first, so callbacks that are still queued return early instead of touching
                // the views released below.
                m_disposed = true;

                if (m_spinner != null)
                {
                    this.RemoveView(m_spinner);
                    m_spinner.Dispose();
                    m_spinner = null;
                }

                if (m_image != null)
                {
                    this.RemoveView(m_image);
                    m_image.Dispose();
                    m_image = null;
                }

                if (m_video != null)
                {
                    // Handlers are unsubscribed before the views are disposed, in case the control
                    // is disposed while still attached.
                    m_video.Prepared -= VideoPrepared;
                    m_video.Error -= VideoError;

                    this.RemoveView(m_video);
                    m_video.Dispose();
                    m_video = null;
                }

                if (m_message != null)
                {
                    this.RemoveView(m_message);
                    m_message.Dispose();
                    m_message = null;
                }

                if (m_playButton != null)
                {
                    m_playButton.Click -= PlayClicked;
                    m_playButton.LongClick -= PlayLongClicked;

                    this.RemoveView(m_playButton);
                    m_playButton.Dispose();
                    m_playButton = null;
                }

                if (m_controller != null)
                {
                    m_controller.Dispose();
                    m_controller = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDetachedFromWindow keeps exactly one
        /// subscription per attach cycle.
        /// </summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            if (m_video != null)
            {
                m_video.Prepared += VideoPrepared;
                m_video.Error += VideoError;
            }

            if (m_playButton != null)
            {
                m_playButton.Click += PlayClicked;
                m_playButton.LongClick += PlayLongClicked;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            if (m_video != null)
            {
                m_video.Prepared -= VideoPrepared;
                m_video.Error -= VideoError;
            }

            if (m_playButton != null)
            {
                m_playButton.Click -= PlayClicked;
                m_playButton.LongClick -= PlayLongClicked;
            }
        }

        /// <summary>
        /// The play button and the thumbnail are always shown or hidden together.
        /// </summary>
        private void ShowPlay(bool show)
        {
            m_playButton.Visibility = show ? ViewStates.Visible : ViewStates.Invisible;
            m_image.Visibility = show ? ViewStates.Visible : ViewStates.Invisible;
        }

        private void ShowBuffer(bool show)
        {
            m_spinner.Visibility = show ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// Setting the URI starts preparation. The spinner stays visible until VideoPrepared or
        /// VideoError hides it.
        /// </summary>
        public void Play()
        {
            if (!m_isReady)
            {
                return;
            }

            m_video.SetVideoURI((Android.Net.Uri.Parse(VideoUrl)));

            ShowPlay(false);
            ShowBuffer(true);
        }

        /// <summary>
        /// m_isReady is left as it was, so a later Play can set the same VideoUrl again and
        /// restart.
        /// </summary>
        public void Stop()
        {
            m_video.StopPlayback();
            ShowPlay(true);
            ShowBuffer(false);
        }

        /// <summary>
        /// Checking IsPlaying first makes repeated Pause calls do nothing, and UnPause works the
        /// same way in reverse.
        /// </summary>
        public void Pause()
        {
            if (m_video.IsPlaying)
            {
                m_video.Pause();
            }
        }

        public void UnPause()
        {
            if (!m_video.IsPlaying)
            {
                m_video.Start();
            }
        }

        /// <summary>
        /// Chooses one of three paths. An empty url clears playback, a YouTube url starts an
        /// asynchronous lookup, and any other url is played directly.
        /// </summary>
        private void RefreshUrl()
        {
            if (m_disposed)
            {
                return;
            }

            if (string.IsNullOrEmpty(m_url))
            {
                m_isReady = false;

                ShowPlay(false);
                ShowBuffer(false);
                m_video.StopPlayback();
                m_video.SetVideoURI(null);
                return;
            }

            // System.Uri throws for a relative or malformed string, so Url must be an absolute
            // address.
            var uri = new Uri(m_url);
            if (YouTubeProvider.IsYoutube(uri))
            {
                // Not ready until a stream has been chosen, so Play does nothing while the lookup
                // is in progress.
                m_isReady = false;

                m_message.Visibility = ViewStates.Invisible;

                ShowPlay(false);
                ShowBuffer(false);

                if (string.IsNullOrEmpty(ThumbnailUrl))
                {
                    ThumbnailUrl = YouTubeProvider.GetVideoThumbnailURL(m_url);
                }

                // Each result callback posts its work to Application.SynchronizationContext, so
                // the view updates run on the UI thread.
                YouTubeProvider.GetVideos(uri, OnVideoDownloaded, OnVideoDownloadedFailed);
            }
            else
            {
                VideoUrl = m_url;
                m_isReady = true;

                ShowBuffer(false);
                ShowPlay(true);
            }
        }

        /// <summary>
        /// Example: with Quality "high" and a result holding only "medium" and "small", the
        /// "medium" stream is used. With neither key present, the error text is shown.
        /// </summary>
        private void OnVideoDownloaded(Dictionary<string, string> videos)
        {
            Application.SynchronizationContext.Post((c) =>
                     {
                         if (m_disposed)
                         {
                             return;
                         }

                         // A null or empty result shows the message with whatever text it
                         // currently holds.
                         if (videos == null || videos.Count == 0)
                         {
                             m_message.Visibility = ViewStates.Visible;
                             return;
                         }

                         if (videos.ContainsKey(Quality))
                         {
                             VideoUrl = videos[Quality];
                             m_isReady = true;

                             ShowBuffer(false);
                             ShowPlay(true);
                         }
                         else if (videos.ContainsKey("medium"))
                         {
                             VideoUrl = videos["medium"];
                             m_isReady = true;

                             ShowBuffer(false);
                             ShowPlay(true);
                         }
                         else
                         {
                             m_message.Visibility = ViewStates.Visible;
                             m_message.Text = "Error downloading video from YouTube";
                         }

                     }, videos);

        }

        private void OnVideoDownloadedFailed(string error)
        {
            Application.SynchronizationContext.Post((c) =>
                     {
                         // The error is logged before the m_disposed check, so a failure is still
                         // recorded after disposal.
                         Logger.Error("Error Getting Videos: {0}", error);

                         if (m_disposed)
                         {
                             return;
                         }

                         m_message.Visibility = ViewStates.Visible;
                         m_message.Text = "Error downloading video from YouTube";
                     }, error);
        }
	}
}
