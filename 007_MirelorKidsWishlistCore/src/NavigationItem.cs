/*
 * Holds one navigation bar entry: optional text, an icon name, an action run on selection, and
 * where the entry sits in the bar.
 */
using System;
using System.Linq.Expressions;


namespace Mirelor.KidsWishlist.Core
{
	public class NavigationItem
	{
		public NavigationItem(string text, string icon, Action action, NavigationAlignment pos)
		{
			Text      = text;
			Icon      = icon;
			OnSelect  = action;
			Alignment = pos;
		}

		public string            Icon   { set; get; }
		public string            Text   { set; get; }
		public Action            OnSelect  { set; get; }
		public NavigationAlignment  Alignment  { set; get; }
	}
}
