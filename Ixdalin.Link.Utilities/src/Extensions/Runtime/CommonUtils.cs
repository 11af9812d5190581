namespace Ixdalin.Link.Utilities.Extensions.Runtime
{
    using System;

    /// <summary>
    /// Common Utils
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// Runs the function and returns its value, or the fallback when it throws.
        /// </summary>
        public static T IgnoringExceptions<T>(Func<T> function, T fallback)
        {
            try
            {
                return function();
            }
            catch
            {
                return fallback;
            }
        }
    }
}
