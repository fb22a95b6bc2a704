/*
 * Transform item holding a sticker id; CanDelete always reads true and ignores sets.
 */
namespace Mirelor.KidsWishlist.Core
{
	public class WishlistSticker : TransformItemBase
	{
		public WishlistSticker(string stickerId)
		{
			StickerId = stickerId;
		}

		public string StickerId { get; set; }
		
        public override bool CanDelete { get { return true; } set { } }
    }
}
