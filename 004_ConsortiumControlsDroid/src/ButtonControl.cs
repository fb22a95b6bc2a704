/*
 * Android button that takes a font from a theme attribute. Each constructor passes its attribute
 * set and style values to Initialize, which reads the typeface name from the TypeFaceControl
 * styleable. When that name is set, Initialize resolves a FontService from the TinyIoC container
 * and applies the font it returns. A null or empty name keeps the default typeface.
 */
using System;
using Android.Content;
using Android.Util;
using TinyIoC;
using Android.Views;
using Consortium.Client.Droid;

namespace Consortium.Controls.Droid
{
	public class ButtonControl : Android.Widget.Button
	{
		public ButtonControl (Context context) : base(context)
		{
			Initialize(null, 0, 0);
		}
		
		public ButtonControl (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs, 0, 0);
		}
		
		public ButtonControl (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs, defStyle, 0);
		}

		public ButtonControl (Context context, IAttributeSet attrs, int defStyle, int styleRes) : base(context, attrs, defStyle, styleRes)
		{
			Initialize(attrs, defStyle, styleRes);
		}
		
		private void Initialize(IAttributeSet attrs, int defStyle, int styleRes)
		{
			var attributes = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TypeFaceControl, defStyle, styleRes);
			var typeFaceName = attributes.GetString(Resource.Styleable.TypeFaceControl_typeface);
			// The typed array is released as soon as the name is read, before any other work.
			attributes.Recycle();
			
			if (!String.IsNullOrEmpty(typeFaceName))
			{	
				var fontService = TinyIoCContainer.Current.Resolve<FontService>();
				Typeface = fontService.Get(typeFaceName);
			}
		}
	}
}
