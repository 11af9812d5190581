using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Styles;

/// <summary>
/// The template selectors of the lists. The switch and picker rows pass their changes to the
/// command of their cell, since those controls have no command of their own.
/// </summary>
public partial class CellStyles : ResourceDictionary
{
    public CellStyles()
    {
        InitializeComponent();
    }

    private void OnSwitchToggled(object? sender, ToggledEventArgs e)
    {
        if ((sender as BindableObject)?.BindingContext is GroupedListSwitchCell cell && cell.CommandOnToggle?.CanExecute(e.Value) == true)
        {
            cell.CommandOnToggle.Execute(e.Value);
        }
    }

    private void OnPickerSelectedIndexChanged(object? sender, EventArgs e)
    {
        if (sender is Picker picker && picker.BindingContext is GroupedListPickerCell cell && cell.CommandOnSelectedIndexChanged?.CanExecute(picker.SelectedIndex) == true)
        {
            cell.CommandOnSelectedIndexChanged.Execute(picker.SelectedIndex);
        }
    }
}
