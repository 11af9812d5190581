/*
 * Constant key text; being const, its value is compiled into every caller.
 */
namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public static class LoggingHeaders
    {
        public const string ContentLogging = "HttpClientHandler.Logging";
    }
}
