/*
 * HTTP header names; both request handlers add the language, subscription key and version headers
 * to every request they send.
 */
namespace Ixdalin.Mobile.Sdk.Core.Api
{
    internal class ApiHeaders
    {
        public const string AcceptContentType = "Accept";
        public const string AcceptLanguage = "accept-language";
        public const string ApiVersion = "api-version";
        public const string ApiKey = "Ocp-Apim-Subscription-Key";
        public const string BodyContentType = "Content-Type";
    }
}
