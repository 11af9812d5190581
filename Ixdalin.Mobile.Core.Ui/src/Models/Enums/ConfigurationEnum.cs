/*
 * Build configurations. UrlConstants switches on this value, giving Production and Testing their
 * own hosts and sending Mock, Debug and Staging to staging hosts.
 */
using System.ComponentModel;

namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    public enum ConfigurationEnum
    {
        [Description("Mock")]
        Mock,
        [Description("Debug")]
        Debug,
        [Description("Testing")]
        Testing,
        [Description("Staging")]
        Staging,
        [Description("Production")]
        Production
    }
}
