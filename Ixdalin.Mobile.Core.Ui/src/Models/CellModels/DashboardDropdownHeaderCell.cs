/*
 * A header row for the dashboard dropdown that carries only a bindable Title.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DashboardDropdownHeaderCell : BaseCell
{
    private string _title;
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value, nameof(Title));
    }
}
