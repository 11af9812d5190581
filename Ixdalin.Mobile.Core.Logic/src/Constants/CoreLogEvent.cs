/*
 * Names for logged events and the property keys attached to them, kept as string constants so that
 * every log call uses the same spelling.
 */
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Core.Logic.Constants
{
    internal static class CoreLogEvent
    {
        public const string UserRefresh                     = "User Refresh";
        public const string TokenRefresh                    = "Token Refresh";
        public const string EmptyAccessTokenOnRetrieval     = "Empty access token on retrieval";
        /// <summary>
        /// Unlike the other event names, this one begins with a bracketed tag.
        /// </summary>
        public const string FailedToLogin                   = "[LOGIN] Failed";

        /// <summary>
        /// Keys for properties sent along with an event, such as a success flag, a message or an
        /// error code.
        /// </summary>
        public static class Properties
        {
            public const string IsSuccess     = "isSuccess";
            public const string Message       = "message";
            public const string Connectivity  = "connectivity";
            public const string ErrorCode     = "errorCode";
        }
    }
}
