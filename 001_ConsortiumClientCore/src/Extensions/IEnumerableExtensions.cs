/*
 * Id and position helpers: one allocates the next unused negative id, the other locates a uniquely
 * matching item.
 */
namespace Consortium.Client.Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class IEnumerableExtensions
    {
        public static int _NewId<TItem>(this IEnumerable<TItem> source, Func<TItem, int> idProperty)
        {
            if (!source.Any())
                return -1;
            
            int minId = source.Min(idProperty);
            if (minId >= 0)
                return -1;
            
            // Ids {5, -1, -3} give -4; an empty list or all non-negative ids give -1.
            return minId - 1;
        }

        public static int? _IndexOf<TItem>(this IList<TItem> source, Func<TItem, bool> predicate)
        {
            var found = source.Where(predicate).ToList();
            // Zero or several matches give null.
            if (found.Count == 1)
            {
                return source.IndexOf(found[0]);
            }
            
            return null;
        }
    }
}
