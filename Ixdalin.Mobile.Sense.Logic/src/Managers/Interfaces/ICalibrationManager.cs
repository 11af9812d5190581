using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

/// <summary>
/// Device calibration: start it, poll its status, or listen for updates.
/// </summary>
public interface ICalibrationManager
{
    /// <summary>
    /// Starts and auto references features, including fanflow calibration/reference
    /// </summary>
    /// <returns></returns>
    Task<Response<CalibrationState>> StartDeviceCalibrationFlow();

    /// <summary>
    /// Gets calibration status
    /// </summary>
    /// <returns></returns>
    Task<Response<CalibrationResult>> GetCalibrationStatusAsync();

    /// <summary>
    /// start listening to calibration state changes
    /// </summary>
    /// <param name="cancellationToken"></param>
    void StartListeningForCalibrationUpdates(CancellationToken cancellationToken);
}
