/*
 * Turns a name into a lowercase PNG file name, for example "Star" becomes "star.png".
 */
using System;
using Consortium.Client.Core;
namespace Mirelor.KidsWishlist.Droid
{
	public class ImageFromBundleConverter : BindingValueConverter<string, string>
	{
		public ImageFromBundleConverter ()
		{
		}

		protected override string Convert(string value, object parameter)
		{
			return value.ToLower () + ".png";
		}
	}
}
