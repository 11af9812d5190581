using System;
using System.Collections.Generic;

using Microsoft.EntityFrameworkCore;

namespace Ixdalin.Link.Utilities.Extensions.Linq
{
    /// <summary>
    /// Distinct By Extension
    /// </summary>
    public static class DistinctByExtension
    {
        /// <summary>
        /// Distinct By Extension
        /// </summary>
        /// <param name="source">Source Enumerable</param>
        /// <param name="keySelector">Source Selector</param>
        /// <typeparam name="TSource">Source Type</typeparam>
        /// <typeparam name="TKey">Key Type</typeparam>
        /// <returns>DistinctBy Enumerable</returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Keeps the first element for each key and drops later ones, in source order;
            // evaluation is lazy.
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // A null key is allowed once by HashSet.
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Try Get String to Bool
        /// </summary>
        /// <param name="item">String Item</param>
        /// <returns>Bool Value</returns>
        public static bool TryGetBool(this string item)
        {
            // Unparseable or null text gives false, the same as "false".
            bool.TryParse(item, out bool value);
            return value;
        }
    }
}
