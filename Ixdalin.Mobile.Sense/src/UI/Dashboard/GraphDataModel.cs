/*
 * Holds one sensor's history series for a dashboard graph; HistoryGraphsViewModel builds one per
 * sensor type and takes the name and description from the matching SensorInfo.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public class GraphDataModel
{
    #region Public Properties

    public SensorType SensorType { get; set; }

    public string Name { get; set; } = string.Empty;

    public string Description { get; set; }

    public SensorInfo SensorInfo { get; set; }

    public List<DeviceGraphDataPoint> Entries { get; set; }

    public DeviceType DeviceType { get; set; }

    public float CurrentValue { get; set; }

    #endregion
}
