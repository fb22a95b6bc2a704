/*
 * Base class supplying the integer Id shared by the other models.
 */
namespace Mirelor.KidsWishlist.Api.Models
{
    public class KWLModelBase
    {
        public int Id { get; set; }
    }
}
