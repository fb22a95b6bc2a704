/*
 * Edit text that applies a themed font in the same way as ButtonControl. It also raises
 * OnBackPressed when the Back key comes in through OnKeyPreIme, which runs before the input method
 * handles the key.
 */
using System;
using Android.Content;
using Android.Util;
using TinyIoC;
using Android.Views;
using Consortium.Client.Droid;

namespace Consortium.Controls.Droid
{
	public class EditTextControl : Android.Widget.EditText
	{
		public event EventHandler OnBackPressed;

		public EditTextControl (Context context) : base(context)
		{
			Initialize(null, 0);
		}
		
		public EditTextControl (Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs, 0);
		}
		
		public EditTextControl (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(attrs, defStyle);
		}
		
		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			var attributes = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TypeFaceControl, defStyle, 0);
			var typeFaceName = attributes.GetString(Resource.Styleable.TypeFaceControl_typeface);
			attributes.Recycle();
			
			if (!String.IsNullOrEmpty(typeFaceName))
			{	
				var fontService = TinyIoCContainer.Current.Resolve<FontService>();
				Typeface = fontService.Get(typeFaceName);
			}
		}

		public override bool OnKeyPreIme (Keycode keyCode, KeyEvent e)
		{
			// Only the Up action raises the event, so one Back press fires it once.
			if (keyCode == Keycode.Back && e.Action == KeyEventActions.Up && OnBackPressed != null)
				OnBackPressed (this, EventArgs.Empty);
			// The base call still runs, so the key keeps its default handling after the event.
			return base.OnKeyPreIme (keyCode, e);
		}
	}
}
