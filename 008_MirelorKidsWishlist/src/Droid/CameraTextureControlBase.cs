using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Util;
using Android.Views;
using Consortium.Client.Core.Utility;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// A camera preview drawn on a texture: starts and stops the preview, takes a picture as jpeg bytes
	/// and tells whether the camera could be opened
	/// </summary>
	public abstract class CameraTextureControlBase : TextureView
	{
		private System.Drawing.Size m_cameraSize = System.Drawing.Size.Empty;
		private ILogger m_logger;

		protected CameraTextureControlBase(Context context) : base(context)
		{
			Initialize();
		}

		protected CameraTextureControlBase(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		protected CameraTextureControlBase(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Called with true once the camera is open, false when it can't be
		/// </summary>
		public Action<bool> OnCameraOpened;

		public bool Running { get; protected set; }

		protected System.Drawing.Size CameraSize
		{
			get
			{
				if (m_cameraSize.IsEmpty)
				{
					m_cameraSize = GetCameraSize();
				}
				return m_cameraSize;
			}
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

		public abstract void Initialize();

		public abstract Task StartPreview();

		public abstract void StopPreview();

		public abstract Task<byte[]> TakePicture();

		protected abstract System.Drawing.Size GetCameraSize();

		protected Bitmap RotateBitmap(Bitmap source, float degrees, int width, int height)
		{
			var matrix = new Matrix();
			matrix.SetRotate(degrees);
			return Bitmap.CreateBitmap(source, 0, 0, width, height, matrix, true);
		}

		protected Bitmap FlipVertical(Bitmap source)
		{
			var matrix = new Matrix();
			matrix.PreScale(1, -1);
			return Bitmap.CreateBitmap(source, 0, 0, source.Width, source.Height, matrix, true);
		}
	}

	/// <summary>
	/// The camera control that CameraControl makes: it refuses (throws) on a device with no camera,
	/// so that CameraControl shows its fallback image instead
	/// </summary>
	public class CameraTextureControlDeprecated : CameraTextureControl
	{
		public CameraTextureControlDeprecated(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			var manager = context.GetSystemService(Context.CameraService) as CameraManager;
			if (manager == null || manager.GetCameraIdList().Length == 0)
			{
				throw new NotSupportedException("This device has no camera");
			}
		}
	}
}
