/*
 * Assembles a Waves device: it stores the device's identity, connectivity and origin, then builds
 * all of its managers at once in the constructor. Each manager gets the repository, client
 * factory, logger and services it needs. The ventilation dashboard and ventilation setup managers
 * receive one shared factory delegate that creates a Waves service for any given connection. The
 * name, icon, SSID and local connectivity properties are plain settable state that this class
 * never writes itself. VisualisationManager is not supported, and reading it always throws.
 */
using System.Net.Http;
using Prism.Events;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Generic;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using IxdalinDevice = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Waves
{
    /// <summary>
    /// Contains the high-level logic that applies to the waves device
    /// </summary>
    public class WavesDevice : IDevice
    {
        /// <summary>
        /// Builds every manager of the device once; the constellation manager is shared by the
        /// configuration, dashboard and installation details managers, and the ventilation managers
        /// talk to the device through its Waves service.
        /// </summary>
        internal WavesDevice(IxdalinDevice device,
            DeviceConnectivityEnum connectivity,
            DeviceOriginEnum origin,
            IUnitsManager unitsManager,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            IEventAggregator eventAggregator,
            IDeviceService deviceService,
            IDataService dataService,
            IDeviceRepository deviceRepository,
            ISettingsManager settingsManager,
            IUserManager userManager,
            IReportManager reportManager,
            IConnectivityManager connectivityManager,
            IHttpClientFactory clientFactory,
            IAiTipsService tipsService,
            ILogger logger)
        {
            // Id copies device.DeviceId once; it does not follow later changes to the Device
            // object.
            Device = device;
            Id = device.DeviceId;
            Connectivity = connectivity;
            Origin = origin;

            // Kept as a local variable rather than exposed as a property; the single instance is
            // passed to three managers, so they all use the same object.
            ESPConstellationManager constellationManager = new ESPConstellationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            // Defers creating the service until a manager has a connection in hand; each call to
            // the delegate asks the client factory for a new Waves service for that connection.
            Func<Sdk.VentilationControl.Models.SecuredLocalConnectionInfo, IVentilationService> createVentilationService = connection => clientFactory.CreateWavesServiceFor(connection);
            // The ESP managers here, and ErrorManager further down, get only the device id rather
            // than the whole Device object.
            AuthorisationManager = new ESPAuthorisationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            ConfigurationManager = new WavesConfigurationManager(device, localConnectionInfoRepository, eventAggregator, unitsManager, constellationManager, reportManager, settingsManager, userManager, clientFactory, logger, deviceService);
            CalibrationManager = new WavesCalibrationManager(device, localConnectionInfoRepository, eventAggregator, unitsManager, reportManager, clientFactory, logger);
            WifiLinkingManager = new ESPWifiLinkingManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            WifiConfigurationManager = new WifiConfigurationManager(device.DeviceId, localConnectionInfoRepository, deviceService, clientFactory, logger);
            DeviceLinkingManager = new DeviceLinkingManager(device, localConnectionInfoRepository, deviceService, deviceRepository, eventAggregator, logger);
            // The dashboard exposed for Waves is VentilationDashboardManager rather than the plain
            // DashboardManager, and it is the one manager besides setup that takes the service
            // delegate.
            DashboardManager = new VentilationDashboardManager(device, localConnectionInfoRepository, dataService, deviceService, constellationManager, clientFactory, tipsService, logger, createVentilationService);
            InstallationDetailsManager = new WavesInstallationDetailsManager(device.DeviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger);
            ErrorManager = new ErrorManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            // Receives the client factory as well as the delegate, because its Waves-only calls
            // build the service directly from the factory.
            VentilationSetupManager = new WavesVentilationSetupManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger, createVentilationService);
        }

        /// <summary> The unique id of this device </summary>
        public Guid Id { get; }

        /// <summary> The device data itself </summary>
        public IxdalinDevice Device { get; }

        public string CachedDeviceName { get; set; }
        public string CachedDeviceIcon { get; set; }
        public string NetworkSsid { get; set; }
        /// <summary>
        /// Initialised from the constructor argument but publicly settable, so its value can change
        /// after construction.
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
        /// The property is expression-bodied, so every read throws NotSupportedException; callers
        /// must not even read it for a null check.
        /// </summary>
        public IVisualisationManager VisualisationManager => throw new NotSupportedException($"{typeof(WavesDevice)} does not support an instance of {typeof(IVisualisationManager)}");
        public IVentilationSetupManager VentilationSetupManager { get; }
        public IIdentificationManager IdentificationManager { get; }
    }
}
