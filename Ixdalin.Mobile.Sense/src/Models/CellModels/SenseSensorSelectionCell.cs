/*
 * Holds the bindable state of one selectable sensor: its SensorType, whether it is selected or
 * enabled, and the command to run on selection. Each setter stores its value through the base
 * SetProperty.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A sensor that can be chosen as a preferred sensor.
/// </summary>
public class SenseSensorSelectionCell : BaseCell
{
    private SensorType _sensorType;
    public SensorType SensorType { get => _sensorType; set => SetProperty(ref _sensorType, value); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

    /// <summary>
    /// The setter only stores the command; nothing here checks IsEnabled before the command runs.
    /// </summary>
    private ICommand _commandOnSelect;
    public ICommand CommandOnSelect { get => _commandOnSelect; set => SetProperty(ref _commandOnSelect, value); }

    private bool _isEnabled;
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
}
