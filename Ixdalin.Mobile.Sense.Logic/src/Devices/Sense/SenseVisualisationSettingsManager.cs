/*
 * Exposes the preferred-sensor, dark-mode and display-feedback settings of one Sense device behind
 * a single object that implements all four manager interfaces. The constructor builds one
 * sub-manager per concern from the same device, connection repository, HTTP client factory and
 * logger. Every public method forwards to the matching sub-manager and returns its task unchanged,
 * with no error handling or state of its own.
 */
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense;

internal class SenseVisualisationSettingsManager : IVisualisationManager, ISenseDarkModeManager, ISensePreferredSensorManager, ISenseDisplayFeedbackManager
{
    private readonly ISensePreferredSensorManager _preferredSensorManager;
    private readonly ISenseDarkModeManager _darkModeManager;
    private readonly ISenseDisplayFeedbackManager _displayFeedbackManager;

    /// <summary>
    /// The three sub-managers share these arguments but are independent; none of them calls
    /// another.
    /// </summary>
    internal SenseVisualisationSettingsManager(Device device,
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IHttpClientFactory clientFactory,
        ILogger logger)
    {
        _preferredSensorManager = new SensePreferredSensorManager(device, localConnectionInfoRepository, clientFactory, logger);
        _darkModeManager = new SenseDarkModeManager(device, localConnectionInfoRepository, clientFactory, logger);
        _displayFeedbackManager = new SenseDisplayFeedbackManager(device, localConnectionInfoRepository, clientFactory, logger);
    }

    /// <summary>
    /// The sub-manager's task is returned directly instead of being awaited, so results reach the
    /// caller exactly as the sub-manager produces them.
    /// </summary>
    public Task<Response<ComfortIndexSettingsResponse>> GetComfortIndexSettingsAsync()
    {
        return _preferredSensorManager.GetComfortIndexSettingsAsync();
    }

    public Task<Response> UpdateComfortIndexSettingsAsync(ComfortIndexSettingsResponse comfortIndexSettings)
    {
        return _preferredSensorManager.UpdateComfortIndexSettingsAsync(comfortIndexSettings);
    }

    public Task<Response<ManualDecisionSettingsResponse>> GetManualDecisionSettings()
    {
        return _preferredSensorManager.GetManualDecisionSettings();
    }

    public Task<Response> SetManualDecisionSettings(ManualDecisionSettingsResponse response)
    {
        return _preferredSensorManager.SetManualDecisionSettings(response);
    }

    /// <summary>
    /// Dark-mode calls go to the SenseDarkModeManager built in the constructor.
    /// </summary>
    public Task<Response<ESPDarkModeSettings>> GetDarkModeSettingsAsync()
    {
        return _darkModeManager.GetDarkModeSettingsAsync();
    }

    public Task<Response> UpdateDarkModeSettingsAsync(ESPDarkModeSettings darkModeSettings)
    {
        return _darkModeManager.UpdateDarkModeSettingsAsync(darkModeSettings);
    }

    /// <summary>
    /// LED feedback calls go to the SenseDisplayFeedbackManager built in the constructor.
    /// </summary>
    public Task<Response<LedFeedbackSettingsResponse>> GetLedFeedbackSettingsAsync()
    {
        return _displayFeedbackManager.GetLedFeedbackSettingsAsync();
    }

    public Task<Response> UpdateLedFeedbackSettingsAsync(LedFeedbackSettingsResponse ledFeedbackSettingsResponse)
    {
        return _displayFeedbackManager.UpdateLedFeedbackSettingsAsync(ledFeedbackSettingsResponse);
    }
}
