/*
 * Plays an animated GIF decoded with Android's Movie from a stream that the FileService opens; the
 * service is resolved from TinyIoC. Setting FileName loads the movie and resets its clock. Each
 * OnDraw works out the elapsed time, renders that frame into an offscreen bitmap, scales it into
 * the view, and posts another invalidate while the window has focus, which keeps the loop running.
 * ExitAnimation can make playback run backwards to its start, and AnimationEnded is raised once
 * the time reaches the duration or falls to zero.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Consortium.Client.Core;
using Java.IO;
using TinyIoC;


namespace Mirelor.KidsWishlist.Droid
{
    public class GifViewControl : View
    {
        public GifViewControl(Context context)
            : base(context)
        {
            m_fileService = TinyIoCContainer.Current.Resolve<FileService>();
            Initialize();
        }

        public GifViewControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            m_fileService = TinyIoCContainer.Current.Resolve<FileService>();
            Initialize();
        }

        public GifViewControl(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            m_fileService = TinyIoCContainer.Current.Resolve<FileService>();
            Initialize();
        }

        public int FramesPerSecond
        {
            get { return _FramesPerSecond; }
            set
            {
                // Integer milliseconds per frame: 25 fps gives 40 ms. A value of 0 throws
                // DivideByZeroException. Until this setter runs, FrameDelay stays 0, so redraws
                // are posted with no delay.
                FrameDelay = (1000 / value);
                _FramesPerSecond = value;
            }
        }

        public event EventHandler AnimationEnded;

        private bool m_exiting = true;
        private readonly FileService m_fileService = null;
        private Movie m_movie = null;
        private Bitmap m_movieBitmap = null;
        private Canvas m_movieCanvas = null;
        private DateTime m_movieStart;
        private Rect m_src = null;
        private Rect m_dest = null;
        private Paint m_paint = null;
        private int FrameDelay = 0;
        private int _FramesPerSecond = 0;
        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                SetFilename(_fileName);
            }
        }
        public int PixelHeight { get; set; }
        public int PixelWidth { get; set; }

        private DateTime m_exitTime;

        private void Initialize()
        {
            SetLayerType(LayerType.Software, null);
        }

        /// <summary>
        /// Has no await, so it runs to the end synchronously on the caller's thread.
        /// </summary>
        public async void SetFilename(string fileName)
        {
            // Frees the previous movie first. If the stream can't be opened or decoded, the
            // control is left with no movie and DrawMovie draws nothing.
            DisposeCurrentMovie();
            Stream stream = m_fileService.Open(fileName);
            if (stream == null)
            {
                return;
            }

            m_movie = Movie.DecodeStream(stream);
            stream.Close();
            stream.Dispose();

            stream = null;

            if (m_movie == null)
            {
                return;
            }

            // Setting the exit time equal to the start and clearing m_exiting makes playback run
            // forward from now.
            m_movieStart = DateTime.Now;
            m_exitTime = m_movieStart;
            m_exiting = false;

            // Clamps to 1 because a movie can report a zero size and Bitmap.CreateBitmap rejects
            // zero dimensions.
            int w = Math.Max(1, m_movie.Width());
            int h = Math.Max(1, m_movie.Height());
            m_movieBitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            m_movieCanvas = new Canvas(m_movieBitmap);

            m_src = new Rect(0, 0, w, h);
            m_dest = new Rect(0, 0, w, h);
            m_paint = new Paint();
            m_paint.AntiAlias = true;
        }

        /// <summary>
        /// Waits the movie's duration in milliseconds, then raises AnimationEnded.
        /// </summary>
        private async Task CreateAnimEndedCallback()
        {
            await Task.Delay(m_movie.Duration());
            if (AnimationEnded != null)
            {
                AnimationEnded(this, null);
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawMovie(canvas);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                DisposeCurrentMovie();
            }
        }

        /// <summary>
        /// Each field is null-checked and then nulled, so a second call does nothing more.
        /// </summary>
        private void DisposeCurrentMovie()
        {
            if (m_movie != null)
            {
                m_movie.Dispose();
            }
            m_movie = null;

            if (m_movieCanvas != null)
            {
                // Detaches the bitmap from the canvas before the bitmap is recycled.
                m_movieCanvas.SetBitmap(null);
            }
            if (m_movieCanvas != null)
            {
                m_movieCanvas.Dispose();
            }
            m_movieCanvas = null;

            if (m_movieBitmap != null)
            {
                m_movieBitmap.Recycle();
            }
            if (m_movieBitmap != null)
            {
                m_movieBitmap.Dispose();
            }
            m_movieBitmap = null;

            if (m_src != null)
            {
                m_src.Dispose();
            }
            m_src = null;
            if (m_dest != null)
            {
                m_dest.Dispose();
            }
            m_dest = null;
            if (m_paint != null)
            {
                m_paint.Dispose();
            }
            m_paint = null;
        }

        private void DrawMovie(Canvas canvas)
        {
            if (m_movie == null || m_movieBitmap == null || m_movieCanvas == null)
            {
                return;
            }

            TimeSpan movieTimeSpan = DateTime.Now - m_movieStart;
            // Reverse mode: enterTime is how far in playback was when the exit began, and it is
            // reduced by the time since then. An exit at 300 ms, 100 ms later, shows frame 200.
            if (m_exiting)
            {
                var enterTime = m_exitTime - m_movieStart;
                var animTime = DateTime.Now - m_exitTime;
                movieTimeSpan = enterTime - animTime;
            }

            int duration = Math.Max(1, m_movie.Duration());
            // The elapsed time wraps around the duration: with a 1000 ms duration, 2350 ms elapsed
            // shows frame 350.
            int relTime = (int)movieTimeSpan.TotalMilliseconds % duration;
            m_movie.SetTime(relTime);

            // Clears the offscreen bitmap so that transparent pixels don't keep the previous
            // frame.
            m_movieCanvas.DrawColor(Color.Transparent, PorterDuff.Mode.Clear);
            m_movie.Draw(m_movieCanvas, 0, 0);

            // m_dest is reset each time to the view's drawing rectangle, so the frame is stretched
            // to fill the view.
            GetDrawingRect(m_dest);
            canvas.DrawBitmap(m_movieBitmap, m_src, m_dest, m_paint);

            // The redraw loop only continues while the window has focus. OnWindowFocusChanged
            // restarts it.
            if (HasWindowFocus)
            {
                PostInvalidateDelayed(FrameDelay);
            }

            // Nothing resets this condition, so the event fires on each frame once forward play
            // passes the duration or reverse play reaches zero.
            if ((int)movieTimeSpan.TotalMilliseconds >= duration || movieTimeSpan.TotalMilliseconds <= 0)
            {
                if (AnimationEnded != null)
                {
                    AnimationEnded(this, null);
                }
            }
        }

        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            if (hasWindowFocus)
            {
                PostInvalidateDelayed(FrameDelay);
            }
        }

        /// <summary>
        /// Only takes effect during the first half of the duration. With a 1000 ms movie, a call at
        /// 400 ms plays back to frame 0 over the next 400 ms, while a call at 600 ms changes
        /// nothing.
        /// </summary>
        public void ExitAnimation()
        {
            if (m_movie == null)
            {
                return;
            }
            var nowTime = DateTime.Now;
            var enterTime = nowTime - m_movieStart;
            int duration = Math.Max(1, m_movie.Duration());
            if ((int)enterTime.TotalMilliseconds < (duration / 2))
            {
                m_exitTime = DateTime.Now;
                m_exiting = true;
            }
        }
    }
}
