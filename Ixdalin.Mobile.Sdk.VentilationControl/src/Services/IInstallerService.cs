using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services
{
    /// <summary>
    /// Everything you need for the installer page.
    /// </summary>
    public interface IInstallerService
    {
        /// <summary>
        /// Live data.
        /// </summary>
        /// <returns>Current live data values.</returns>
        Task<LiveConstellationResponse> GetLiveDataAsync();

        /// <summary>
        /// Get the live constellation values.
        /// </summary>
        /// <returns>Live constellation values.</returns>
        Task<LiveConstellationValues> GetLiveWavesConstellationValues();

        /// <summary>
        /// Get the live constellation values.
        /// </summary>
        /// <returns>Live constellation values.</returns>
        Task<LiveConstellationValues> GetLiveHealthboxGoConstellationValues();

        /// <summary>
        /// Get the live constellation values.
        /// </summary>
        /// <returns>Live constellation values.</returns>
        Task<LiveConstellationValues> GetLiveSenseConstellationValues();
    }
}
