/*
 * Extends the platform text view so that a layout can name a font through an attribute. The name
 * is passed to a FontService taken from the TinyIoC container, and the face it returns replaces
 * the view's typeface.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Consortium.Client.Droid;
using TinyIoC;
using Exception = System.Exception;
namespace Consortium.Controls.Droid
{
	public class TextControl : TextView
	{
		public TextControl(Context context) : base(context)
		{
			Initialize(null, 0, 0);
		}

		public TextControl(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs, 0, 0);
		}

		public TextControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs, defStyle, 0);
		}

		public TextControl(Context context, IAttributeSet attrs, int defStyle, int styleRes) : base(context, attrs, defStyle, styleRes)
		{
			Initialize(attrs, defStyle, styleRes);
		}

		private void Initialize(IAttributeSet attrs, int defStyle, int styleRes)
		{
			var a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TypeFaceControl, defStyle, styleRes);

			var name = a.GetString(Resource.Styleable.TypeFaceControl_typeface);
			a.Recycle();
            // If the attribute is missing or empty, the view keeps its default typeface.
            if (!string.IsNullOrEmpty(name))
            {
                Typeface = TinyIoCContainer.Current.Resolve<FontService>().Get(name);
            }
        }
        /// <summary>
        /// Reapplies the current typeface with the given style, such as bold or italic.
        /// </summary>
        public void SetTypefaceFormat(TypefaceStyle style) 
		{ 
			SetTypeface (Typeface, style); 
		}
    }
}
