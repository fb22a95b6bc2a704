/*
 * An ImageView that loads its bitmap through FileService whenever Uri is set and can crop-fill the
 * view with a chosen alignment. Layout attributes supply the crop alignment, which defaults to
 * Center, and a scale type. On every SetFrame, when an alignment other than None is set and a
 * drawable exists, the image matrix is rebuilt: the image is scaled to cover the view and then
 * shifted to the chosen edge or corner. Drawables can also be set by resource name, and a color
 * matrix filter can be applied.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;
using System;
using TinyIoC;
using System.IO;

namespace Consortium.Controls.Droid
{
  public class ImageControl : ImageView
  {
    /// <summary>
    /// Which part of an over-sized, cover-scaled image stays visible. None turns off the custom
    /// matrix computation.
    /// </summary>
    public enum CropAlignment {
      None, Left, Right, Center, 
      TopLeft, TopCenter, TopRight,
      BottomLeft, BottomCenter, BottomRight
    };

    ILogger m_logger;
    CropAlignment m_cropAlignment;
    string m_uri;
    ColorMatrixColorFilter m_matrixColorFilter;

    protected ILogger Logger
    {
      get
      {
        if (m_logger == null) {
          m_logger = TinyIoCContainer.Current.Resolve<ILogger> ();
        }
        return m_logger;
      }
    }

    public CropAlignment AspectCropAlignment {
      get{ return m_cropAlignment; }
      // The Matrix scale type is needed for the ImageMatrix built in PerformScaleCropTranslation
      // to take effect. Initialize later overrides it with the scale type from the attributes.
      set{ m_cropAlignment = value; SetScaleType(ImageView.ScaleType.Matrix); }
    }

    public string Uri {
      get {
        return m_uri;
      }
      set {
        m_uri = value;
        Load ();
      }
    }

    public string ResourceName {
      // Write-only in practice: the getter always returns null.
      get{ return null; }
      set {
        if (string.IsNullOrEmpty (value)) {
          SetImageResource (0);
        }
        else {
          // Any folder and extension are dropped, so "img/photo.png" is looked up as the drawable
          // "photo". An unknown name gives id 0, which SetImageResource treats as no image.
          string resourceName = System.IO.Path.GetFileNameWithoutExtension (value);
          int id = Context.Resources.GetIdentifier (resourceName, "drawable", Context.PackageName);
          SetImageResource (id);
        }
      }
    }

    public ColorMatrixColorFilter MatrixColorFilter
    {
      get {
        return m_matrixColorFilter;
      }
      set {
        m_matrixColorFilter = value;
        SetColorFilter (m_matrixColorFilter);
      }
    }

    public ImageControl (Context context) : base(context)
    {
      Initialize (null, 0, 0);
		}

    public ImageControl (Context context, IAttributeSet attrs) : base(context, attrs)
		{
      Initialize (attrs, 0, 0);
		}

    public ImageControl (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
      Initialize (attrs, defStyle, 0);
		}

    public ImageControl (Context context, IAttributeSet attrs, int defStyle, int styleRes) : base(context, attrs, defStyle, styleRes)
		{
      Initialize (attrs, defStyle, styleRes);
		}

    void Initialize (IAttributeSet attrs, int defStyle, int styleRes)
		{
      TypedArray ta = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.ImageControl, defStyle, styleRes);
      AspectCropAlignment = ParseCropAlignment(ta);

      string scaleType = ta.GetString (Resource.Styleable.ImageControl_scaleType);
      ta.Recycle ();
      // The scaleType attribute is applied last and replaces the Matrix type set by
      // AspectCropAlignment.
      SetScaleType (ParseImageScaleType (scaleType));
		}

    public CropAlignment ParseCropAlignment(TypedArray a)
    {
      // Used when the attribute is absent or cannot be parsed.
      CropAlignment cropAlignment = CropAlignment.Center;

      if (a.HasValue (Resource.Styleable.ImageControl_cropAlignment)) {
        string alignmentStr = a.GetString (Resource.Styleable.ImageControl_cropAlignment);

        try {
          // Case-insensitive, so "topleft" and "TopLeft" both parse. An unknown value throws, is
          // logged, and leaves Center.
          cropAlignment = (CropAlignment)Enum.Parse (typeof(CropAlignment), alignmentStr, true);
        } catch {
          Logger.Warn ("Unable to parse alignment value '{0}' to crop alignment enum", alignmentStr);
        }
      }

      return cropAlignment;
    }

    ScaleType ParseImageScaleType(string type)
    {
      // Compared case-sensitively against the Android XML names. An empty value gives FitCenter,
      // and any other unknown value falls through to Center.
      if (string.IsNullOrEmpty (type)) {
        return ScaleType.FitCenter;
      } else if (type.Equals("centerCrop")) {
        return ScaleType.CenterCrop;
      } else if (type.Equals("centerInside")) {
        return ScaleType.CenterInside;
      } else if (type.Equals("fitCenter")) {
        return ScaleType.FitCenter;
      } else if (type.Equals("fitEnd")) {
        return ScaleType.FitEnd;
      } else if (type.Equals("fitStart")) {
        return ScaleType.FitStart;
      } else if (type.Equals("fitXY")) {
        return ScaleType.FitXy;
      } else if (type.Equals("matrix")) {
        return ScaleType.Matrix;
      } else {
        return ScaleType.Center;
      }
    }

    protected override void Dispose (bool disposing)
    {
      if (disposing) {
        SetImageBitmap (null);
      }
      base.Dispose (disposing);
    }

    bool Load()
    {
      // Clearing Uri also clears the displayed image.
      if (string.IsNullOrEmpty (m_uri)) {
        SetImageBitmap (null);
        return false;
      }

      FileService fileService = TinyIoCContainer.Current.Resolve<FileService> ();

      using (Stream inputStream = fileService.Open(m_uri)) {
        if (inputStream == null) {
          // When the file cannot be opened, the previous image stays and the method reports false.
          return false;
        }

      

        Bitmap bmp = BitmapFactory.DecodeStream (inputStream);
        SetImageBitmap (bmp);
        if (bmp != null) {
          bmp.Dispose ();
        }
      }

      return true;
    }

    /// <summary>
    /// Runs before the base frame is set, so the matrix is computed from the new bounds each time
    /// the view is laid out.
    /// </summary>
    protected override bool SetFrame (int l, int t, int r, int b)
    {
      PerformScaleCropTranslation(l, t, r, b);
      return base.SetFrame (l, t, r, b);
    }

    void PerformScaleCropTranslation(int l, int t, int r, int b)
    {
      if (AspectCropAlignment != CropAlignment.None && Drawable != null) {
        Matrix imageMatrix = ImageMatrix;

        float viewWidth = r - l;
        float viewHeight = b - t;

        float imageWidth = Drawable.IntrinsicWidth;
        float imageHeight = Drawable.IntrinsicHeight;

        float scaleX = viewWidth / Drawable.IntrinsicWidth;
        float scaleY = viewHeight / Drawable.IntrinsicHeight;

        float scale;
        // Takes the larger scale so the image covers the whole view, and the other axis overflows.
        // Example: a 200x100 view with a 100x100 image gives scaleX 2 and scaleY 1, so scale is 2
        // and the image becomes 200x200.
        if (scaleY > scaleX) {
          scale = scaleY;
        }
        else {
          scale = scaleX;
        }

        float scaledWidth = imageWidth * scale;
        float scaledHeight = imageHeight * scale;

        imageMatrix.SetScale (scale, scale, 0, 0);

        // The translations are zero or negative along the overflowing axis. For the 200x200 image
        // in a 200x100 view, Center shifts by (0, -50), keeping the middle band, and BottomCenter
        // shifts by (0, -100). TopLeft has no case here and falls to default, which leaves the
        // image at the origin, so its top-left corner stays visible.
        switch (AspectCropAlignment) {
          case CropAlignment.TopCenter:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth) / 2, 0);
            break;
          case CropAlignment.TopRight:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth), 0);
            break;
          case CropAlignment.Left:
            imageMatrix.PostTranslate (0, (viewHeight - scaledHeight) / 2);
            break;
          case CropAlignment.Center:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth) / 2, (viewHeight - scaledHeight) / 2);
            break;
          case CropAlignment.Right:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth), (viewHeight - scaledHeight) / 2);
            break;
          case CropAlignment.BottomLeft:
            imageMatrix.PostTranslate (0, (viewHeight - scaledHeight));
            break;
          case CropAlignment.BottomCenter:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth) / 2, (viewHeight - scaledHeight));
            break;
          case CropAlignment.BottomRight:
            imageMatrix.PostTranslate ((viewWidth - scaledWidth), (viewHeight - scaledHeight));
            break;
          case CropAlignment.None:
            break;
          default:
            break;
        }

        ImageMatrix = imageMatrix;
      }
    }

  }
}
