/*
 * Shows a video placeholder: a thumbnail, a play button and a hidden error message, all stacked to
 * fill the control. Setting Url picks a path through RefreshUrl: an empty URL hides the play
 * controls, and a non-YouTube URL becomes playable at once. For a YouTube URL the controls stay
 * hidden while YouTubeProvider looks up the available streams; its callbacks are posted to the UI
 * thread and either pick a stream or show the error text. Play hands the chosen stream to another
 * app through an ACTION_VIEW intent. The click handlers are attached while the control is in a
 * window and removed on detach and on dispose.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core.Utility;
using Consortium.Controls.Core;
using TinyIoC;
using Android.OS;


namespace Consortium.Controls.Droid
{
	public class ExternalVideoControl : RelativeLayout
	{

		/// <summary>
		/// Thumbnail view, also used as the backing store for ThumbnailUrl.
		/// </summary>
		protected WebImageControl m_image;
		protected ImageButton m_playButton;
		protected TextView m_message;

		/// <summary>
		/// Set only in Dispose. RefreshUrl and the posted callbacks check it so they do not touch
		/// child views after they have been released and set to null.
		/// </summary>
		bool m_disposed;
		/// <summary>
		/// True only once VideoUrl holds a playable stream. Play returns early while it is false,
		/// so taps made during a YouTube lookup do nothing.
		/// </summary>
		bool m_isReady;

		string m_url;
		/// <summary>
		/// Preferred key into the stream dictionary returned for YouTube videos. It is read when
		/// the result is handled, not when the request starts, so a change made before the callback
		/// runs still applies.
		/// </summary>
		string m_quality = "medium";

		ILogger m_logger;

		public string Url
		{
			get
			{
				return m_url;
			}
			set
			{
				m_url = value;
				// Every assignment, even of the same value, starts a new refresh and, for YouTube,
				// a new lookup.
				RefreshUrl();
			}
		}

		public string Quality
		{
			get { return m_quality; }
			set{ m_quality = value; }
		}

		/// <summary>
		/// The stream actually passed to the player. It equals Url for ordinary links and is one
		/// entry of the downloaded dictionary for YouTube links.
		/// </summary>
		string VideoUrl
		{
			get;
			set;
		}

		public string ThumbnailUrl
		{
			get
			{
				// Reads and writes are ignored once Dispose has nulled the image, so the getter
				// then returns an empty string.
				if (m_image != null)
				{
					return m_image.Uri;
				}
				return string.Empty;
			}
			set
			{
				if (m_image != null)
				{
					m_image.Uri = value;
				}
			}
		}

		protected ILogger Logger
		{
			get
			{
				if (m_logger == null)
				{
					// Resolved on first use and cached in the field.
					m_logger = TinyIoCContainer.Current.Resolve<ILogger>();
				}
				return m_logger;
			}
		}

		public ExternalVideoControl (Context context) : base(context)
		{
			Initialize (null, 0);
		}

		public ExternalVideoControl (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize (attrs, 0);
		}

		public ExternalVideoControl (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize (attrs, defStyle);
		}

		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			// The attribute set is passed to every child as well, so styling given to this control
			// also reaches the image, text and button.
			m_image = new WebImageControl (Context, attrs, defStyle);
			// Fixed small ids are given to each child. All three use MatchParent and overlap
			// completely.
			m_image.Id = 1;
			m_image.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			m_image.SetBackgroundColor (Color.Black);

			m_message = new TextView (Context, attrs, defStyle);
			m_message.Id = 2;
			m_message.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			m_message.Text = "An error occured. Please try again later.";
			m_message.SetTextColor (Color.White);
			m_message.Gravity = GravityFlags.Center;
			m_message.Visibility = ViewStates.Invisible;
			m_message.SetBackgroundColor (Color.Black);

			m_playButton = new ImageButton (Context, attrs, defStyle);
			m_playButton.Id = 3;
			m_playButton.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			m_playButton.SetScaleType (ImageView.ScaleType.FitCenter);
			m_playButton.SetImageDrawable (this.Resources.GetDrawable(Resource.Drawable.consortium_icon_play));
			m_playButton.SetBackgroundColor (Color.Transparent);

			AddView (m_image);
			AddView (m_playButton);
			// Views added later draw on top, so the message covers the button and the image when
			// it is visible.
			AddView (m_message);

			m_isReady = false;
			// Set directly instead of through Url so that no refresh runs before the layout
			// attributes are read.
			m_url = string.Empty;

			m_message.Visibility = ViewStates.Invisible;

			TypedArray ta = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.VideoControl, defStyle, 0);

			// A videoUrl given in the layout goes through the Url setter, so it triggers the same
			// refresh as a value set from code.
			string url = ta.GetString (Resource.Styleable.VideoControl_videoUrl);
			if (!string.IsNullOrEmpty (url))
			{
				Url = url;
			}

			string quality = ta.GetString (Resource.Styleable.VideoControl_videoQuality);
			if (!string.IsNullOrEmpty (quality))
			{
				Quality = quality;
			}

			// Recycle returns the TypedArray to the framework; it must come after both reads.
			ta.Recycle ();
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				// Set before the children are released so that any callback already posted sees it
				// and returns.
				m_disposed = true;

				if (m_image != null)
				{
					RemoveView (m_image);
					m_image.Dispose ();
					m_image = null;
				}

				if (m_message != null)
				{
					RemoveView (m_message);
					m_message.Dispose ();
					m_message = null;
				}

				if (m_playButton != null)
				{
					// Removing a handler that is not attached has no effect, so this is harmless
					// if OnDetachedFromWindow already ran.
					m_playButton.Click -= PlayClicked;
					m_playButton.LongClick -= PlayLongClicked;
					RemoveView (m_playButton);
					m_playButton.Dispose ();
					m_playButton = null;
				}
			}

			base.Dispose (disposing);
		}

		protected override void OnAttachedToWindow ()
		{
			base.OnAttachedToWindow ();

			if (m_playButton != null)
			{
				// Attaching here and detaching in OnDetachedFromWindow keeps one subscription per
				// attach, even when the view is re-attached.
				m_playButton.Click += PlayClicked;
				m_playButton.LongClick += PlayLongClicked;
			}
		}
		protected override void OnDetachedFromWindow ()
		{
			base.OnDetachedFromWindow ();

			if (m_playButton != null)
			{
				m_playButton.Click -= PlayClicked;
				m_playButton.LongClick -= PlayLongClicked;
			}
		}

		private void PlayClicked(object sender, EventArgs e)
		{
			Play ();
		}

		private void PlayLongClicked(object sender, EventArgs  e)
		{
			Play ();
		}

		/// <summary>
		/// Hides or shows the thumbnail together with the button, leaving a black area behind the
		/// message.
		/// </summary>
		private void ShowPlay(bool show)
		{
			m_playButton.Visibility = show ? ViewStates.Visible : ViewStates.Invisible;
			m_image.Visibility = show ? ViewStates.Visible : ViewStates.Invisible;
		}

		public void Play()
		{
			if (!m_isReady)
			{
				return;
			}

			Activity activity = Client.Droid.ConsortiumApp.CurrentActivity;

			Intent videoIntent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (VideoUrl));
			videoIntent.SetDataAndType(Android.Net.Uri.Parse(VideoUrl), "video/*");

			// Check if one or more apps exists on the phone that can play the video intent.
			IList<ResolveInfo> resolveInfosActivity = activity.PackageManager.QueryIntentActivities(videoIntent, PackageInfoFlags.MatchDefaults);
			// If no app matches, calling StartActivity would throw ActivityNotFoundException, so
			// the control instead disables itself and shows a message.
			bool activityExists = resolveInfosActivity.Count > 0;

			if (activityExists)
			{
				activity.StartActivity (videoIntent);
			}
			else
			{
				m_isReady = false;
				ShowPlay (false);

				m_message.Visibility = ViewStates.Visible;
				m_message.Text = "No application found to play this video";
			}
		}

		private void RefreshUrl()
		{
			if (m_disposed)
			{
				return;
			}

			if (string.IsNullOrEmpty (m_url))
			{
				m_isReady = false;
				ShowPlay (false);
				return;
			}

			// System.Uri throws UriFormatException for a string that is not an absolute URI, such
			// as a bare relative path.
			System.Uri url = new System.Uri (m_url);
			if (YouTubeProvider.IsYoutube (url))
			{
				m_isReady = false;
				ShowPlay (false);

				// A thumbnail that was already set is kept. Otherwise one is derived from the
				// YouTube URL.
				if (string.IsNullOrEmpty (ThumbnailUrl))
				{
					ThumbnailUrl = YouTubeProvider.GetVideoThumbnailURL (m_url);
				}
				// Asynchronous: the control stays hidden and not ready until one of the two
				// callbacks below runs.
				YouTubeProvider.GetVideos (url, OnVideoDownloaded, OnVideoDownloadedFailed);

			}
			else
			{
				m_isReady = true;
				VideoUrl = m_url;
				ShowPlay (true);
			}
		}

		private void OnVideoDownloaded(Dictionary<string, string> videos)
		{
			// The result may arrive on a background thread, so all view work is posted to the UI
			// thread's synchronization context.
			Application.SynchronizationContext.Post (_ => 
				{
					if (m_disposed)
					{
						return;
					}

					// An empty or null result shows the message with its default text from
					// Initialize.
					if (videos == null || videos.Count == 0)
					{
						m_message.Visibility = ViewStates.Visible;
						return;
					}

					// Falls back to the medium stream when the preferred quality is missing. For
					// example, with Quality "hd720" and only "small" and "medium" keys present,
					// the medium URL is used.
					if (videos.ContainsKey (Quality))
					{
						VideoUrl = videos[Quality];
						m_isReady = true;
						ShowPlay(true);
					}
					else if(videos.ContainsKey("medium"))
					{
						VideoUrl = videos["medium"];
						m_isReady = true;
						ShowPlay(true);
					}
					else
					{
						// Failure
						m_message.Visibility = ViewStates.Visible;
						m_message.Text = "Error downloading video from YouTube";
					}
				}, videos
			);

		}

		private void OnVideoDownloadedFailed(string error)
		{
			Application.SynchronizationContext.Post (_ => 
				{
					// Failure
					Logger.Error("Error Getting Videos: {0}", error);
					// The error is logged before the disposed check, so it is recorded even after
					// the control is gone.
					if (m_disposed)
					{
						return;
					}
					m_message.Visibility = ViewStates.Visible;
					m_message.Text = "Error downloading video from YouTube";
					ShowPlay(false);
				}, error
			);
		}
	}
}
