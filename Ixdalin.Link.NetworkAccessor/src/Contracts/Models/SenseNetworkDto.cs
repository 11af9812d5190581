/*
 * Carries one Sense WiFi network's name and warranty number, as returned by GetSenseNetworks.
 */
namespace Ixdalin.Link.NetworkAccessor.Contracts.Models
{
    public class SenseNetworkDto
    {
        public string NetworkName { get; set; }
        public string WarrantyNumber { get; set; }
    }
}
