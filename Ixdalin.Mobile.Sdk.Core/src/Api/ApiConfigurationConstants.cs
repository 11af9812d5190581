/*
 * Fixed names for the backend services, suited as configuration names for RestServiceFactory. Its
 * dictionary compares keys exactly, so a name with a different case or spelling finds no
 * configuration.
 */
namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public static class ApiConfigurationConstants
    {
        /// <summary>
        /// All values are lower-case, so a configuration registered under other casing would not
        /// match them.
        /// </summary>
        public static string Mylio = "mylio";
        public static string AiTips = "aitips";
        public static string Data = "dataapp";
        public static string DeviceControl = "devicecontrol";
        public static string Skye1Control = "skye1";
        public static string Skye2Control = "skye2";
        public static string OpenMotics = "openmotics";
        public static string VentilationControl = "ventilationcontrol";
        public static string DeviceCommunicator = "devicecommunicator";
        public static string SalesItemReference = "salesitemreference";
        public static string AutomatedCloudControl = "automatedcloudcontrol";
        public static string IxdalinWeatherService = "weatherservice";
    }
}
