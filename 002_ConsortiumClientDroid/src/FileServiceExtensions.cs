using Android.Graphics;
using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
    public static class FileServiceExtensions
    {
        /// <summary>
        /// Reads an image file (any scheme the file service knows) as a bitmap; null when there is no such file
        /// </summary>
        public static Bitmap ReadImage(this FileService fileService, string path)
        {
            using (var stream = fileService.Open(path))
            {
                return stream == null ? null : BitmapFactory.DecodeStream(stream);
            }
        }
    }
}
