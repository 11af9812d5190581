/*
 * Reply to a DataTables table. The lowercase names match its server-side protocol keys.
 */
using System.Collections.Generic;

namespace Ixdalin.Link.Utilities.Entities.Datatables;

public class DTResult<T>
{
    public int draw { get; set; }
    public int recordsTotal { get; set; }
    public int recordsFiltered { get; set; }
    public List<T> data { get; set; }
}
