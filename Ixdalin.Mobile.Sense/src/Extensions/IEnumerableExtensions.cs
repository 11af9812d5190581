/*
 * Null-safe emptiness test: collections are checked by Count, other sequences by Any, which starts
 * enumerating them.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class IEnumerableExtensions
{
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
        {
            return true;
        }

        return enumerable is ICollection<T> collection ? collection.Count < 1 : !enumerable.Any();
    }
}
