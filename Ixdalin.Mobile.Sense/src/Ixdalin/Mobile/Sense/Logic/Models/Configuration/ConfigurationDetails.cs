using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Models.Configuration;

/// <summary>
/// What the configuration flow has gathered so far for the device being configured; each step
/// passes it on to the next one as a navigation parameter.
/// </summary>
public class ConfigurationDetails
{
    public IDevice Device { get; set; }
    public Country Country { get; set; }
    public Address Address { get; set; }
    public string Client { get; set; }
    public BuildingType? CurrentBuildingType { get; set; }
    public int? FlowrateValue { get; set; }
}
