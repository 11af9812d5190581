/*
 * Sort column index and direction from a DataTables request.
 */
namespace Ixdalin.Link.Utilities.Entities.Datatables;

public enum DTOrderDir
{
   ASC = 0,
   DESC = 1,
}
    
public class DTOrder
{
   public int Column { get; set; }
   public DTOrderDir Dir { get; set; }
}
