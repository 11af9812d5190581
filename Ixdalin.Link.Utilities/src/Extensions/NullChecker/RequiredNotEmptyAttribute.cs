using System;
using System.ComponentModel.DataAnnotations;

namespace Ixdalin.Link.Utilities.Extensions.NullChecker
{
    /// <summary>
    /// Required Not Empty Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class RequiredNotEmptyAttribute : ValidationAttribute
    {
        /// <summary>
        /// Default Erro Message
        /// </summary>
        public new const string DefaultErrorMessage = "The {0} field must not be empty";

        /// <summary>
        /// Required Not Empty Attribute Constructor
        /// </summary>
        public RequiredNotEmptyAttribute()
            : base(DefaultErrorMessage)
        {
        }

        /// <summary>
        /// Overridable Is Valid
        /// </summary>
        /// <param name="value">Value to be checked</param>
        /// <returns>Success indication</returns>
        public override bool IsValid(object value)
        {
            // Only Guid and string are checked; null and every other type pass, so pair this with
            // Required when null must fail.
            switch (value)
            {
                case Guid val:
                    return val != Guid.Empty;
                case string val:
                    // Whitespace-only text such as "   " fails.
                    return !string.IsNullOrEmpty(val.Trim());
                default:
                    break;
            }

            return true;
        }
    }
}
