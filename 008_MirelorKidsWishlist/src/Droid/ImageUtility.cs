/*
 * Encodes a bitmap as a jpeg byte array, and can be called as an extension method on Bitmap.
 */
using Android.Graphics;

namespace Mirelor.KidsWishlist.Droid
{
    public static class ImageUtility
    {
        public static byte[] ToByteArray(this Bitmap bmp)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // The bytes come from the jpeg written into the stream at quality 100.
                bmp.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.ToArray();
            }
        }
    }
}
