namespace Mirelor.KidsWishlist.Droid
{
  using System;
  using System.Drawing;
  using System.IO;

  using Android.Animation;
  using Android.Content;
  using Android.Graphics;
  using Android.OpenGL;
  using Android.Runtime;
  using Android.Views.Animations;
  using Android.Widget;

  using Consortium.Client.Core;
  using Consortium.Client.Droid;
  using Consortium.Controls.Droid;

  using OpenTK;

  using Path = System.IO.Path;
  using RectangleF = System.Drawing.RectangleF;

  /// <summary>
  /// Simple image view that loads its image from a file URI
  /// or a drawable resource.
  /// </summary>
  public class SimpleImageControl : ImageView
  {
    private string m_uri;

    /// <summary>
    /// Initializes a new instance of the SimpleImageControl class.
    /// </summary>
    /// <param name="context">
    /// The context.
    /// </param>
    public SimpleImageControl(Context context)
      : base(context)
    { }

    /// <summary>
    /// Initializes a new instance of the
    /// SimpleImageControl class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="attrs">The attrs.</param>
    public SimpleImageControl(Context context, Android.Util.IAttributeSet attrs)
      : base(context, attrs)
    { }

    /// <summary>
    /// Initializes a new instance of the
    /// SimpleImageControl class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="attrs">The attrs.</param>
    /// <param name="defStyle">The def style.</param>
    public SimpleImageControl(Context context,
      Android.Util.IAttributeSet attrs,
      int defStyle)
      : base(context, attrs, defStyle)
    { }

    /// <summary>
    /// Gets or sets the URI.
    /// </summary>
    /// <value>The URI.</value>
    public string Uri
    {
      get { return this.m_uri; }
      set
      {
        this.m_uri = value;
        this.Load();
      }
    }

    public string ResourceName
    {
      set
      {
        var fileName = Path.GetFileNameWithoutExtension(value);

        var resource = this.Context.Resources.GetIdentifier(fileName, "drawable", this.Context.PackageName);

        SetImageResource(resource);
      }
    }

    protected Bitmap CurrentBitmap { get; private set; }

    private bool Load()
    {
      if (string.IsNullOrEmpty(this.m_uri) == true)
      {
        return false;
      }

      if (this.CurrentBitmap != null)
      {
        this.CurrentBitmap.Dispose();
        this.CurrentBitmap = null;
      }

      var file = TinyIoC.TinyIoCContainer.Current.Resolve<Consortium.Client.Core.FileService>();
      using (var stream = file.Open(this.m_uri))
      {
        if (stream == null)
        {
          return false;
        }
        this.CurrentBitmap = BitmapFactory.DecodeStream(stream);
        this.SetImageBitmap(this.CurrentBitmap);
      }

      return true;
    }
  }
}
