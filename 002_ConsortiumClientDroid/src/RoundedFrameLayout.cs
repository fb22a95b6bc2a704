/*
 * Frame layout that clips each child to a rounded rectangle covering the whole view and can stroke
 * a border along that outline. The radius, the border color and width, and a switch that forces
 * software rendering come from XML attributes or the setters. OnSizeChanged rebuilds the clip path
 * whenever the size changes, and DrawChild uses that path and rectangle while drawing each child.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Rounds the corners of a frame layout and supports a border
    /// </summary>
    public class RoundedFrameLayout : FrameLayout
    {
        /// <summary>
        /// Used when no attribute supplies a radius; the border width default of 0 means no border
        /// is drawn.
        /// </summary>
        const float c_defaultCornerRadius = 10.0f;
        const float c_defaultBorderWidth = 0.0f;

        private float m_cornerRadius;
        /// <summary>
        /// The setter only stores the value. Unlike SetCornerRadius, it rebuilds no path and
        /// requests no redraw, so the change appears at the next size change.
        /// </summary>
        public float CornerRadius {
            get { return m_cornerRadius; }
            set { m_cornerRadius = value; }
        }

        private Path m_path;
        private RectF m_rect;
        private Paint m_borderPaint;

        public RoundedFrameLayout(Context context) : base(context)
        {
            InitView(null);
        }

        public RoundedFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitView(attrs);
        }

        public RoundedFrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitView(attrs);
        }

        private void InitView(IAttributeSet attributes)
        {
            Android.Graphics.Color borderColor = Android.Graphics.Color.Gray;
            float strokeWidth = c_defaultBorderWidth;

            m_cornerRadius = c_defaultCornerRadius;

            if (attributes != null)
            {
                TypedArray a = Context.ObtainStyledAttributes(attributes, Resource.Styleable.RoundedFrameLayout);
                if (a != null)
                {
                    // GetDimension returns the attribute converted to pixels, and the default of
                    // 10 is used directly as pixels.
                    m_cornerRadius = a.GetDimension(Resource.Styleable.RoundedFrameLayout_corner_radius, c_defaultCornerRadius);
                    borderColor = a.GetColor(Resource.Styleable.RoundedFrameLayout_border_color, (int)Android.Graphics.Color.Gray);
                    strokeWidth = a.GetDimension(Resource.Styleable.RoundedFrameLayout_border_width, 0.0f);

                    bool forceHardwareAccelerationOff = a.GetBoolean(Resource.Styleable.RoundedFrameLayout_forceHardwareAccelerationOff, false);
                    if (forceHardwareAccelerationOff)
                    {
                        // Runs during construction, so it applies to whatever view RootView
                        // returns at that moment.
                        ForceHardwareAccelerationOff();
                    }

                    a.Recycle();
                }
            }

            m_path = new Path();
            m_rect = new RectF();

            m_borderPaint = new Paint(PaintFlags.AntiAlias);
            m_borderPaint.StrokeWidth = strokeWidth;
            m_borderPaint.SetStyle(Paint.Style.Stroke);
            SetBorderColor(borderColor);

            // ViewGroups skip their own drawing by default; clearing that flag lets this view
            // draw.
            SetWillNotDraw(false);
        }

        /// <summary>
        /// Sets the corner radius
        /// </summary>
        /// <param name="cornerRadius"></param>
        public void SetCornerRadius(float cornerRadius)
        {
            m_cornerRadius = cornerRadius;

            // Uses the rectangle from the last size change, so before the first sizing the
            // rectangle is empty and the new radius shows only after the view is sized.
            m_path.Reset();
            m_path.AddRoundRect(m_rect, m_cornerRadius, m_cornerRadius, global::Android.Graphics.Path.Direction.Ccw);
            m_path.Close();

            Invalidate();
        }

        /// <summary>
        /// Sets the border color
        /// </summary>
        /// <param name="color"></param>
        /// <param name="alpha"></param>
        public void SetBorderColor(Android.Graphics.Color color, byte alpha)
        {
            // The color's own alpha is replaced by the given byte.
            m_borderPaint.Color = new Android.Graphics.Color(color.R, color.G, color.B, alpha);
        }

        /// <summary>
        /// Sets the border color
        /// </summary>
        /// <param name="color"></param>
        public void SetBorderColor(Android.Graphics.Color color)
        {
            m_borderPaint.Color = color;
        }

        /// <summary>
        /// Width of the stroke
        /// </summary>
        /// <param name="width"></param>
        public void SetBorderWidth(float width)
        {
            // No invalidate is requested here, so the new width appears on the next redraw.
            m_borderPaint.StrokeWidth = width;
        }

        /// <summary>
        /// Forces hardware acceleration off to enable layer creation for clipping
        /// </summary>
        public void ForceHardwareAccelerationOff()
        {
            RootView.SetLayerType(LayerType.Software, null);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            m_path.Reset();

            // The rectangle spans the full new size, so the clip path and border lie on the view's
            // edges.
            m_rect.Set(0f, 0f, (float)w, (float)h);
            m_path.AddRoundRect(m_rect, m_cornerRadius, m_cornerRadius, global::Android.Graphics.Path.Direction.Ccw);

            m_path.Close();
        }

        protected override bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            int checkPoint = canvas.Save();
            // The clip applies to this child only; RestoreToCount below removes it before the next
            // child is drawn.
            canvas.ClipPath(m_path);
            bool result = base.DrawChild(canvas, child, drawingTime);

            if (m_borderPaint.StrokeWidth > 0.0f)
            {
                // The border is stroked after the child, inside the clip, once for each child
                // drawn. The stroke is centered on the rectangle edge, so its outer half is
                // clipped away.
                canvas.DrawRoundRect(m_rect, m_cornerRadius, m_cornerRadius, m_borderPaint);
            }

            canvas.RestoreToCount(checkPoint);
            return result;
        }

    }
}
