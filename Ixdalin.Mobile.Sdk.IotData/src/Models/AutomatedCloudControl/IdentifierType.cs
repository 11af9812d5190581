/*
 * Says what kind of entity an id names in cloud control queries.
 */
using Ixdalin.Mobile.Sdk.IotData.Services;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    public enum IdentifierType
    {
        Residence,
        Room,
        Component
    }
}
