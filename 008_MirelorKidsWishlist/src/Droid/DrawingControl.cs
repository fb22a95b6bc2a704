/*
 * An ImageView that lets the user paint finger strokes into an off-screen ARGB bitmap, and loads
 * and saves that bitmap through FileService as SavePath + ".png". OnLayout lazily creates the
 * bitmap, canvas and paints, then draws any previously saved PNG onto the canvas. OnTouchEvent
 * records the touch point and calls OnDrawContent, which paints a dot and a line segment from the
 * previous point and then invalidates the view. SaveSurface, also reached through OnPause,
 * compresses the bitmap to PNG and writes it out. OnLayout must have run before any touch or save,
 * because the canvas, paint and bitmap are null until then.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mirelor.KidsWishlist.Drawing;
using Consortium.Client.Core;
using Consortium.Client.Droid;

namespace Mirelor.KidsWishlist.Droid
{
	public class DrawingControl : ImageView
	{
		#region DEFINES
		// Status
		private bool m_saving = false;

		// These represent the current state of this view
		private Canvas m_Canvas = null;
		private Paint DrawPaint;
		private Paint ErasePaint;
		private Bitmap m_Image = null;

		// Brush Size
		private float m_BrushSize;
		/// <summary>
		/// Previous touch point, which is the start of the next line segment.
		/// </summary>
		PointF LastTouchPos = new PointF ();
		PointF TouchPos = new PointF ();
		#endregion

		public Android.Graphics.Color BrushColor { get; set; } = Color.Red;

		public DrawingControl (Context context)
			: base (context)
		{
			Initialize ();
		}

		public DrawingControl (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialize ();
		}

		public string SavePath{ get; set; }
        public DrawingController Drawing{ get; set; }

		void Initialize ()
		{
		}

		protected override void OnLayout (bool changed, int left, int top, int right, int bottom)
		{
			base.OnLayout (changed, left, top, right, bottom);

			// Re-create Image
			if (m_Image == null) {
				// The bitmap takes the view's size at the first layout and is not recreated if the
				// view is resized later.
				m_Image = Bitmap.CreateBitmap (Width, Height, Bitmap.Config.Argb8888);
				SetImageBitmap (m_Image);
			}

			if (m_Canvas == null) {
				m_Canvas = new Canvas (m_Image);
			}

			if (DrawPaint == null) {
				DrawPaint = new Paint ();
			}

			if (ErasePaint == null) {
				ErasePaint = new Paint ();
				ErasePaint.SetXfermode (new PorterDuffXfermode (PorterDuff.Mode.Clear));
			}

			// The brush is 5 dp converted to pixels, and it is recomputed on every layout.
			m_BrushSize = UIUtility.ConvertDpToPixels (this, 5f);
			Bitmap existingImage = null;

			FileService fileService = TinyIoC.TinyIoCContainer.Current.Resolve<FileService>();
			// Open may return a null stream when nothing has been saved yet, so the decode is
			// skipped.
			using (var stream = fileService.Open(SavePath + ".png"))
			{
				if (stream != null)
				{
					existingImage = BitmapFactory.DecodeStream(stream);
				}
			}
				
			if(existingImage != null)
			{
				// The saved image is drawn at the top-left corner at its own size, and every
				// layout pass draws it again over the current content.
				m_Canvas.DrawBitmap (existingImage, 0, 0, DrawPaint);

			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}

		public override void Draw (Canvas canvas)
		{
			base.Draw (canvas);
		}

		public void OnDrawContent ()
		{
			DrawPaint.Color = BrushColor;
			float thicknessMul = 1f;
			// A fully transparent brush colour acts as an eraser: Clear mode wipes pixels to
			// transparent at double width, so a 10 px brush erases 20 px.
			if (BrushColor.A == 0)
			{
				DrawPaint.SetXfermode (new PorterDuffXfermode (PorterDuff.Mode.Clear));
                thicknessMul = 2f;
			}
			else
			{
				DrawPaint.SetXfermode (null);
			}

			// A circle with a radius of half the stroke width rounds the stroke's ends, and a
			// single tap leaves a dot.
			m_Canvas.DrawCircle (TouchPos.X, TouchPos.Y, m_BrushSize * thicknessMul * 0.5f, DrawPaint);

			DrawPaint.StrokeWidth = m_BrushSize * thicknessMul;
			m_Canvas.DrawLine (LastTouchPos.X, LastTouchPos.Y, TouchPos.X, TouchPos.Y, DrawPaint);

			LastTouchPos.X = TouchPos.X;
			LastTouchPos.Y = TouchPos.Y;

			// Invalidate is needed because the strokes go into the bitmap rather than into Draw,
			// so the view has to be told to repaint.
			Invalidate ();
		}

		OpenTK.Graphics.Color4 ToColor4(Android.Graphics.Color color)
		{
			return new OpenTK.Graphics.Color4 (color.R, color.G, color.B, color.A);
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			if (this.Enabled == false)
			{
				// Returning false leaves the touch unconsumed while the control is disabled.
				return false;
			}

			TouchPos.X = e.GetX ();
			TouchPos.Y = e.GetY ();

			switch (e.Action)
			{
				case MotionEventActions.Down: 
				case MotionEventActions.PointerDown:
				{
					// On touch down the segment has zero length, so only the dot appears.
					LastTouchPos.X = TouchPos.X;
					LastTouchPos.Y = TouchPos.Y;

					// Ensure we draw it
					OnDrawContent ();

					break;
				}

				case MotionEventActions.Move:
				{
					OnDrawContent ();
					break;
				}
			}

			base.OnTouchEvent (e);
			// Returning true keeps Move events coming. Actions not listed above, such as Up, only
			// update TouchPos.
			return true;
		}

		public void SaveSurface()
		{
            var bitmap = CreateBitmap();
			using (MemoryStream outStream = new MemoryStream())
			{
				if (bitmap.Compress(Bitmap.CompressFormat.Png, 100, outStream))
				{
					FileService fileService = TinyIoC.TinyIoCContainer.Current.Resolve<FileService>();
					fileService.WriteBytes(SavePath + ".png", outStream.ToArray());
				}
			}

			SaveAsPNG ();
		}

		public void OnPause ()
		{
			// Save the latest surface
			SaveSurface ();
		}

		public void OnResume ()
		{
		}

		void SaveAsPNG ()
		{
			var bitmap = CreateBitmap();
			using (MemoryStream outStream = new MemoryStream())
			{
				if (bitmap.Compress(Bitmap.CompressFormat.Png, 100, outStream))
				{
					FileService fileService = TinyIoC.TinyIoCContainer.Current.Resolve<FileService>();
					fileService.WriteBytes(SavePath + ".png", outStream.ToArray());
				}
			}
		}

		public Bitmap CreateBitmap()
		{
			// This returns the live drawing bitmap itself, so any changes a caller makes alter the
			// drawing.
			return m_Image;
		}
	}
}
