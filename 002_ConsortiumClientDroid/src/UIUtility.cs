using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Utility class for updating UI elements
    /// </summary>
    public static class UIUtility
    {
        /// <summary>
        /// Matches the effect color with the color provided
        /// </summary>
        /// <param name="colorId">Color identifier.</param>
        public static void ChangeScrollGlowEffect(int colorId)
        {
            var resources = ConsortiumApp.Instance.Resources;

            var overscrollGlowDrawable = resources.GetIdentifier("overscroll_glow", "drawable", "android");
            var overscrollGlow = resources.GetDrawable(overscrollGlowDrawable);
            overscrollGlow.SetColorFilter(resources.GetColor(colorId), PorterDuff.Mode.Multiply);

            var overscrollEdgeDrawable = resources.GetIdentifier("overscroll_edge", "drawable", "android");
            var overscrollEdge = resources.GetDrawable(overscrollEdgeDrawable);
            overscrollEdge.SetColorFilter(resources.GetColor(colorId), PorterDuff.Mode.Multiply);
        }

        public static int ConvertDpToPixels(global::Android.Content.Res.Resources resources, float dpValue)
        {
            var density = resources.DisplayMetrics.Density;
            var pixelValue = dpValue * density;
            return (int)pixelValue;
        }

        public static int ConvertDpToPixels(this Android.Views.View view, float dpValue)
        {
            var density = view.Resources.DisplayMetrics.Density;
            var pixelValue = dpValue * density;
            return (int)pixelValue;
        }

        public static int ConvertDpToPixels(this Android.Views.View view, int dpValue)
        {
            var density = view.Resources.DisplayMetrics.Density;
            var pixelValue = dpValue * density;
            return (int)pixelValue;
        }

        /// <summary>
        /// Helper method to calculate the font size for a given set of text to be placed in a text box
        /// </summary>
        /// <param name="textControl"></param>
        /// <param name="resources"></param>
        /// <param name="text"></param>
        /// <param name="textBoundsSize"></param>
        /// <param name="maxTextSize"></param>
        public static void CalculateFontSizeForTextView(TextView textControl, global::Android.Content.Res.Resources resources, string text, int textBoundsSize, int maxTextSize)
        {
            if (textControl == null)
            {
                return;
            }

            int boundsSize = ConvertDpToPixels(resources, textBoundsSize);

            var textBounds = new Rect(0, 0, boundsSize, boundsSize);
            var textContainer = new Rect(0, 0, boundsSize, boundsSize);

            var fontSize = CalculateFontSize(textBounds, textContainer, text);

            textControl.SetTextSize(ComplexUnitType.Px, Math.Min(fontSize, maxTextSize));
            textControl.Invalidate();
        }

        public static float CalculateFontSize(Rect textBounds, Rect textContainer, string text)
        {
            if (text.Length <= 0 || textBounds.Width() <= 0 || textBounds.Height() <= 0 || textContainer.Width() <= 0 || textContainer.Height() <= 0)
            {
                return 0;
            }

            Paint paint = new Paint();
            int step = 1;
            float canvasHeight = 0;
            while (step < 3)
            {
                if (canvasHeight < 0)
                {
                    return 0;
                }

                // step 1, expand by 10
                if (step == 1)
                {
                    canvasHeight += 10;
                }
                // step 2, see if it is too big or not
                else if (step == 2)
                {
                    canvasHeight -= 1;
                }

                paint.TextSize = canvasHeight;

                paint.GetTextBounds(text, 0, text.Length, textBounds);

                textBounds.OffsetTo(0, 0);
                bool contains = textContainer.Contains(textBounds);

                // Advance the step in this scenario. If it wasn't too big, try larger. If it was too big, try smaller. end loop if not <= target.
                if (step == 1 && !contains)
                {
                    step++;
                }
                else if (step == 2 & contains)
                {
                    step++;
                }
            }
            return canvasHeight;
        }
    }
}
