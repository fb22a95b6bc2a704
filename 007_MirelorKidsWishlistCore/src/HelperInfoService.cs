/*
 * Maps helper ids to colour strings from a fixed table built in the constructor; GetPrimaryColor
 * uses the dictionary indexer, so an unknown id throws KeyNotFoundException.
 */
namespace Mirelor.KidsWishlist.Core
{
    using System.Collections.Generic;
    using Consortium.Client.Core;

    [ConsortiumService]
    public class HelperInfoService
    {
        private Dictionary<string, string> m_primaryColors = null;

        public HelperInfoService()
        {
            m_primaryColors = new Dictionary<string, string>() { { "Fly", "#F7D607" },  { "Gil", "#00A958" },  { "Mo", "#781F79" },  { "Stik", "#0955B1" },  { "Squidge", "#66C6C9" } };
        }

        public string GetPrimaryColor(string id)
        {
            return m_primaryColors[id];
        }
    }
}
