/*
 * Holds the IP address and API key given at construction and exposes them read-only, so derived
 * services share one fixed connection target.
 */
namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    internal abstract class BaseService
    {
        private readonly string _ipAddress;
        private readonly string _apikey;

        protected BaseService(string ip, string apikey)
        {
            _ipAddress = ip;
            _apikey = apikey;
        }

        public string IpAddress
        {
            get { return _ipAddress; }
        }

        public string ApiKey
        {
            get { return _apikey; }
        }
    }
}
