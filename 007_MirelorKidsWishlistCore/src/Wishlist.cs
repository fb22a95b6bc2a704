/*
 * Holds the summary saved for each wishlist and the per-product record kept for the active list;
 * WishlistService writes both as JSON.
 */
using System;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Core
{
    public class Wishlist
    {
        /// <summary>
        /// Chains to the main constructor with empty name and helper, so every instance still gets
        /// a new Id and a profile.
        /// </summary>
        public Wishlist()
            : this(string.Empty, string.Empty)
        {
        }
        public Wishlist(string name, string helper)
        {
            // A fresh Guid per instance; WishlistService builds every file name of the list from
            // it.
            Id = System.Guid.NewGuid();
            LastSent = null;
            LastModified = DateTime.UtcNow;

            Profile = new WishlistProfile(name, helper);
        }

        public Guid Id { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime? LastSent { get; set; }
        public int ItemCount { get; set; }
        public decimal Cost { get; set; }
        public WishlistProfile Profile { get; private set; }
    }

    // Holds all the information needed for a single product
    public class WishlistProduct : TransformItemBase
    {
        public WishlistProduct(string productId, decimal price)
        {
            ProductId = productId;
            Price = price;
        }

        public string ProductId { get; set; }
        public decimal Price { get; set; }
        public string Media { get; set; }

		public bool IsFavourited { get; set; }
        public bool CanFavourite { get; set; }

        /// <summary>
        /// Always reports true and ignores assignments, so every product can be deleted.
        /// </summary>
        public override bool CanDelete {
            get {
                return true;
            }

            set { }
        }
    }
}
