/*
 * Where a user account was registered; Json.NET writes the member name as a string, and the
 * Description on OutdoorApp does not change that text.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    using Newtonsoft.Json;

    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum UserRegistrationOrigin
    {
        InstallerPortal,
        UserPortal,
        HB3InstallerApp,
        HB3UserApp,
        WavesApp,

        [Description("Screens&OutdoorApp")]
        OutdoorApp,

        Test
    }
}
