/*
 * Gives one HealthboxGo device a fixed set of managers, all built once in the constructor from the
 * shared services it receives. A single constellation manager is passed to the configuration,
 * dashboard and installation-details managers, so those three work with the same instance. A
 * delegate that builds a HealthboxGo service from a local connection is handed to the dashboard
 * and ventilation-setup managers, which call it whenever they need a service. Manager properties
 * are get-only; the name, icon, SSID and connectivity values stay writable for callers to update.
 */
using System;
using System.Net.Http;

using Prism.Events;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

using Ixdalin.Mobile.Core.Logic.Managers;

using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Generic;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo
{
    /// <summary>
    /// Bundles the managers for one HealthboxGo device; the ventilation managers talk to it through
    /// its HealthboxGo service, and identification works as on a Sense.
    /// </summary>
    internal class HealthboxGoDevice : Managers.Devices.Interfaces.IDevice
    {
        internal HealthboxGoDevice(Sdk.Core.Models.Device device,
            DeviceConnectivityEnum connectivity,
            ILocalConnectionInfoRepository localConnectionInfoRepository,
            DeviceOriginEnum origin,
            IDeviceRepository deviceRepository,
            IReportManager reportManager,
            ISettingsManager settingsManager,
            IEventAggregator eventAggregator,
            IUserManager userManager,
            IDeviceService deviceService,
            IUnitsManager unitsManager,
            IDataService dataService,
            IConnectivityManager connectivityManager,
            IHttpClientFactory clientFactory,
            IAiTipsService tipsService,
            ILogger logger)
        {
            // Id copies device.DeviceId, the Guid that most managers below receive in place of the
            // whole device.
            Device = device;
            Id = device.DeviceId;
            Connectivity = connectivity;
            Origin = origin;

            // Created once here and shared. Building one per manager would give each manager its
            // own instance.
            ESPConstellationManager constellationManager = new ESPConstellationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            // Nothing is created yet; each call of the delegate with a connection builds a new
            // HealthboxGo service, typed as the generic ventilation service the shared managers
            // expect.
            Func<SecuredLocalConnectionInfo, IVentilationService> createVentilationService = connection => clientFactory.CreateHealthboxGoServiceFor(connection);
            // This manager, like the Wi-Fi and error managers, gets only the device id and the
            // repository, so it looks up the connection itself when it runs.
            AuthorisationManager = new ESPAuthorisationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            ConfigurationManager = new HealthboxGoConfigurationManager(device, localConnectionInfoRepository, constellationManager, eventAggregator, clientFactory, logger, deviceService);
            WifiLinkingManager = new ESPWifiLinkingManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            WifiConfigurationManager = new WifiConfigurationManager(device.DeviceId, localConnectionInfoRepository, deviceService, clientFactory, logger);
            // This manager takes the whole device, the device repository and the event aggregator,
            // unlike the id-only managers around it.
            DeviceLinkingManager = new DeviceLinkingManager(device, localConnectionInfoRepository, deviceService, deviceRepository, eventAggregator, logger);
            DashboardManager = new VentilationDashboardManager(device, localConnectionInfoRepository, dataService, deviceService, constellationManager, clientFactory, tipsService, logger, createVentilationService);
            // Built as the HealthboxGo subclass, so callers that cast this property to
            // IHealthboxGoInstallationDetailsManager can read the device-specific details.
            InstallationDetailsManager = new HealthboxGoInstallationDetailsManager(device.DeviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger);
            VentilationSetupManager = new HealthboxGoVentilationSetupManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger, createVentilationService);
            // Identification reuses the Sense manager and gets no local connection repository.
            IdentificationManager = new SenseIdentificationManager(device, clientFactory, logger);
            ErrorManager = new ErrorManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
        }

        public Guid Id { get; }
        public Sdk.Core.Models.Device Device { get; }
        /// <summary>
        /// The constructor leaves the cached name, icon and SSID null until a caller sets them.
        /// </summary>
        public string CachedDeviceName { get; set; }
        public string CachedDeviceIcon { get; set; }
        public string NetworkSsid { get; set; }
        public DeviceConnectivityEnum Connectivity { get; set; }
        /// <summary>
        /// LocalConnectivity is not set in the constructor and starts at the enum's default value.
        /// </summary>
        public LocalConnectivityEnum LocalConnectivity { get; set; }
        public DeviceOriginEnum Origin { get; set; }

        public IAuthorisationManager AuthorisationManager { get; }
        public IConfigurationManager ConfigurationManager { get; }
        /// <summary>
        /// This device type is not calibrated by the app, so this stays null.
        /// </summary>
        public ICalibrationManager CalibrationManager { get; }
        public IWifiLinkingManager WifiLinkingManager { get; }
        public IDeviceLinkingManager DeviceLinkingManager { get; }
        public IDashboardManager DashboardManager { get; }
        public IInstallationDetailsManager InstallationDetailsManager { get; }
        public IErrorManager ErrorManager { get; }
        public IWifiConfigurationManager WifiConfigurationManager { get; }
        /// <summary>
        /// Throws on every read, so code that reads every manager property, such as a loop or a
        /// serializer, fails on this device type.
        /// </summary>
        public IVisualisationManager VisualisationManager => throw new NotSupportedException($"{typeof(HealthboxGoDevice)} does not support an instance of {typeof(IVisualisationManager)}");
        public IVentilationSetupManager VentilationSetupManager { get; }
        public IIdentificationManager IdentificationManager { get; }
    }
}
