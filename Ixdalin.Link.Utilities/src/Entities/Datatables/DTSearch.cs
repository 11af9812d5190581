/*
 * Search text, and whether that text is a regular expression.
 */
namespace Ixdalin.Link.Utilities.Entities.Datatables;

public class DTSearch
{
    public string Value { get; set; }
    public bool Regex { get; set; }
}
