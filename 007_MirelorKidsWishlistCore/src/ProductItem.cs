/*
 * Adds a settable IsAdded flag to the shared Product model; the parameterless constructor does
 * nothing extra.
 */
using Mirelor.KidsWishlist.Shared.Models;

namespace Mirelor.KidsWishlist.Core {
    public class ProductItem : Product {
        #region Constructors and Destructors

        public ProductItem () {
        }

        #endregion

        #region Public Properties

        public bool IsAdded { get; set; }

        #endregion
    }
}
