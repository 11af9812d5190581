using System;

namespace Ixdalin.Link.Utilities.Extensions.NullChecker
{
    /// <summary>
    /// Validates Internal Object Collection for Null
    /// </summary>
    public static class InternalCollectionExtensions
    {
        /// <summary>
        /// Validates Object Collection for Null
        /// </summary>
        /// <typeparam name="T">The Type</typeparam>
        /// <param name="o">Source Object</param>
        /// <param name="collectionName">The Object Name</param>
        /// <returns>Remaining Source Object</returns>
        public static T ThrowIfCollectionNull<T>(this T o, string collectionName)
            where T : class
        {
            // Used on aggregate parts that must be loaded first; a null here means the load step
            // was skipped.
            if (o == null)
            {
                throw new InvalidOperationException($@"Please load the {collectionName} before working with the aggregate");
            }

            // The same object comes back for chaining.
            return o;
        }

        /// <summary>
        /// Validates Object Collection for Null
        /// </summary>
        /// <typeparam name="T">The Type</typeparam>
        /// <param name="o">Source Object</param>
        /// <param name="collectionName">The Object Name</param>
        /// <returns>Remaining Source Object</returns>
        public static T ThrowIfParameterNull<T>(this T o, string collectionName)
            where T : class
        {
            // Same check and message as ThrowIfCollectionNull, so both end in an
            // InvalidOperationException.
            if (o == null)
            {
                throw new InvalidOperationException($@"Please load the {collectionName} before working with the aggregate");
            }

            return o;
        }
    }
}
