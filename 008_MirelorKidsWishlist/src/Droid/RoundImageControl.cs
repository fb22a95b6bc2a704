/*
 * Draws the image as a circle inside a semi-transparent purple ring. The current image becomes a
 * BitmapShader on RoundedPaint, and Draw paints the ring circle first, then a smaller image circle
 * over it. Setting ResourceName renders the Drawable into a bitmap the size of the view. Setting
 * Uri ignores the given value and uses the active wishlist profile's thumbnail. When that
 * thumbnail is null, the full photo is scaled, cropped to a square, saved as the thumbnail through
 * WishlistService, and then displayed.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Consortium.Controls.Droid;
using TinyIoC;
using Mirelor.KidsWishlist.Core;
using Java.IO;
using Uri = Android.Net.Uri;

namespace Mirelor.KidsWishlist.Droid
{
    public class RoundImageControl : ImageControl
    {
        #region constructors

        public RoundImageControl(Context context) : base(context)
        {
            Initialize();
            // Resolved after Initialize, which doesn't use it.
            wishlist = TinyIoCContainer.Current.Resolve<WishlistService>();
        }

        public RoundImageControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
            wishlist = TinyIoCContainer.Current.Resolve<WishlistService>();
        }

        public RoundImageControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
            wishlist = TinyIoCContainer.Current.Resolve<WishlistService>();
        }

        #endregion


        Bitmap CircleBitmap;
        BitmapShader CircleShader;
        Paint RoundedPaint;
        Paint RingPaint;
        float RingSize;
        private readonly WishlistService wishlist;

        public new string Uri
        {
            get
            {
                return base.Uri;
            }
            set
            {
                // The assigned value is ignored, so the image always follows the active profile.
                base.Uri = wishlist.Active.Profile.ThumbnailPhotoUri;
                CreateBitmapFromUri();
            }
        }

        public new string ResourceName
        {
            set
            {
                base.ResourceName = value;
                CreateBitmap();
            }
        }

        private void Initialize()
        {
            // The view is not laid out during construction, so Width and Height are 0.
            // CreateBitmap then returns early and RoundedPaint stays null, which means Draw paints
            // nothing until a later call succeeds.
            CreateBitmap();
        }

        private void CreateBitmap()
        {
            if (Drawable == null || Width <= 0 || Height <= 0)
            {
                return;
            }

            if (CircleShader != null)
            {
                CircleShader.Dispose();
                CircleShader = null;
            }

            CircleBitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(CircleBitmap);
            Drawable.Draw(canvas);

            CircleShader = new BitmapShader(CircleBitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            if (RoundedPaint == null)
            {
                RoundedPaint = new Paint();
            }
            RoundedPaint.AntiAlias = true;
            RoundedPaint.SetShader(CircleShader);

            SetupRing();
        }

        private void CreateBitmapFromUri()
        {
            // There is no return here. After the thumbnail is built, the method goes on to shade
            // with whatever Drawable the new base.Uri produced.
            if (Uri == null)
            {
                CreateBitmapThumbnail();
            }

            var drawable = Drawable as BitmapDrawable;
            if (drawable == null || drawable.Bitmap == null)
            {
                return;
            }

            if (CircleShader != null)
            {
                CircleShader.Dispose();
                CircleShader = null;
            }

            // The shader uses the drawable's bitmap at its own pixel size, and Clamp repeats its
            // edge pixels outside it.
            CircleShader = new BitmapShader(drawable.Bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            if (RoundedPaint == null)
            {
                RoundedPaint = new Paint();
                
            }
            RoundedPaint.AntiAlias = true;
            RoundedPaint.SetShader(CircleShader);

            SetupRing();
        }

        private void CreateBitmapThumbnail()
        {
            base.Uri = wishlist.Active.Profile.PhotoUri;

            var drawable = Drawable as BitmapDrawable;
            if (drawable == null || drawable.Bitmap == null)
            {
                return;
            }

            if(CircleBitmap != null)
            {
                CircleBitmap.Dispose();
                CircleBitmap = null;
            }

            // For an 800×600 photo with a layout width of 200, the ratio is 0.75, so the photo is
            // scaled to 200×150 and then cropped to 150×150.
            float ratio = (float)drawable.Bitmap.Height / (float)drawable.Bitmap.Width;
            // MATCH_PARENT (-1) and WRAP_CONTENT (-2) are not positive, so they fall back to the
            // bitmap's own width.
            int targetWidth = this.LayoutParameters.Width > 0 ? this.LayoutParameters.Width : drawable.Bitmap.Width;
            CircleBitmap = Bitmap.CreateScaledBitmap(drawable.Bitmap, targetWidth, (int)(targetWidth * ratio), false);
            CircleBitmap = CreateCroppedSquareBitmap(CircleBitmap);
            wishlist.SaveThumbnailImage(wishlist.Active,ImageUtility.ToByteArray(CircleBitmap));
            base.Uri = wishlist.Active.Profile.ThumbnailPhotoUri;
        }

        private void SetupRing()
        {
            if (RingPaint == null)
            {
                RingPaint = new Paint();
            }
            RingPaint.AntiAlias = true;
            var ringColor = Resources.GetColor(Resource.Color.random_purple);
            // Alpha 153 of 255 gives the ring about 60% opacity.
            ringColor.A = 153;
            RingPaint.Color = ringColor;
            RingSize = UIUtility.ConvertDpToPixels(Resources, 4);
        }

        /// <summary>
        /// Returns the largest square centred in src. For 200×150 the x offset is 100 - 75 = 25.
        /// For 150×200 the y offset is 25.
        /// </summary>
        private Bitmap CreateCroppedSquareBitmap(Bitmap src)
        {
            Bitmap result;
            if (src.Width >= src.Height)
            {
                result = Bitmap.CreateBitmap(src, src.Width / 2 - src.Height / 2, 0, src.Height, src.Height);
            }
            else
            {
                result = Bitmap.CreateBitmap(src, 0, src.Height / 2 - src.Width / 2, src.Width, src.Width);
            }

            return result;
        }

        /// <summary>
        /// base.Draw is not called, so only the two circles appear. Half the width serves as x, y
        /// and radius, so for a width of 100 with an 8 px ring, the ring has radius 50 and the
        /// image radius 42.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
            if (RoundedPaint != null)
            {
                float centerX = Width * 0.5f;
                canvas.DrawCircle(centerX, centerX, centerX, RingPaint);
                canvas.DrawCircle(centerX, centerX, centerX - RingSize, RoundedPaint);
            }
        }
    }
}
