/*
 * One validation failure tied to a property name and an error code, with an optional message;
 * Response collects these in ValidationErrors.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ValidationError
    {
        public ValidationError(string propertyName, string errorCode)
        {
            PropertyName = propertyName;
            ErrorCode = errorCode;
        }

        public ValidationError(string propertyName, string errorCode, string message) : this(propertyName, errorCode)
        {
            ErrorMessage = message;
        }

        public string PropertyName { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
