using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using IxdalinDevice = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves
{
    /// <summary>
    /// Contains the high-level logic that applies to the waves device
    /// </summary>
    public class WavesDevice : IDevice
    {
        /// <summary> The unique id of this device </summary>
        public Guid Id { get; }

        /// <summary> The device data itself </summary>
        public IxdalinDevice Device { get; }

        /// <summary>
        /// Name and icon kept locally so the device can be shown before the cloud or local link
        /// answers.
        /// </summary>
        public string CachedDeviceName { get; set; }
        public string CachedDeviceIcon { get; set; }
        public string NetworkSsid { get; set; }
        /// <summary>
        /// Cloud and local connectivity are tracked separately; a device can be reachable by one
        /// and not the other.
        /// </summary>
        public DeviceConnectivityEnum Connectivity { get; set; }
        public LocalConnectivityEnum LocalConnectivity { get; set; }
        public DeviceOriginEnum Origin { get; set; }

        public IAuthorisationManager AuthorisationManager { get; }
        public IConfigurationManager ConfigurationManager { get; }
        public ICalibrationManager CalibrationManager { get; }
        public IWifiLinkingManager WifiLinkingManager { get; }
        public IDeviceLinkingManager DeviceLinkingManager { get; }
        public IDashboardManager DashboardManager { get; }
        public IInstallationDetailsManager InstallationDetailsManager { get; }
        public IErrorManager ErrorManager { get; }
        public IWifiConfigurationManager WifiConfigurationManager { get; }
        /// <summary>
        /// Throws on every read, so callers must not probe this property to test for support; this
        /// device type has no visualisation manager.
        /// </summary>
        public IVisualisationManager VisualisationManager => throw new NotSupportedException($"{typeof(WavesDevice)} does not support an instance of {typeof(IVisualisationManager)}");
        public IVentilationSetupManager VentilationSetupManager { get; }
        public IIdentificationManager IdentificationManager { get; }
    }
}
