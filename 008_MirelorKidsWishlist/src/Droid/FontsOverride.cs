using System;
using Android.Content;
using Android.Graphics;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// Replaces one of the platform's default typefaces (SERIF, MONOSPACE ...) with a font from the app's assets,
	/// so that views asking for that family draw in the app's font
	/// </summary>
	public static class FontsOverride
	{
		public static void setDefaultFont (Context context, string staticTypefaceFieldName, string fontAssetName)
		{
			var regular = Typeface.CreateFromAsset (context.Assets, fontAssetName);
			replaceFont (staticTypefaceFieldName, regular);
		}

		private static void replaceFont (string staticTypefaceFieldName, Typeface newTypeface)
		{
			try
			{
				var staticField = Java.Lang.Class.FromType (typeof(Typeface)).GetDeclaredField (staticTypefaceFieldName);
				staticField.Accessible = true;
				staticField.Set (null, newTypeface);
			}
			catch (Exception ex)
			{
				LogUtility.Info ("Could not replace the typeface " + staticTypefaceFieldName + ": " + ex.Message);
			}
		}
	}
}
