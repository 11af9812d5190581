/*
 * Represents one Sense device behind the IDevice interface by pairing the device record with
 * per-feature managers, each built once in the constructor for that device. The constructor
 * forwards its repositories, services, factory and logger into those managers and keeps none of
 * them itself, so callers reach device features only through the manager properties. Connectivity,
 * origin, cached name and icon, network SSID and local connectivity are plain settable state that
 * callers update after construction.
 */
using System;
using System.Net.Http;

using Prism.Events;

using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;

using Ixdalin.Mobile.Core.Logic.Managers;

using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Generic;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense
{
    internal class SenseDevice : Managers.Devices.Interfaces.IDevice
    {
        /// <summary>
        /// Each dependency goes straight into the managers created below; no field keeps them.
        /// </summary>
        internal SenseDevice(Sdk.Core.Models.Device device,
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
            Device = device;
            // Id copies device.DeviceId once; both properties are get-only, so they cannot drift
            // apart.
            Id = device.DeviceId;
            Connectivity = connectivity;
            Origin = origin;

            // One constellation manager is created and handed to the configuration, dashboard and
            // installation-details managers, so any state it keeps is shared by all three.
            ESPConstellationManager constellationManager = new ESPConstellationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            AuthorisationManager = new ESPAuthorisationManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            ConfigurationManager = new SenseConfigurationManager(device, localConnectionInfoRepository, constellationManager, reportManager, settingsManager, eventAggregator, userManager, unitsManager, clientFactory, logger, deviceService);
            WifiLinkingManager = new ESPWifiLinkingManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
            // The Wi-Fi configuration manager also takes the device service, unlike the Wi-Fi
            // linking manager built just above.
            WifiConfigurationManager = new WifiConfigurationManager(device.DeviceId, localConnectionInfoRepository, deviceService, clientFactory, logger);
            DeviceLinkingManager = new DeviceLinkingManager(device, localConnectionInfoRepository, deviceService, deviceRepository, eventAggregator, logger);
            DashboardManager = new DashboardManager(device, localConnectionInfoRepository, dataService, deviceService, constellationManager, clientFactory, tipsService, logger);
            InstallationDetailsManager = new SenseInstallationDetailsManager(device.DeviceId, deviceService, localConnectionInfoRepository, unitsManager, constellationManager, connectivityManager, clientFactory, logger);
            VisualisationManager = new SenseVisualisationSettingsManager(device, localConnectionInfoRepository, clientFactory, logger);
            // The identification manager gets no connection repository; it addresses the device by
            // its IP address, or by the access-point address.
            IdentificationManager = new SenseIdentificationManager(device, clientFactory, logger);
            ErrorManager = new ErrorManager(device.DeviceId, localConnectionInfoRepository, clientFactory, logger);
        }

        public Guid Id { get; }
        public Sdk.Core.Models.Device Device { get; }
        /// <summary>
        /// CachedDeviceName, CachedDeviceIcon, NetworkSsid and LocalConnectivity are never set in
        /// the constructor, so they start as null or the enum default until a caller assigns them.
        /// </summary>
        public string CachedDeviceName { get; set; }

        public string CachedDeviceIcon { get; set; }

        public string NetworkSsid { get; set; }

        /// <summary>
        /// Connectivity and Origin get their first values from the constructor but stay settable.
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
        public IVisualisationManager VisualisationManager { get; }
        /// <summary>
        /// Reading this property throws NotSupportedException each time, so code handling devices
        /// of several kinds must not read it for a SenseDevice.
        /// </summary>
        public IVentilationSetupManager VentilationSetupManager => throw new NotSupportedException($"{typeof(SenseDevice)} does not support an instance of {typeof(IVentilationSetupManager)}");
        public IIdentificationManager IdentificationManager { get; }
    }
}
