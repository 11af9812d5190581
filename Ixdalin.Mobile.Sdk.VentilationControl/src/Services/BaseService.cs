using System.Net.Http;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Base service class holding the connection information of a device.
    /// </summary>
    internal abstract class BaseService
    {
        /// <summary>
        /// Both values are stored exactly as passed, with no check for null or empty, and never
        /// change after construction; derived services read them through the properties below.
        /// </summary>
        private readonly string _ipAddress;
        private readonly string _apikey;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseService"/> class.
        /// </summary>
        /// <param name="ip">The IP address of the devce.</param>
        /// <param name="apikey">The authorizaion key to access the device.</param>
        protected BaseService(string ip, string apikey)
        {
            _ipAddress = ip;
            _apikey = apikey;
        }

        /// <summary>
        /// Gets the ip address.
        /// </summary>
        public string IpAddress { get => _ipAddress; }

        /// <summary>
        /// Gets the api key.
        /// </summary>
        public string ApiKey { get => _apikey; }
    }
}
