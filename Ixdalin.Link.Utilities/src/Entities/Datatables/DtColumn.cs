/*
 * One column from a DataTables request. SortOrder uses Data as the sort field.
 */
namespace Ixdalin.Link.Utilities.Entities.Datatables;

public class DTColumn
{
    public string Data { get; set; }
    public string Name { get; set; }
    public bool Searchable { get; set; }
    public bool Orderable { get; set; }
    public DTSearch Search { get; set; }
}
