/*
 * An abstract base for OpenTK game views that render with OpenGL ES 2 on the UI thread; subclasses
 * supply OnDrawContent, OnCreatedSurface and OnSurfaceChanged. OnLoad records the holder's surface
 * size and then calls OnCreatedSurface. OnResize sets the viewport, stores the new size, calls
 * OnSurfaceChanged and renders once. Each render is OnDrawContent followed by SwapBuffers, and it
 * runs on every frame, on touch down or move, and on RequestDraw. HasContext tracks whether the GL
 * context is currently set or lost.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Util;
using Android.Views;
using OpenTK;
using OpenTK.Platform.Android;

namespace Mirelor.KidsWishlist.Droid
{
	public abstract class GLView : AndroidGameView
	{
		public int SurfaceWidth { get; private set; }
		public int SurfaceHeight { get; private set; }
		protected bool HasContext { get; private set; }

		protected abstract void OnDrawContent ();
		protected abstract void OnCreatedSurface ();
		protected abstract void OnSurfaceChanged ();

		public GLView (Context context)
			: base (context)
		{
			Initialize ();
		}

		public GLView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialize ();
		}

		void Initialize ()
		{
			Holder.SetFormat (Format.Rgba8888);
			// An RGBA surface placed on top lets transparent pixels show the views behind it.
			SetZOrderOnTop (true);

			// These are normally 0 before measurement, and OnCreated and OnResize replace them.
			this.SurfaceWidth = this.MeasuredWidth;
			this.SurfaceHeight = this.MeasuredHeight;
			this.RenderOnUIThread = true;

		}

		protected override void OnContextLost (EventArgs e)
		{
			base.OnContextLost (e);
			this.HasContext = false;
		}

		protected override void OnContextSet (EventArgs e)
		{
			base.OnContextSet (e);
			this.HasContext = true;
		}

		protected override void CreateFrameBuffer ()
		{
			this.ContextRenderingApi = OpenTK.Graphics.GLVersion.ES2;
			// 8 bits per channel, including alpha, to match the holder's RGBA8888 format.
			this.GraphicsMode = new OpenTK.Graphics.GraphicsMode (
				new OpenTK.Graphics.ColorFormat (8, 8, 8, 8)
			);

			base.CreateFrameBuffer ();
		}

		protected override void OnLoad (EventArgs e)
		{
			base.OnLoad (e);

			OnCreated ();
		}

		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);

			GLES20.GlViewport (0, 0, Width, Height);
			OnSurfaceChanged (this.Width, this.Height);
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Move)
			{
				OnRender ();
			}

			// Every touch is consumed, whatever its action.
			return true;
		}

		protected override void OnRenderFrame (FrameEventArgs e)
		{
			base.OnRenderFrame (e);

			OnRender ();
		}

		void OnRender ()
		{
			OnDrawContent ();
			SwapBuffers ();
		}

		void OnSurfaceChanged (int width, int height)
		{
			SurfaceWidth = width;
			SurfaceHeight = height;
			OnSurfaceChanged ();
			OnRender ();
		}

		void OnCreated ()
		{
			SurfaceWidth = Holder.SurfaceFrame.Width();
			SurfaceHeight = Holder.SurfaceFrame.Height();
			OnCreatedSurface ();
		}

		protected void RequestDraw ()
		{
			OnRender ();
		}
	}
}
