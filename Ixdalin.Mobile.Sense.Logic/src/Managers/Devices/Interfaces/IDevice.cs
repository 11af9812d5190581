using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

/// <summary>
/// One working device, grouping all per-device managers behind a single object so callers never
/// build managers themselves.
/// </summary>
public interface IDevice
{
    Guid Id { get; }

    /// <summary>
    /// Gets the Ixdalin device
    /// </summary>
    Device Device { get; }

    /// <summary>
    /// The cached name and icon are settable so the UI can show them without a call to the device.
    /// </summary>
    string? CachedDeviceName { get; set; }
    string? CachedDeviceIcon { get; set; }

    /// <summary>
    /// Gets or sets the connected network SSID
    /// </summary>
    string? NetworkSsid { get; set; }

    /// <summary>
    /// Gets or sets the connectivity for this device
    /// </summary>
    DeviceConnectivityEnum Connectivity { get; set; }

    /// <summary>
    /// Gets or sets the local connectivity (Local API v2)
    /// </summary>
    LocalConnectivityEnum LocalConnectivity { get; set; }

    /// <summary>
    /// Gets or sets the origin of the device
    /// </summary>
    DeviceOriginEnum Origin { get; set; }

    /// <summary>
    /// Gets the authorisation manager to manage authorisation matters for this device
    /// </summary>
    IAuthorisationManager AuthorisationManager { get; }

    /// <summary>
    /// Gets the configuration manager to manage configuration matters for this device
    /// </summary>
    IConfigurationManager ConfigurationManager { get; }

    /// <summary>
    /// Gets the calibration manager to manage calibration matters for this device
    /// </summary>
    ICalibrationManager CalibrationManager { get; }

    /// <summary>
    /// Gets the Wifi linking manager to manage linking the device to a home network
    /// </summary>
    IWifiLinkingManager WifiLinkingManager { get; }

    /// <summary>
    /// Gets the device linking manager to manage linking/unlinking the device to an account
    /// </summary>
    IDeviceLinkingManager DeviceLinkingManager { get; }

    /// <summary>
    /// Gets the dashboard manager to manage dashboard matters for this device
    /// </summary>
    IDashboardManager DashboardManager { get; }

    /// <summary>
    /// Gets the installation details manager for the device
    /// </summary>
    IInstallationDetailsManager InstallationDetailsManager { get; }

    /// <summary>
    /// Gets the error manager for the device
    /// </summary>
    IErrorManager ErrorManager { get; }

    /// <summary>
    /// Gets the Wifi Configuration manager to manage wifi configuration matters for this device
    /// </summary>
    IWifiConfigurationManager WifiConfigurationManager { get; }

    /// <summary>
    /// Gets the visualization manager to manage visualization matters for this device
    /// </summary>
    IVisualisationManager VisualisationManager { get; }

    /// <summary>
    /// Gets the ventilation setup manager to manage ventilation setup for this device
    /// </summary>
    IVentilationSetupManager VentilationSetupManager { get; }

    /// <summary>
    /// Gets the identification manager to manage identification matters for this device
    /// </summary>
    IIdentificationManager IdentificationManager { get; }
}
