/*
 * Marker cell type for group footers that adds nothing to BaseCell.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListFooterCell : BaseCell
    {
        #region Constructor

        public GroupedListFooterCell()
        {

        }

        #endregion
    }
}
