using Ixdalin.Mobile.Core.Logic.IdentityProvider;

namespace Ixdalin.Mobile.Sense.Constants
{
    public class B2CConstants
    {
        /// <summary>
        /// MSAL redirect scheme: "msal" followed by the client ID. It must change together with
        /// ClientID and the Android intent filter.
        /// </summary>
        public const string DataScheme = "msal00000000-0000-0000-0000-000000000000";
        public const string ClientID = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// Host (and port) of the sign-in service: a setting, so runs on one machine can point it at 127.0.0.1 and a port.
        /// </summary>
        public static string Hostname { get; set; } = "identity-login.example";

        public static B2CInformation B2CInformation
        {
            // A new instance is built on every read, so changes a caller makes to it are not seen
            // by other callers.
            get
            {
                return new B2CInformation
                {
                    Tenant = "identity-tenant.example",
                    Hostname = Hostname,
                    ClientID = ClientID,
                    IxdalinOneBaseURL = "https://one.vendor.example",
                    MyLioUserBaseURL = "https://user.vendor.example",
                };
            }
        }
    }
}
