/*
 * Holds the bindable state of the preferred-sensor choice: a title and subtitle, the selectable
 * sensor cells, a comfort-index flag with its command, and an enabled flag. Each setter stores its
 * value through the base SetProperty.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The choice of the sensors the device bases its decisions on, or the comfort index instead.
/// </summary>
public class SensePreferredSensorsCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }

    /// <summary>
    /// List&lt;T&gt; raises no collection-change events, so adding to or removing from the current
    /// list is not signalled by this cell; only assigning a list goes through SetProperty.
    /// </summary>
    private List<SenseSensorSelectionCell> _sensors;
    public List<SenseSensorSelectionCell> Sensors { get => _sensors; set => SetProperty(ref _sensors, value); }

    /// <summary>
    /// Nothing in this class keeps this flag consistent with the IsSelected values of the sensor
    /// cells; whoever sets them must do so.
    /// </summary>
    private bool _isComfortIndexSelected;
    public bool IsComfortIndexSelected { get => _isComfortIndexSelected; set => SetProperty(ref _isComfortIndexSelected, value); }

    private ICommand _commandComfortIndexSelected;
    public ICommand CommandComfortIndexSelected { get => _commandComfortIndexSelected; set => SetProperty(ref _commandComfortIndexSelected, value); }

    /// <summary>
    /// Kept apart from each SenseSensorSelectionCell.IsEnabled; setting this flag does not change
    /// theirs.
    /// </summary>
    private bool _isEnabled;
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
}
