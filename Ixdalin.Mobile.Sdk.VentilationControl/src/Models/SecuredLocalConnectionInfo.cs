namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Where a unit is reached on the local network and the API key it handed out on the knock.
    /// The key is null or empty until the unit is paired; calls then go out without one.
    /// </summary>
    public class SecuredLocalConnectionInfo
    {
        public SecuredLocalConnectionInfo(string ipAddress, string apiKey = null)
        {
            IpAddress = ipAddress;
            ApiKey = apiKey;
        }

        /// <summary>
        /// Host of the unit, optionally with a port, e.g. "192.168.4.1" or "127.0.0.1:5080".
        /// </summary>
        public string IpAddress { get; }

        public string ApiKey { get; }
    }
}
