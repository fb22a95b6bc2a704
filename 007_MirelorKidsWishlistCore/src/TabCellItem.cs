/*
 * A tappable tile with an id, two images and an optional callback. Setting Selected switches
 * CurrentImage between the selected and normal image, which the view shows.
 */
using System.Linq.Expressions;

namespace Mirelor.KidsWishlist.Core
{
	public class TabCellItem
	{
		public delegate void  SelectedCallbackType();

		private bool               m_selected;


		public  TabCellItem(string id, string normal, string selectedImage, SelectedCallbackType callback, bool selected = false)
		{
			Id			= id;
			NormalImage	= normal;
			SelectedImage = selectedImage;
			Selected	= selected;

			// With TintOverlay empty, ValidTintImage stays false until a non-empty overlay is
			// assigned.
			TintColor    = "#ff0000";
			TintOverlay  = string.Empty;

			SelectedCallback    = callback;
		}

		public  string  Id { set; get; }

		public bool ValidImage
		{
            get { return !string.IsNullOrEmpty(CurrentImage); }
		}

		public bool ValidTintImage
		{
			get { return !string.IsNullOrEmpty(TintOverlay); }
		}

		public string CurrentImage	{ set; get; }
		private string NormalImage {set; get;}
		private string SelectedImage { set; get; }

		public string TintOverlay { set; get; }
		public string TintColor { set; get; }


		public SelectedCallbackType  SelectedCallback { set; get; }

		public bool  Selected
		{
			set
			{
				m_selected = value;
				CurrentImage = Selected ? SelectedImage : NormalImage;
			}
			get { return m_selected; }
		}
	}
}
