using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Logic.Models;

/// <summary>
/// A product offered on the device type page: its device type, display name and image.
/// </summary>
public class VentilationProduct
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public DeviceType DeviceType { get; set; }
}
