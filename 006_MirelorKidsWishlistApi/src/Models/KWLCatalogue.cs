/*
 * Catalogue record adding a name, creation time and a current flag to Id.
 */
using System;

namespace Mirelor.KidsWishlist.Api.Models
{
    public class KWLCatalogue : KWLModelBase
    {
        public string Name { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool Current { get; set; }
    }
}
