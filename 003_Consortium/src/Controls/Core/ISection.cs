/*
 * Contract for sections exposing an untyped item list, plus a titled section and a simple cell
 * item.
 */
using System.Collections;

namespace Consortium.Controls.Core
{
    public interface ISection
    {
        IList Items { get; }
    }

    public class SectionItem : ISection
    {
        public string Title { get; set; }
        public IList Items { get; set; }
    }

    public class CellItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
    }
}
