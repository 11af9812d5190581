/*
 * Bindable state of one device error row: texts, severity, a click command and its parameter.
 * ShowTime is derived from Time, so the Time setter raises it too.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// An error of a device: its code and description, its explanation and when it happened.
/// </summary>
public class ErrorCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }

    private string _time;
    public string Time
    {
        get => _time;
        set
        {
            // ShowTime has no field of its own, so bindings only see it change when it is raised
            // here.
            if (SetProperty(ref _time, value))
            {
                RaisePropertyChanged(nameof(ShowTime));
            }
        }
    }

    private FailureSeverityEnum _severity;
    public FailureSeverityEnum Severity { get => _severity; set => SetProperty(ref _severity, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private object _commandParameter;
    public object CommandParameter { get => _commandParameter; set => SetProperty(ref _commandParameter, value); }

    /// <summary>
    /// Any non-empty text counts, including whitespace only.
    /// </summary>
    public bool ShowTime => !string.IsNullOrEmpty(Time);
}
