/*
 * Name, description and type strings for a network.
 */
namespace Ixdalin.Link.Utilities.Entities;

public class NetworkInfo
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Type { get; set; }
}
