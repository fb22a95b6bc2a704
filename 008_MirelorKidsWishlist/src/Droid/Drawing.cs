/*
 * Declares the contracts that Android views and listeners implement for camera callbacks, drawing
 * capture, screenshots, dragging and image animation; it has no behavior of its own.
 */
using Android.Hardware.Camera2;
using System.Drawing;
using Android.Runtime;
using Android.Views;
using Consortium.Controls.Droid;

namespace Mirelor.KidsWishlist.Droid
{
    /// <summary>
    /// The methods match the events of Android's CameraDevice.StateCallback and
    /// CameraCaptureSession.StateCallback, gathered into one listener.
    /// </summary>
    public interface ICameraStateListener
    {
        void OnDisconnected(CameraDevice camera);
        void OnError(CameraDevice camera, [GeneratedEnum] CameraError error);
        void OnOpened(CameraDevice camera);
        void OnConfigureFailed(CameraCaptureSession session);
        void OnConfigured(CameraCaptureSession session);
    }

    public interface ICapturableDrawingView
    {
        DrawingControl GetDrawingControl();
    }

    public interface ICapturableView
    {
        void PrepareForScreenshot();

        View GetScreenshotView();
    }

    public interface IDragSource
    {
        bool CanDrag(PointF point);

        /// <summary>
        /// Returns the dragged view and passes caller data out through context.
        /// </summary>
        View GetDragItemForPosition(PointF point, out object context);

        void DisposeItem(View view);
    }

    public interface IPLPAnimationSource
    {
        WebImageControl GetCellImageControl(object item, out float xOffset);
    }
}
