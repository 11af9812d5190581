using System.Collections.Generic;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Common ventilation services.
    /// </summary>
    public interface IVentilationService
    {
        /// <summary>
        /// Set the boost mode.
        /// </summary>
        Task SetBoostSettingsAsync(BoostRequest boostRequest);

        /// <summary>
        /// Set the nominal.
        /// </summary>
        Task SetNominalFlowRateAsync(double absNominal);

        /// <summary>
        /// Get the nominal.
        /// </summary>
        /// <returns><see cref="double"/></returns>
        Task<double> GetNominalFlowRateAsync();

        /// <summary>
        /// Get the silent settings.
        /// </summary>
        /// <returns><see cref="SilentSettings"/>.</returns>
        Task<SilentSettings> GetSilentSettingsAsync();

        /// <summary>
        /// Enable/Disable silent mode.
        /// </summary>
        Task SetSilentSettingsAsync(SilentSettings silent);
        /// <summary>
        /// Set the CO2 max value required. This is were the demand mode starts.
        /// </summary>
        /// <param name="maxCo2">CO2 max value.</param>
        Task SetCo2MaxValueAsync(int maxCo2);

        /// <summary>
        /// Gets the nominal
        /// </summary>
        Task<double> GetNominalAsync();

        /// <summary>
        /// Get the minimum
        /// </summary>
        /// <returns>An awaitable Task``.</returns>
        Task<double> GetMinimumAsync();

        /// <summary>
        /// Get the minimum flow rate percentage.
        /// </summary>
        Task<double> GetMinimumFlowRatePercentageAsync();

        /// <summary>
        /// Set the minimum flow rate percentage.
        /// </summary>
        Task SetMinimumFlowRatePercentageAsync(double minimumPercentage);

        /// <summary>
        /// Get the available profiles.
        /// </summary>
        Task<List<ProfileResponse>> GetAvailableProfilesAsync();

        /// <summary>
        /// Set the profile.
        /// </summary>
        Task SetProfileAsync(int profile);

        /// <summary>
        /// Get the profile.
        /// </summary>
        Task<int> GetProfileNumberAsync();

        /// <summary>
        /// Get the boost settings.
        /// </summary>
        Task<BoostResponse> GetBoostSettingsAsync();

        /// <summary>
        /// Set the stopflow decision control on/off.
        /// </summary>
        Task SetStopFlowDecisionControl(bool enable);

        /// <summary>
        /// Get the current stop flow decision control status.
        /// </summary>
        Task<bool> GetStopFlowDecisionControlStatus();

        /// <summary>
        /// Get the CO2 values on this module.
        /// </summary>
        Task<Co2Settings> GetCo2ValuesAsync();

        /// <summary>
        /// Gets the default nominal values for all room types. These are the default values for speed 2.
        /// </summary>
        Task<Dictionary<RoomType, int>> GetDefaultNominalResponseAsync();
    }
}
