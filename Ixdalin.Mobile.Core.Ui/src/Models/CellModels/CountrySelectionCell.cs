/*
 * Models a tappable field with a displayed string Value, a Placeholder text and a CommandTapped
 * command. Unlike BaseCell<T>, this Value is a plain string property and runs no validation.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CountrySelectionCell : BaseCell
{
    public string Value { get => _value; set => SetProperty(ref _value, value, nameof(Value)); }

    public string Placeholder { get => _placeholder; set => SetProperty(ref _placeholder, value, nameof(Placeholder)); }

    public ICommand CommandTapped { get => _commandTapped; set => SetProperty(ref _commandTapped, value, nameof(CommandTapped)); }

    private string _value;
    private string _placeholder;
    private ICommand _commandTapped;
}
