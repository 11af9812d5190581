/*
 * Base for row types. Overrides supply the row id, class and data, which default to null.
 */
namespace Ixdalin.Link.Utilities.Entities.Datatables;

public class DtRow
{
    public virtual string DT_RowId => null;
    public virtual string DT_RowClass => null;
    public virtual object DT_RowData => null;
}
