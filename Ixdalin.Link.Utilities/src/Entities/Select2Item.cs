/*
 * Option for a Select2 dropdown. Selected and Disabled default to false.
 */
namespace Ixdalin.Link.Utilities.Entities;

public class Select2Item
{
    public string Id { get; set; }
    public string Text { get; set; }
    public bool Selected { get; set; } = false;
    public bool Disabled { get; set; } = false;
}
