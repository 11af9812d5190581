using System;

namespace Ixdalin.Link.Utilities.Extensions.NullChecker
{
    /// <summary>
    /// Argument Validation Extensions
    /// </summary>
    public static class ArgumentValidationExtensions
    {
        /// <summary>
        /// Throws if Object is Null
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="o">Source Object</param>
        /// <param name="message">Error Message</param>
        /// <returns>Remaining Object</returns>
        public static T ThrowIfArgumentNull<T>(this T o, string message)
            where T : class
        {
            // The message is passed as the parameter name of the exception.
            if (o == null)
            {
                throw new ArgumentNullException(message);
            }

            // Returning the value lets a call be chained into an assignment.
            return o;
        }
    }
}
