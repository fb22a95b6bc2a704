/*
 * A navigation entry fixed to the centre slot, used to show a profile's name and photo.
 */
using System;
using System.Linq.Expressions;


namespace Mirelor.KidsWishlist.Core
{
	public class ProfileNavigationItem : NavigationItem
	{
		public ProfileNavigationItem( string text, string icon, Action action) : base(text, icon, action, NavigationAlignment.Center)
		{
			
		}
	}
}
