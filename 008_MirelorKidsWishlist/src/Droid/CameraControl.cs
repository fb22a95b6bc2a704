/*
 * A FrameLayout that holds a camera preview with a progress bar, or an image shown when no camera
 * opens, and passes captured image bytes to a bound command. Construction builds the child views.
 * Either attaching to the window or the camera's open event decides whether the fallback image
 * shows, and runs OnError on failure. Setting Capturing to true starts the preview. Setting it to
 * false captures a frame from a running camera, or converts the fallback image to bytes when none
 * is running.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using System;
using System.Threading.Tasks;

namespace Mirelor.KidsWishlist.Droid
{
  public class CameraControl : FrameLayout
  {
    private CameraTextureControlBase m_camera;
    private ProgressBar m_progress;
    private ImageView m_fallback;

    public CameraControl( Context context )
      : base( context )
    {
      Initialize( context, null, 0 );
    }

    public CameraControl( Context context, IAttributeSet attrs )
      : base( context, attrs )
    {
      Initialize( context, attrs, 0 );
    }

    public CameraControl( Context context, IAttributeSet attrs, int defStyle )
      : base( context, attrs, defStyle )
    {
      Initialize( context, attrs, defStyle );
    }

    public System.Windows.Input.ICommand OnCapture { get; private set; }

    public System.Windows.Input.ICommand OnError { get; private set; }

    public bool Capturing
    {
      get
      {
        return m_camera != null && m_camera.Running;
      }
      // The setter queues the work with Task.Run and does not await it, so it returns before the
      // preview starts or the capture finishes.
      set
      {
        if ( value )
          Task.Run( async () => await StartCamera() );
        else
          Task.Run( async () => await CaptureAndStopCamera() );
      }
    }

    public async Task StartCamera()
    {
      // Calling this with no camera, or while the camera is already running, does nothing.
      if ( m_camera != null && !m_camera.Running )
      {
        m_camera.StartPreview();
      }
    }

    public async Task CaptureAndStopCamera()
    {
      // With no camera or a stopped one, the fallback image's bitmap stands in for a photo. If the
      // drawable is not a BitmapDrawable, ToByteArray receives null.
      if ( m_camera == null || !m_camera.Running )
      {
        byte[] bytes = ImageUtility.ToByteArray( (m_fallback.Drawable as BitmapDrawable)?.Bitmap );
        if ( OnCapture != null && OnCapture.CanExecute( bytes ) )
          OnCapture.Execute( bytes );
      }
      else
      {
        await CaptureFrame();
      }
    }

    private void Initialize( Context context, IAttributeSet attrs, int defStyle )
    {
      m_camera = null;
      if ( m_camera == null )
      {
        try
        {
          m_camera = new CameraTextureControlDeprecated( context, attrs, defStyle );
        }
        catch
        {
          // this means that there's not front-camera available in the device, we're going to use a fallback
          LogUtility.Info( "Failed to create fallback camera, there may be no front-facing camera" );
        }
      }

      // Index 0 of the styleable gives the progress bar style and index 1 gives the fallback
      // image, each with the default shown when unset. Both reads must stay before Recycle.
      TypedArray attributes = Context.Theme.ObtainStyledAttributes( attrs, Resource.Styleable.CameraControl, defStyle, 0 );

      if ( m_camera != null )
      {
        int resourceId = attributes.GetResourceId( 0, 16842874 );
        m_progress = new ProgressBar( context, attrs, resourceId );
        m_progress.Activated = ( m_camera != null );
        this.AddView( m_progress, new FrameLayout.LayoutParams( Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent, GravityFlags.Center ) );
        // The camera reports through this event whether it opened, and the result toggles the
        // fallback's visibility.
        m_camera.OnCameraOpened += CameraOpened;
        this.AddView( m_camera );
      }

      int fallbackResourceId = attributes.GetResourceId( 1, 17301532 );
      attributes.Recycle();
      m_fallback = new ImageView( context, attrs );
      m_fallback.SetImageResource( fallbackResourceId );
      // The fallback stays hidden until CameraOpened(false) shows it. It is added last, so it
      // draws above the camera view.
      m_fallback.Visibility = ViewStates.Gone;
      m_fallback.SetScaleType( ImageView.ScaleType.CenterCrop );
      this.AddView( m_fallback, new FrameLayout.LayoutParams( Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent, GravityFlags.Center ) );
    }

    protected override void OnAttachedToWindow()
    {
      base.OnAttachedToWindow();
      // With no camera, no open event can arrive, so failure is reported here instead.
      if ( m_camera == null )
      {
        CameraOpened( false );
      }
    }

    public void CameraOpened( bool success )
    {
      m_fallback.Visibility = success ? ViewStates.Gone : ViewStates.Visible;

      // OnError is given a null parameter and runs only when CanExecute(null) allows it.
      if ( !success && OnError != null && OnError.CanExecute( null ) )
        OnError.Execute( null );
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( m_camera != null )
        {
          // Unsubscribing before disposal stops the released camera from calling back into this
          // view.
          m_camera.OnCameraOpened -= CameraOpened;
          m_camera.Dispose();
          m_camera = null;
        }
      }
      base.Dispose( disposing );
    }

    private async Task CaptureFrame()
    {
      byte[] bytes = await m_camera.TakePicture();
      // The picture bytes reach OnCapture only when CanExecute accepts them.
      if ( OnCapture != null && OnCapture.CanExecute( bytes ) )
        OnCapture.Execute( bytes );
    }
  }
}
