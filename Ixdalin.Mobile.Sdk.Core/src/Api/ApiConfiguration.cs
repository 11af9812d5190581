/*
 * Settings for one remote API, read by the request handlers on every send to build the base
 * address and headers and to decide on logging.
 */
namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public class ApiConfiguration
    {
        public string Url { get; set; }

        public string Key { get; set; }

        public string Version { get; set; }

        public string Language { get; set; }

        public bool EnableLogging { get; set; }

        public bool AddOneTimeNoCacheHeaders { get; set; }
    }
}
