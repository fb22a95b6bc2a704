/*
 * Recolors the digits of NumberPicker and TimePicker widgets. For a NumberPicker, the code finds
 * the EditText child and sets its text color. It then reads the private mSelectorWheelPaint field
 * through Java reflection, recolors the paint that draws the other wheel numbers and invalidates
 * the picker. The TimePicker method looks up the system hour, minute and amPm ids and passes each
 * picker it finds to the NumberPicker method. No text size is changed.
 */
using System;
using Java.Lang;
using Android.Widget;
using Android.Util;
using Java.Lang.Reflect;
using Object = Java.Lang.Object;
using Android.Graphics;
using Android.Views;

namespace Consortium.Controls.Droid
{
	public static class ControlsUtility
	{
		public static bool SetNumberPickerTextColorAndSize (NumberPicker numberPicker, Color color)
		{
			if (numberPicker == null)
				return false;

			var count = numberPicker.ChildCount;

			for (int i = 0; i < count; i++) {
				//get the child item view.
				var child = numberPicker.GetChildAt (i);

				//set the text color if it is an edit text (the input field).
				if (child.GetType () == typeof (EditText)) {
					try {
						// If the field is missing or cannot be read, a warning is logged and the
						// loop moves on to the next child.
						var selectorWheelPaintField = numberPicker.Class.GetDeclaredField ("mSelectorWheelPaint");
						selectorWheelPaintField.Accessible = true;
					
						var editText = (EditText)child;
						editText.SetTextColor (color);
					
						// apply to selector wheel paint directly in order to change the color
						var paint = (Paint) selectorWheelPaintField.Get (numberPicker);
						paint.Color = color;
					
						// required to redraw
						numberPicker.Invalidate ();
						// The method stops after the first EditText that was recolored
						// successfully.
						return true;

					} catch (NoSuchFieldException e) {
						Log.Warn ("setNumberPickerTextColor", e);
					} catch (IllegalAccessException e) {
						Log.Warn ("setNumberPickerTextColor", e);
					} catch (global::Java.Lang.IllegalArgumentException e) {
						Log.Warn ("setNumberPickerTextColor", e);
					}
				}
			}

			// False means the picker was null, it had no EditText child, or reflection failed.
			return false;
		}

		public static void SetTimePickerTextColorAndSize (TimePicker timePicker, Color color)
		{
			var hourNumberPickerId = Android.Content.Res.Resources.System.GetIdentifier ("hour", "id", "android");
			var minuteNumberPickerId = Android.Content.Res.Resources.System.GetIdentifier ("minute", "id", "android");
			var amPmNumberPickerId = Android.Content.Res.Resources.System.GetIdentifier ("amPm", "id", "android");

			// A picker that is not found comes back null, and the null check in
			// SetNumberPickerTextColorAndSize then skips it.
			var hourPicker = (NumberPicker)timePicker.FindViewById (hourNumberPickerId);
			var minutePicker = (NumberPicker)timePicker.FindViewById (minuteNumberPickerId);
			var amPmPicker = (NumberPicker)timePicker.FindViewById (amPmNumberPickerId);
			
			// The boolean results are ignored, so a picker that is missing or fails leaves the
			// others unaffected.
			SetNumberPickerTextColorAndSize (hourPicker, color);
			SetNumberPickerTextColorAndSize (minutePicker, color);
			SetNumberPickerTextColorAndSize (amPmPicker, color);
		}
	}
}
