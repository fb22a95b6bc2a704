using System.IO;
using Android.Graphics;
using Android.Views;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
	[ConsortiumService]
	public class ScreenshotService : IScreenshotService
	{
		public byte[] Image
		{
			get;
			private set;
		}

		private const string c_testPath = "wishlist://";
		private const string c_listTestPath = "wishlist://Renders";
		private readonly FileService m_file;

		public ScreenshotService(FileService file)
		{
			m_file = file;

			m_file.MkDir(c_testPath);
			m_file.MkDir(c_listTestPath);
		}

		public void Capture(Consortium.Client.Core.ConsortiumViewModel viewModel)
		{
			IConsortiumViewResolver viewResolver = TinyIoCContainer.Current.Resolve<IConsortiumViewResolver>();
			ICapturableView capturableView = viewResolver.GetView(viewModel.ViewId) as ICapturableView;

			if (capturableView != null)
			{
				View view = capturableView.GetScreenshotView();

				// Notify the view we're about to take a screenshot
				capturableView.PrepareForScreenshot();

				// Create the Bitmap to take the screenshot
				var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
				var canvas = new Canvas(bitmap);

				// Draw the view within the canvas
				view.Draw(canvas);

				// Write the Jpeg to a byte array
				using (MemoryStream outStream = new MemoryStream())
				{
					if (bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, outStream))
					{
						Image = outStream.ToArray();
					}
				}

				canvas.Dispose();
				bitmap.Recycle();
				bitmap.Dispose();

				// if something has gone wrong, the image will be null
				if (Image != null)
				{
					string path = string.Format("{0}/{1}.jpg", c_listTestPath, "test");
					m_file.WriteBytes(path, Image);
				}
			}
		}

		public byte[] GetScreenshot()
		{
			return Image;
		}
	}
}
