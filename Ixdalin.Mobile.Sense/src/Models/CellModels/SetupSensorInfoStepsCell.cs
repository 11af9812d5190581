using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The value ranges of one sensor, shown as coloured steps.
/// </summary>
public class SetupSensorInfoStepsCell : BaseCell
{
    private SensorInfo _sensorInfo;
    public SensorInfo SensorInfo { get => _sensorInfo; set => SetProperty(ref _sensorInfo, value); }
}
