/*
 * A child's profile with a name, a helper and photo URIs, usable as a transform item; CanDelete is
 * always false and ignores assignments.
 */
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core
{
	public class WishlistProfile : TransformItemBase
	{
		public  WishlistProfile(string name, string helper)
		{
			Name    = name;
			Helper  = helper;
		}

		public  string   Name   { set; get; }
		public  string   Helper { set; get; }

		public  string   PhotoUri          { set; get; }
		public  string   OriginalPhotoUri  { set; get; }
		public  string   ThumbnailPhotoUri { set; get; }

		public override bool CanDelete { get { return false;} set {} }
	}
}
