/*
 * Shows the front camera's preview on a TextureView through Camera2 and takes a JPEG still. The
 * device-state and session-state classes forward their events to an ICameraStateListener, and
 * CameraDelegate bundles them so that one object converts implicitly to whichever callback each
 * Camera2 call expects. Initialize picks the camera and hooks the texture events, StartPreview
 * opens the device after a short wait, and OnOpened or a later texture arrival creates a session
 * with a preview surface and a JPEG reader. OnConfigured then starts the repeating preview, and
 * TakePicture sends a still request whose result OnImageAvailable turns into the task's bytes. The
 * m_deviceOpen and m_capturing flags gate these steps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Java.Lang;
using Java.Nio;
using Consortium.Client.Droid;
using System.Collections.Generic;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// State delegate for supporting camera state from within camera state callback
	/// </summary>
	public class CaptureSessionStateDelegate : CameraCaptureSession.StateCallback
	{
		private ICameraStateListener m_listener;

		public CaptureSessionStateDelegate(ICameraStateListener listener)
		{
			// A null listener fails here instead of at the first callback.
			if (listener == null) { throw new ArgumentNullException("Listener cannot be null"); }

			m_listener = listener;
		}

		public override void OnConfigureFailed(CameraCaptureSession session)
		{
			m_listener.OnConfigureFailed(session);
		}

		public override void OnConfigured(CameraCaptureSession session)
		{
			m_listener.OnConfigured(session);
		}
	}

	/// <summary>
	/// Camera device delegate for supporting device state from within device state callback
	/// </summary>
	public class CameraDeviceStateDelegate : CameraDevice.StateCallback
	{
		private ICameraStateListener m_listener;

		public CameraDeviceStateDelegate(ICameraStateListener listener)
		{
            if (listener == null) { throw new ArgumentNullException("Listener cannot be null"); }

            m_listener = listener;
		}

		public override void OnDisconnected(CameraDevice camera)
		{
			m_listener.OnDisconnected(camera);
		}

		public override void OnError(CameraDevice camera, CameraError error)
		{
			m_listener.OnError(camera, error);
		}

		public override void OnOpened(CameraDevice camera)
		{
			m_listener.OnOpened(camera);
		}
	}

	public class CameraDelegate
	{
		private CameraDeviceStateDelegate m_deviceDelegate;
		private CaptureSessionStateDelegate m_captureStateDelegate;
		private CaptureSessionDelegate m_captureDelegate;

		public CameraDelegate(ICameraStateListener listener)
		{
            if (listener == null) { throw new ArgumentNullException("Listener cannot be null"); }
			m_deviceDelegate = new CameraDeviceStateDelegate(listener);
			m_captureStateDelegate = new CaptureSessionStateDelegate(listener);
			m_captureDelegate = new CaptureSessionDelegate(listener);
		}

		/// <summary>
		/// Lets one CameraDelegate be passed to OpenCamera, CreateCaptureSession and
		/// SetRepeatingRequest alike.
		/// </summary>
		public static implicit operator CameraDevice.StateCallback(CameraDelegate del)
		{
			return del.m_deviceDelegate;
		}
		public static implicit operator CameraCaptureSession.StateCallback(CameraDelegate del)
		{
			return del.m_captureStateDelegate;
		}
		public static implicit operator CameraCaptureSession.CaptureCallback(CameraDelegate del)
		{
			return del.m_captureDelegate;
		}
	}

	/// <summary>
	/// Used as the callback of the repeating preview request; it overrides no capture callback.
	/// </summary>
	public class CaptureSessionDelegate : CameraCaptureSession.CaptureCallback
	{
		private ICameraStateListener m_listener;

        public CaptureSessionDelegate(ICameraStateListener listener)
        {
            if (listener == null) { throw new ArgumentNullException("Listener cannot be null"); }

            m_listener = listener;
        }
	}

	public class CameraTextureControl : CameraTextureControlBase, ICameraStateListener, ImageReader.IOnImageAvailableListener
	{
		// Camera
		private CameraManager m_cameraManager;
		private CameraDevice m_device;
		private CameraCaptureSession m_session;
		private CameraDelegate m_delegate;
		/// <summary>
		/// A Handler on the looper of the thread that ran Initialize; all camera, session and
		/// reader callbacks are posted to it.
		/// </summary>
		private Handler m_callbackLooper;
		private string m_cameraId;
		/// <summary>
		/// Set by CreateCaptureSession and cleared whenever the device closes; while set, no
		/// further session is created.
		/// </summary>
		private bool m_capturing;
		private bool m_deviceOpen;
		private Surface m_surface;
		/// <summary>
		/// The session's second target, holding one JPEG at the camera size; it is recreated along
		/// with each session.
		/// </summary>
		private ImageReader m_reader;
        /// <summary>
        /// Replaced by each TakePicture and completed in OnImageAvailable.
        /// </summary>
        TaskCompletionSource<byte[]> m_pictureTcs;

		public CameraTextureControl(Context context) : base(context) 
		{}
		public CameraTextureControl(Context context, IAttributeSet attrs) : base(context, attrs) 
		{}
		public CameraTextureControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
		{}

		/// <summary>
		/// Closes any open device, then reopens it; the returned task ends once OpenCamera has been
		/// called, while the open itself is reported through OnCameraOpened.
		/// </summary>
		public async override Task StartPreview()
		{
			StopPreview();
			await StartCameraDelayedAsync();
		}

		public override void StopPreview()
		{
			// Does nothing unless a device is open; m_device keeps its reference, which
			// OnSurfaceTextureDestroyed and Dispose later clear.
			if (m_device != null && m_deviceOpen)
			{
				Logger.Info("Killing camera");
				m_device.Close();
				m_deviceOpen = false;
				m_capturing = false;
				Running = false;
			}
		}

        /// <summary>
        /// Needs an open device and a configured session (m_device, m_session and m_reader set);
        /// the task completes only when OnImageAvailable delivers the image.
        /// </summary>
        public override Task<byte[]> TakePicture()
        {
			// Get the capture request builder
			var builder = m_device.CreateCaptureRequest(CameraTemplate.Still);

			// Set the surface where jpg data will be available
			m_reader.SetOnImageAvailableListener(this, m_callbackLooper);

			// Create a surface to aim at
			builder.AddTarget(m_reader.Surface);

			// Create the task that completes when the image arrives
            m_pictureTcs = new TaskCompletionSource<byte[]>();

			// Take the picture
			m_session.Capture(builder.Build(), null, m_callbackLooper);
            
            return m_pictureTcs.Task;
        }

        public void OnImageAvailable(Android.Media.ImageReader reader)
        {
			// The reader holds at most one image, so the latest is the still just taken.
			var img = reader.AcquireLatestImage();

			// Unset the delegate
			reader.SetOnImageAvailableListener(null, null);

			// Stop the preview
			StopPreview();

			Android.Media.Image.Plane[] imgPlane = img.GetPlanes();
			// A JPEG image has a single plane whose buffer holds the whole compressed file.
			ByteBuffer buffer = imgPlane[0].Buffer;
			byte[] image = new byte[buffer.Remaining()];
			buffer.Get(image);
			var bitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length);

			// The image's width and height are read before it is closed; the bitmap is rotated by
			// 270 degrees and then flipped vertically.
			var rotBmp = RotateBitmap(bitmap, 270, img.Width, img.Height);
			img.Close();
			rotBmp = FlipVertical(rotBmp);

            MemoryStream stream = new MemoryStream();
            // Re-encoded at quality 100, so the task gets a new JPEG rather than the reader's
            // bytes.
            rotBmp.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
			var arr = stream.ToArray();
			stream.Dispose();
            m_pictureTcs.SetResult(arr);
        }

        public override void Initialize()
		{
			Running = false;

			m_delegate = new CameraDelegate(this);
			// Needs a thread with a looper; the camera callbacks later run on it.
			m_callbackLooper = new Handler();
			m_cameraManager = Context.GetSystemService(Context.CameraService) as CameraManager;

			// Just pick first front camera
			m_cameraId = FindFirstFrontFacing();

			// Setup surface texture
			SurfaceTextureAvailable += OnSurfaceTextureAvailable;
			SurfaceTextureDestroyed += OnSurfaceTextureDestroyed;
		}

		private void OnSurfaceTextureDestroyed(object sender, TextureView.SurfaceTextureDestroyedEventArgs e)
		{
			// Closes an open device and drops the reference, so a later StopPreview does nothing
			// and StartPreview opens afresh.
			if (m_device != null)
			{
				if (m_deviceOpen)
				{
					m_device.Close();
				}
				m_deviceOpen = false;
				m_device = null;
			}
			m_capturing = false;
		}

        private async Task StartCameraDelayedAsync()
        {
			// 100 ms pass before OpenCamera; its outcome arrives later through OnOpened or
			// OnError.
			await Task.Delay(100);
            m_cameraManager.OpenCamera(m_cameraId, m_delegate, m_callbackLooper);
        }

		private void OnSurfaceTextureAvailable(object sender, TextureView.SurfaceTextureAvailableEventArgs e)
		{
			// Initial size need to be set here
			SurfaceTexture.SetDefaultBufferSize(CameraSize.Width, CameraSize.Height);

			// Covers a device that opened before the texture existed; if a session already exists,
			// nothing happens.
			if (m_device != null && m_deviceOpen && !m_capturing)
			{
				CreateCaptureSession();
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			SetViewScale(MeasuredWidth, MeasuredHeight);
		}

		/// <summary>
		/// Scales the preview to cover the view about its centre, with the camera's width and
		/// height swapped. For example, a 1920x1080 camera in a 1080x1800 view gives width 1080 and
		/// height 1920, scales 1 and 0.9375, a factor of 1, and a transform of x 1, y 1920/1800 ≈
		/// 1.067, so the extra height is cropped equally at top and bottom.
		/// </summary>
		private void SetViewScale(int viewWidth, int viewHeight)
		{
			float width = CameraSize.Height;
			float height = CameraSize.Width;

			float scaleX = (float)viewWidth / width;
			float scaleY = (float)viewHeight / height;

			// Scale the bigger factor
			float scaleFactor = System.Math.Max(scaleX, scaleY);

			// Get new width and height
			float newWidth = width * scaleFactor;
			float newHeight = height * scaleFactor;

			// Work out correct scale
			float x = newWidth / (float)viewWidth;
            float y = newHeight / (float)viewHeight;

            // Set matrix
            int centerX = (int)(viewWidth / 2);
            int centerY = (int)(viewHeight / 2);
  			var matrix = new Matrix();
  			matrix.SetScale(x, y, (float)centerX, (float)centerY);
  			SetTransform(matrix);
		}


		/// <summary>
		/// The first output size the camera lists for SurfaceHolder targets, or Size.Empty when it
		/// lists none.
		/// </summary>
		protected override System.Drawing.Size GetCameraSize()
		{
			CameraCharacteristics characteristics = m_cameraManager.GetCameraCharacteristics(m_cameraId);
			StreamConfigurationMap scaler = characteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap) as StreamConfigurationMap;
			Android.Util.Size[] sizes = scaler.GetOutputSizes(Java.Lang.Class.FromType(typeof(ISurfaceHolder)));

			if (sizes != null && sizes.Length > 0)
			{
				return new System.Drawing.Size(sizes[0].Width, sizes[0].Height);
			}
			return System.Drawing.Size.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Same teardown as OnSurfaceTextureDestroyed.
				if (m_device != null)
				{
					if (m_deviceOpen)
					{
						m_device.Close();
					}
					m_deviceOpen = false;
					m_device = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Camera State Callback

		public void OnDisconnected(CameraDevice camera)
		{
			Logger.Info("Disconnected from camera " + camera.Id);
			// Closes the device and clears the flags but keeps m_device, and raises no
			// OnCameraOpened.
			camera.Close();
			m_deviceOpen = false;
			m_capturing = false;
		}

		public void OnError(CameraDevice camera, CameraError error)
		{
			Logger.Error("Camera error. " + error.ToString());
			camera.Close();
			m_deviceOpen = false;
			m_capturing = false;

			// An error is reported as a failed open.
			if (OnCameraOpened != null)
			{
				OnCameraOpened(false);
			}
		}

		public void OnOpened(CameraDevice camera)
		{
			m_device = camera; 
			m_deviceOpen = true;

			// A session already created for this device is not created again.
			if (!m_capturing)
			{
				// Open preview
				CreateCaptureSession();
			}

			if (OnCameraOpened != null)
			{
				OnCameraOpened(true);
			}

			Logger.Info("Opened camaera " + camera.Id);
		}
		#endregion

		/// <summary>
		/// Flags capturing first, then releases the previous surface and reader; both the preview
		/// surface and the reader surface are given, because a session can only target surfaces
		/// supplied when it is created.
		/// </summary>
		private void CreateCaptureSession()
		{
			m_capturing = true;
			if (m_surface != null) { m_surface.Release(); }
			if (m_reader != null) { m_reader.Close(); }
			m_surface = new Surface(SurfaceTexture);
			m_reader = ImageReader.NewInstance(CameraSize.Width, CameraSize.Height, ImageFormatType.Jpeg, 1);
			IList<Surface> surfaces = new List<Surface>();
			surfaces.Add(m_surface);
			surfaces.Add(m_reader.Surface);

			m_device.CreateCaptureSession(surfaces, m_delegate, m_callbackLooper);
		}

		public void OnConfigureFailed(CameraCaptureSession session)
		{
			// A failed configuration is only logged: m_capturing stays set and Running stays
			// false.
			Logger.Info("OnConfigureFailed");
		}

		public void OnConfigured(CameraCaptureSession session)
		{
			m_session = session;
            // The preview repeats only to the texture surface; the reader receives images only
            // from TakePicture's still request.
            var captureRequestBuilder = m_device.CreateCaptureRequest(CameraTemplate.Preview);
            captureRequestBuilder.AddTarget(m_surface);
            session.SetRepeatingRequest(captureRequestBuilder.Build(), m_delegate, m_callbackLooper);
			Running = true;
		}

		/// <summary>
		/// Returns the first front-facing camera in the manager's order, or null when there is
		/// none.
		/// </summary>
		private string FindFirstFrontFacing()
		{
			foreach (var id in m_cameraManager.GetCameraIdList())
			{
				CameraCharacteristics characteristics = m_cameraManager.GetCameraCharacteristics(id);
				var lensFacing = (LensFacing)(int)characteristics.Get(CameraCharacteristics.LensFacing);
				if (lensFacing == LensFacing.Front)
				{
                    return id;
				}
			}
			return null;
		}
	}
}
