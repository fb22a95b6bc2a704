/*
 * Exports an app image to the device photo album with a watermark added. Save checks that the
 * source exists, then DrawWatermark composites two drawables onto a copy of the image, encodes it
 * as JPEG and writes it to a fixed app path. Save copies that file into the album directory under
 * a new GUID name and asks the media scanner to index it. The caller learns the outcome only
 * through the callback. Image keeps the bytes of the last successful encode.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using Java.IO;
using Java.Net;
using System;
using System.IO;
using Android.Provider;
using Android.Views;
using Consortium.Client.Droid;
using MediaStore = Android.Provider.MediaStore;
using MemoryStream = System.IO.MemoryStream;
using Path = System.IO.Path;
using File = System.IO.File;



namespace Mirelor.KidsWishlist.Droid
{
    [ConsortiumService]
    public class DeviceAlbumService: IDeviceAlbumService 
    {
        /// <summary>
        /// Reads the source image, writes the watermarked JPEG and maps app paths to filesystem
        /// paths for the copy.
        /// </summary>
        private readonly FileService m_fileService;
        /// <summary>
        /// Folder prefix for the intermediate watermarked file. DrawWatermark always writes under
        /// the same name there, so each save overwrites the previous one.
        /// </summary>
        private const string c_listTestPath = "wishlist://Renders";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileService">File service passed from TinyIoC</param>
        public DeviceAlbumService(FileService fileService)
        {
            m_fileService = fileService;
            // Defaults to the shared public Pictures directory; the public setter lets callers
            // point exports elsewhere.
            AlbumDirectory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).ToString();
        }

        /// <summary>
        /// AlbumDirectory path
        /// </summary>
        public string AlbumDirectory { get; set; }

        /// <summary>
        /// Image
        /// </summary>
        public byte[] Image { get; private set; }

        /// <summary>
        ///  Save photo in device album
        /// </summary>
        /// <param name="appImagePath">AppImagePath</param>
        /// <param name="onFinish">OnFinish event</param>
        public void Save(string appImagePath, Action<bool, string> onFinish)
        {
             // The path is checked before any drawing. When a callback is given, it is invoked
             // exactly once on every path through Save.
             if (string.IsNullOrEmpty(appImagePath) || !m_fileService.Exists(appImagePath))
             {
                onFinish?.Invoke(false, "Invalid path or File does not exist");
                return;
             }
            try
            {
                var watermarkPath = DrawWatermark(appImagePath);
                // A fresh GUID name keeps each export distinct. File.Copy is called without
                // overwrite, so it would throw if the target already existed.
                string path = Path.Combine(AlbumDirectory, String.Format("{0}.jpg", Guid.NewGuid()));
                File.Copy(m_fileService.SystemPath(watermarkPath), path);

                // Make it available in the gallery
                Java.IO.File f = new Java.IO.File(path);
                // Asks the media scanner to index the new file so gallery apps list it. No
                // completion callback is passed, so Save reports success without waiting for the
                // scan.
                MediaScannerConnection.ScanFile(ConsortiumApp.CurrentActivity, new string[] { f.AbsolutePath }, null, null);
                
            }
            catch (Exception ex)
            {
                // Any failure while drawing, copying or scanning is reported as false with the
                // exception message instead of propagating.
                onFinish?.Invoke(false, ex.Message);
                return;
            }
            
            onFinish?.Invoke(true, null);
        }


        private string DrawWatermark(string imagePath)
        {
            Bitmap bitmap = m_fileService.ReadImage(imagePath);
            // Draws onto a new ARGB_8888 bitmap of the same size, so the source bitmap is never
            // drawn on and both can be released separately.
            var overlayedBitmap = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(overlayedBitmap);
            canvas.DrawBitmap(bitmap, 0, 0, new Paint());
            // The margin is one fortieth of the width with integer division; a 1080-pixel-wide
            // image gets 27 pixels.
            var margin = canvas.Width / 40;
            var imageScale = 1.5f;
            var left = ConsortiumApp.Instance.Resources.GetDrawable(ConsortiumApp.Instance.Resources.GetIdentifier("watermark_l", "drawable", ConsortiumApp.Instance.PackageName));
            // Anchors the left mark in the bottom-left corner and shrinks it by imageScale. A
            // 300x150 intrinsic drawable becomes 200x100, spanning x 27 to 227 and ending 27
            // pixels above the bottom edge.
            left.SetBounds(margin,
                 canvas.Height - (int)(left.IntrinsicHeight / imageScale) - margin,
                 (int)(left.IntrinsicWidth / imageScale) + margin, 
                 canvas.Height - margin);
            left.Draw(canvas);
            var right = ConsortiumApp.Instance.Resources.GetDrawable(ConsortiumApp.Instance.Resources.GetIdentifier("watermark_r", "drawable", ConsortiumApp.Instance.PackageName));
            // Mirrors the left mark into the bottom-right corner, with its right edge one margin
            // in from the canvas width.
            right.SetBounds(canvas.Width - (int)(right.IntrinsicWidth/imageScale) - margin ,
                canvas.Height - (int)(right.IntrinsicHeight/ imageScale) - margin,
                canvas.Width - margin,
                canvas.Height - margin);
            right.Draw(canvas);
            using (var ms = new MemoryStream())
            {
                // Encodes at JPEG quality 100. Image is replaced only when compression succeeds.
                if (overlayedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, ms))
                {
                    Image = ms.ToArray();
                }
            }
            // Both bitmaps are recycled only after the encoded bytes have been copied out of the
            // stream.
            bitmap.Recycle();
            bitmap.Dispose();
            overlayedBitmap.Recycle();
            overlayedBitmap.Dispose();

            var listTestFilePath = String.Format("{0}/{1}.jpg", c_listTestPath, "watermark");
            if (Image != null)
            {
                // The returned path is the app-side name; Save resolves it with SystemPath before
                // copying.
                m_fileService.WriteBytes(listTestFilePath, Image);
            }
            return listTestFilePath;
        }

    }
}
