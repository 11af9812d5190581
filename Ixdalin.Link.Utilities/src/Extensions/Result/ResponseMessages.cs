/*
 * Holds fixed reply texts as public string constants, one for each failure kind, such as not
 * found, invalid arguments or not authorized.
 */
namespace Ixdalin.Link.Utilities.Extensions.Result
{
    public class ResponseMessages
    {
        public const string NotFound = "Resource Not Found";
        public const string InvalidArgument = "Invalid arguments passed";
        public const string ValidationError = "Validation error";
        public const string NotAuthorized = "Not Authorized";
        public const string InvalidOperation = "Invalid Operation";
    }
}
