/*
 * Combines the configuration, preferred sensor and dark mode managers for a Sense device. It adds
 * reading the installation details and editing them in a local cached copy.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

/// <remarks>
///     Only exposed to the logic layer through <see cref="ILogicCreationFactory" />.
///     Use this component through <see cref="IViewModelFactory" />.
/// </remarks>
public interface
    ISenseConfigurationManager : IConfigurationManager, ISensePreferredSensorManager, ISenseDarkModeManager
{
    Task<Response<bool>> GetConfigurationStateAsync();
    Task<Response<SenseInstallationDetails>> GetSenseInstallationDetailsAsync();

    /// <summary>
    /// The two UpdateCached methods are synchronous and return nothing.
    /// UpdateSenseInstallationDetailsWithCachedDetailsAsync is the asynchronous step named for
    /// pushing the cached details, so it belongs after those edits.
    /// </summary>
    SenseInstallationDetails GetCachedSenseInstallationDetails();

    void UpdateCachedSenseInstallationDetailsWithZoneType(BuildingType buildingType, RoomType roomType);

    void UpdateCachedSenseInstallationDetailsWithZoneDetails(int zoneSize, int occupation, bool ventilationPossible);

    Task<Response> UpdateSenseInstallationDetailsWithCachedDetailsAsync();

    void FinishConfiguration();
}
