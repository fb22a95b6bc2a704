/*
 * Draws the control's text along a half-circle arc, with the arc's start shifted by how much of
 * the circle the text covers. The base TextControl drawing goes into a separate, bitmap-less
 * Canvas, and only the text laid on the path is drawn onto the canvas that Draw receives.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Consortium.Client.Droid;

namespace Mirelor.KidsWishlist.Droid
{
    public class CurvedTextControl : TextControl
    {
        #region public members

        public Android.Graphics.Path Curve { get; set; }

        #endregion

        #region constructors

         public CurvedTextControl(Context context) : base(context)
	    {
      }

        public CurvedTextControl(Context context, IAttributeSet attrs) : base(context, attrs)
	    {
        
        }

        public CurvedTextControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    	{
       
        }

        #endregion

        public override void Draw(Canvas canvas)
        {
            Canvas c = new Canvas();

            base.Draw(c);

            Android.Graphics.Path path = new Android.Graphics.Path();
            float diameter = 4;
            RectF circle = new RectF(diameter, diameter, Width - diameter, Height - diameter);
            float startAngle = 90;
            float textWidth = Paint.MeasureText(Text);

            // The circle's circumference uses only Width. For example, Width 204 gives (204 - 8) *
            // π ≈ 615.8 px, text 123 px wide covers about 0.2 of it, degreesUsed ≈ 36, and the arc
            // starts at 126° and sweeps -180°.
            float circumfrance = (this.Width - diameter * 2) * (float)Math.PI;
            float textAmount = textWidth / circumfrance;
            float degreesUsed = textAmount * 180;

            path.AddArc(circle, startAngle + degreesUsed, -180);

            // A negative vertical offset of 6 dp lifts the text off the arc line.
            canvas.DrawTextOnPath(Text, path, 0, -UIUtility.ConvertDpToPixels(this, 6), Paint);
        }



       
    }
}
