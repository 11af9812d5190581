using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ixdalin.Link.Utilities.Extensions.Linq
{
    /// <summary>
    /// Ordering Extension
    /// </summary>
    public static class Ordering
    {
        /// <summary>
        /// Order By Natural Sorting
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="items">Enumerable Source</param>
        /// <param name="selector">String Selector</param>
        /// <param name="stringComparer">String Comparer</param>
        /// <returns></returns>
        public static IEnumerable<T> OrderByNatural<T>(this IEnumerable<T> items, Func<T, string> selector, StringComparer stringComparer = null)
        {
            // Runs of digits are padded to one width so text order matches numeric order.
            Regex regex = new Regex(@"\d+", RegexOptions.Compiled);
            // The source is enumerated more than once, so a one-shot sequence must be buffered
            // first. Max of no matches is null, which becomes 0.
            int maxDigits = items
                  .SelectMany(i => regex.Matches(selector(i)).Cast<Match>().Select(digitChunk => (int?)digitChunk.Value.Length)).Max() ?? 0;

            // With maxDigits 3, "item2" becomes "item002" and sorts before "item010".
            return items.OrderBy(i => regex.Replace(selector(i), match => match.Value.PadLeft(maxDigits, '0')), stringComparer ?? StringComparer.CurrentCulture);
        }
    }
}
