/*
 * Shows an image loaded through Picasso from an http(s) address or from a local file resolved
 * through FileService, inside a RelativeLayout that also holds a spinner and a "not found"
 * message. Setting Uri calls LoadUri. LoadUri cancels a pending request for a different uri,
 * records IsLoading and LoadingUri, shows the spinner and passes the path to LoadImage. Picasso
 * reports back through the ICallback methods OnSuccess and OnError, which clear the loading state
 * and replace the spinner with the image, the Failed drawable or the message. The Image setter
 * puts a bitmap in place directly, and OnMeasure can force a square size taken from one dimension.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core.Utility;
using Square.Picasso;
using System;
using TinyIoC;

namespace Consortium.Controls.Droid
{
    public class WebImageControl : RelativeLayout, ICallback
    {
        /// <summary>
        /// Prepended to the FileService system path so that Picasso receives a file URI.
        /// </summary>
        const string c_systemPathPrefix = "file://";

        /// <summary>
        /// Read from the dimensionMatch attribute or set through SetDimensionMatchMode, and applied
        /// in OnMeasure.
        /// </summary>
        public enum DimensionMatchMode
        {
            None = 0,
            MatchWidth,
            MatchHeight
        };

        public delegate void LoadComplete(WebImageControl view);

        public enum LockDimension
        {
            None = 0,
            Width,
            Height,
            Both
        }

        /// <summary>
        /// Checked by ShowSpinner. HideSpinner ignores it, so hiding always works.
        /// </summary>
        private bool m_useSpinner;
        protected string m_uri;

        protected ImageControl m_image;
        protected ProgressControl m_spinner;
        protected TextView m_message;

        private float m_messageSize;
        private Color m_messageColor;
        private DimensionMatchMode m_dimensionMatchMode;
        private Consortium.Client.Core.Utility.ILogger m_logger;

        /// <summary>
        /// Shown in place of the message when a load fails. When it is null, OnError shows the
        /// message instead.
        /// </summary>
        public Android.Graphics.Drawables.Drawable Failed
        {
            get;
            set;
        }

        /// <summary>
        /// True from the moment LoadUri starts a request until a callback runs or the Image setter
        /// cancels the request.
        /// </summary>
        public bool IsLoading
        {
            get;
            protected set;
        }

        /// <summary>
        /// The uri of the request in progress. LoadUri compares against it to ignore a second
        /// request for the same uri.
        /// </summary>
        private string LoadingUri
        {
            get;
            set;
        }

        public bool FadeIn
        {
            get;
            set;
        }

        public bool FadeAlways
        {
            get;
            set;
        }

        /// <summary>
        /// A BitmapDrawable's bitmap is returned as it is. Any other drawable is drawn onto a new
        /// ARGB_8888 bitmap at its intrinsic size, so a 200x100 drawable gives a 200x100 bitmap.
        /// The getter returns null when there is no drawable or either intrinsic size is not
        /// positive.
        /// </summary>
        public Bitmap Image
        {
            get
            {
                BitmapDrawable bitmapDrawable = m_image.Drawable as BitmapDrawable;
                if (bitmapDrawable != null)
                {
                    return bitmapDrawable.Bitmap;
                }

                var drawable = m_image.Drawable;
                if (drawable == null || drawable.IntrinsicWidth <= 0 || drawable.IntrinsicHeight <= 0)
                {
                    return null;
                }
                var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
                var canvas = new Canvas(bitmap);
                drawable.Draw(canvas);
                return bitmap;
            }
            set
            {
                // Null is ignored. An in-flight Picasso request is cancelled first so it cannot
                // replace the new bitmap later, and m_uri is emptied because no remote source
                // applies any more.
                if (value != null)
                {
                    if (IsLoading)
                    {
                        Picasso.With(this.Context).CancelRequest(m_image);
                        IsLoading = false;
                        LoadingUri = null;
                        HideSpinner();
                    }
                    m_image.SetImageBitmap(value);
                    m_uri = string.Empty;
                }
            }
        }

        /// <summary>
        /// Transparent means no filter. The setter neither stores nor applies the value while
        /// m_image is null.
        /// </summary>
        private Color m_filter = Android.Graphics.Color.Transparent;
        public Color ColorFilter
        {
            get { return m_filter; }
            set
            {
                if (m_image != null)
                {
                    m_filter = value;

                    if (m_filter == Android.Graphics.Color.Transparent)
                    {
                        m_image.ClearColorFilter();
                    }
                    else
                    {
                        m_image.SetColorFilter(m_filter);
                    }
                }
            }
        }

        /// <summary>
        /// Turning the spinner on shows it only if a load is in progress. Turning it off hides it
        /// at once.
        /// </summary>
        public bool Spinner
        {
            get
            {
                return m_useSpinner;
            }
            set
            {
                m_useSpinner = value;
                if (m_useSpinner && IsLoading)
                {
                    ShowSpinner();
                }

                if (!m_useSpinner)
                {
                    HideSpinner();
                }
            }
        }

        public int SpinnerAnimationResourceId
        {
            get { return m_spinner.AnimationResourceId; }
            set { m_spinner.AnimationResourceId = value; }
        }

        /// <summary>
        /// Every assignment is logged and passed to LoadUri. Assigning the same uri during its own
        /// load only logs a warning.
        /// </summary>
        public string Uri
        {
            get
            {
                return m_uri;
            }
            set
            {
                Logger.Info("Setting " + value);
                
                m_uri = value;
                LoadUri(m_uri);
            }
        }

        /// <summary>
        /// Read only in Initialize to size the spinner (44), so changing it later does not resize
        /// the existing spinner.
        /// </summary>
        public int SpinnerSize
        {
            get;
            set;
        }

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

        public WebImageControl(Context context)
            : base(context)
        {
            Initialize(null, 0);
        }

        public WebImageControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        public WebImageControl(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
        }

        /// <summary>
        /// Only the image view is disposed. The spinner and message references are dropped but stay
        /// children of the layout.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_spinner = null;
                m_message = null;
                if (m_image != null)
                {
                    m_image.Dispose();
                    m_image = null;
                }
            }
            base.Dispose(disposing);
        }

        public void SetScaleType(ImageView.ScaleType scale)
        {
            m_image.SetScaleType(scale);
        }

        public void SetDimensionMatchMode(DimensionMatchMode mode)
        {
            m_dimensionMatchMode = mode;
        }
        /// <summary>
        /// The spinner is added before the image, and the message is added last so it sits on top.
        /// The initial HideSpinner call leaves the image visible and the message invisible.
        /// </summary>
        private void Initialize(IAttributeSet attrs, int defStyle)
        {
            m_image = new ImageControl(Context, attrs, defStyle)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            SpinnerSize = 44;
            m_spinner = new ProgressControl(Context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                {
                    Width = SpinnerSize,
                    Height = SpinnerSize
                }
            };
            (m_spinner.LayoutParameters as RelativeLayout.LayoutParams).AddRule(LayoutRules.CenterInParent);

            
            AddView(m_spinner);
            AddView(m_image);

            m_message = new TextView(Context, attrs, defStyle)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };
            m_message.Text = "Image Not Found";
            (m_message.LayoutParameters as RelativeLayout.LayoutParams).AddRule(LayoutRules.CenterInParent);
            m_message.Gravity = GravityFlags.Center;
            AddView(m_message);

            HideSpinner();

            // FileService has to be resolved before the uri attribute is applied below, because
            // LoadUri uses it for local paths.
            m_file = TinyIoCContainer.Current.Resolve<Consortium.Client.Core.FileService>();
            FadeAlways = true;

            var attributes = Context.Theme.ObtainStyledAttributes(attrs, Consortium.Controls.Droid.Resource.Styleable.WebImageControl, defStyle, 0);
            var defaultDrawable = attributes.GetDrawable(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_failed);
            if (defaultDrawable != null)
            {
                Failed = defaultDrawable;
            }
            var spinDrawable = (AnimationDrawable)attributes.GetDrawable(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_animationResource);
            if (spinDrawable != null)
            {
                m_spinner.CustomAnimation = spinDrawable;
            }

            // The raw attribute integer is cast to the enum. 0, the default, means None.
            m_dimensionMatchMode = (DimensionMatchMode)attributes.GetInt(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_dimensionMatch, (int)DimensionMatchMode.None);
            m_useSpinner = attributes.GetBoolean(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_showSpinner, true);
            this.FadeIn = attributes.GetBoolean(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_fadeIn, true);
            m_messageColor = attributes.GetColor(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_messageColor, (int)Color.Black);
            m_messageSize = attributes.GetFloat(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_messageSize, 12.0f);
            m_message.TextSize = m_messageSize;
            m_message.SetTextColor(m_messageColor);

            var uri = attributes.GetText(Consortium.Controls.Droid.Resource.Styleable.WebImageControl_uri);
            // The array is recycled after the uri text is read but before Uri is assigned, which
            // may start a load.
            attributes.Recycle();
            if (uri != null)
            {
                Uri = uri;
            }
         }

        /// <summary>
        /// With MatchWidth and a width spec of exactly 300, both dimensions are measured as exactly
        /// 300, which gives a square. MatchHeight does the same from the height. None keeps normal
        /// measuring.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int size = 0;
            if (m_dimensionMatchMode == DimensionMatchMode.None)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            if (m_dimensionMatchMode == DimensionMatchMode.MatchHeight)
            {
                size = View.GetDefaultSize(this.SuggestedMinimumHeight, heightMeasureSpec);
            }
            else if (m_dimensionMatchMode == DimensionMatchMode.MatchWidth)
            {
                size = View.GetDefaultSize(this.SuggestedMinimumWidth, widthMeasureSpec);
            }

            base.OnMeasure(View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly),
                View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly));
        }

        /// <summary>
        /// While loading, the image and message are hidden behind the spinner. Nothing changes when
        /// the spinner is disabled or already released.
        /// </summary>
        protected void ShowSpinner()
        {
            if (m_useSpinner)
            {
                if (m_spinner != null)
                {
                    m_spinner.Active = true;
                    m_spinner.Visibility = ViewStates.Visible;
                    m_image.Visibility = ViewStates.Invisible;
                    m_message.Visibility = ViewStates.Invisible;
                }
            }
        }

        protected void HideSpinner()
        {
            if (m_spinner != null)
            {
                m_spinner.Active = false;
                m_spinner.Visibility = ViewStates.Gone;
                m_image.Visibility = ViewStates.Visible;
                m_message.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Both the spinner and the image are set to Gone so the message takes the full area.
        /// </summary>
        protected void ShowMessage()
        {
            if (m_message != null)
            {
                m_spinner.Visibility = ViewStates.Gone;
                m_image.Visibility = ViewStates.Gone;
                m_message.Visibility = ViewStates.Visible;
            }
        }

        #region ICallBack implementation

        /// <summary>
        /// Called by Picasso, and by LoadUri for a missing local file or a rejected uri. Clearing
        /// LoadingUri lets a later attempt at the same uri go ahead.
        /// </summary>
        public void OnError()
        {
            Logger.Info("Failed to load " + m_uri);
            this.IsLoading = false;
            this.LoadingUri = null;

            // HideSpinner makes the image visible, and ShowMessage then hides it again when there
            // is no Failed drawable.
            HideSpinner();
            if (Failed == null)
            {
                ShowMessage();
            }
            else
            {
                m_image.SetImageDrawable(Failed);
                HideSpinner();
            }
        }

        public void OnSuccess()
        {
            this.IsLoading = false;
            this.LoadingUri = null;

            HideSpinner();
        }

        #endregion

        protected Consortium.Client.Core.FileService m_file;
        /// <summary>
        /// Starts a load only when the image view exists, the uri is non-empty and it differs from
        /// the uri already loading. The same uri only logs a warning. An empty uri clears the inner
        /// image's Uri, and any other case is reported through OnError.
        /// </summary>
        protected void LoadUri(string uri)
        {
            if (m_image != null && !string.IsNullOrEmpty(uri) && LoadingUri != uri)
            {
                if (IsLoading)
                {
                    // The earlier request is cancelled so its callback cannot overwrite the newer
                    // image.
                    Picasso.With(this.Context).CancelRequest(m_image);
                    Logger.Error("Trying to load image {0} when already loading canceling old request", uri);
                }

                IsLoading = true;
                LoadingUri = uri;

                string path = uri;

                if (uri != null && !uri.StartsWith(System.Uri.UriSchemeHttp) && !uri.StartsWith(System.Uri.UriSchemeHttps))
                {
                    if (!m_file.Exists(uri))
                    {
                        OnError();
                        return;
                    }
                    else
                    {
                        path = c_systemPathPrefix + m_file.SystemPath(uri);
                    }
                }

                ShowSpinner();

                LoadImage(path);
            }
            else if (LoadingUri == uri && uri != null)
            {
                Logger.Warn("Trying to load image {0} when already loading same uri", uri);
            }
            else
            {
                if (string.IsNullOrEmpty(uri))
                {
                    this.m_image.Uri = null;
                }
                else
                {
                    OnError();
                }
            }
        }

        /// <summary>
        /// Uses the context's Picasso instance with logging on, turns off the fade when FadeIn is
        /// false, and passes this control as the callback so OnSuccess or OnError runs when the
        /// load finishes.
        /// </summary>
        private void LoadImage(string path)
        {
            if (m_image != null)
            {
                var pic = Picasso.With(this.Context);
                pic.LoggingEnabled = true;

                var call = pic.Load(path);

                if(!FadeIn)
                {
                    call.NoFade();
                }

                call.Into(m_image, this);
            }
            else
            {
                Logger.Error("Failed to load image as image view is null");
            }
        }
    }
}
