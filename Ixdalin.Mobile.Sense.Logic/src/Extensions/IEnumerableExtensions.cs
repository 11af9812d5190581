using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class IEnumerableExtensions
    {
        #region "Internal extension methodes"
        /// <summary>
        /// Null counts as empty. A collection uses its Count property, and any other sequence stops
        /// after its first element.
        /// </summary>
        internal static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return true;
            }

            /* If this is a list, use the Count property for efficiency. 
             * The Count property is O(1) while IEnumerable.Count() is O(N). */
            if (enumerable is ICollection<T> col)
            {
                return col.Count < 1;
            }
            else
                return !enumerable.Any();
        }

            #endregion
        }
}
