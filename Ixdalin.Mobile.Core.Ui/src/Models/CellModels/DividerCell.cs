/*
 * Carries no data; a list uses its type alone to place a divider row.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DividerCell : BaseCell
{
}
