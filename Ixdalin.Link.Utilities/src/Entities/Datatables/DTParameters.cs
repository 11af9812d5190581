/*
 * Binds a DataTables server-side request. SortOrder builds text from the first Order entry and is
 * null when Columns or Order is missing or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Link.Utilities.Entities.Datatables;

public class DTParameters
{
    public int Draw { get; set; }
    public DTColumn[] Columns { get; set; }
    public DTOrder[] Order { get; set; }
    public int Start { get; set; }
    public int Length { get; set; }
    public DTSearch Search { get; set; }
    public String SortOrder { get {
          if (Columns == null || Order == null || !Order.Any())
            return null;
            
          // With Column 2, Data "date" and Dir DESC, this gives "date DESC". With ASC it gives
          // just "date".
          return Columns[Order[0].Column].Data + (Order[0].Dir == DTOrderDir.DESC ? " " + Order[0].Dir : String.Empty);
       } }

    public IDictionary<string, IList<string>> Filter { get; set; }
}
