/*
 * Builds the concrete device object for an SDK device record, choosing the class by the record's
 * device type: Waves, Sense or HealthboxGo. The constructor stores the injected services once.
 * Each CreateDeviceFor call passes those same instances, plus the record, connectivity and origin,
 * to the new device, so every device it creates shares one set of services. An analytics event is
 * recorded before the type is checked, so an unsupported type is still tracked before the call
 * throws.
 */
using Prism.Events;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using IConnectivityManager = Ixdalin.Mobile.Sense.Logic.Managers.Interfaces.IConnectivityManager;
using IReportManager = Ixdalin.Mobile.Sense.Logic.Managers.Interfaces.IReportManager;
using ISettingsManager = Ixdalin.Mobile.Core.Logic.Managers.ISettingsManager;

namespace Ixdalin.Mobile.Sense.Logic.Managers.Devices;

/// <summary>
/// Stateless apart from the stored dependencies, so one instance can create any number of devices.
/// </summary>
public class DeviceFactory : IDeviceFactory
{
    #region Fields

    /// <summary>
    /// Apart from the analytics logger, these services are not used by the factory itself; they are
    /// only handed on to each device it constructs.
    /// </summary>
    private readonly IUnitsManager _unitsManager;
    private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
    private readonly IEventAggregator _eventAggregator;
    private readonly IDeviceService _deviceService;
    private readonly IDataService _dataService;
    private readonly IDeviceRepository _deviceRepository;
    private readonly ISettingsManager _settingsManager;
    private readonly IReportManager _reportManager;
    private readonly IUserManager _userManager;
    private readonly IConnectivityManager _connectivityManager;
    private readonly IHttpClientFactory _clientFactory;
    private readonly IAiTipsService _tipsService;
    private readonly ILogger _logger;

    private readonly IAnalyticsLogger _analyticsLogger;

    #endregion

    #region Constructors

    /// <summary>
    /// The constructor only stores what it is given and checks nothing for null.
    /// </summary>
    public DeviceFactory(IUnitsManager unitsManager, 
        ILocalConnectionInfoRepository localConnectionInfoRepository,
        IEventAggregator eventAggregator,
        IDeviceService deviceService,
        IDataService dataService,
        IDeviceRepository deviceRepository,
        ISettingsManager settingsManager,
        IReportManager reportManager,
        IUserManager userManager,
        IConnectivityManager connectivityManager,
        IHttpClientFactory clientFactory,
        IAiTipsService tipsService,
        ILogger logger, IAnalyticsLogger analyticsLogger)
    {
        _unitsManager = unitsManager;
        _localConnectionInfoRepository = localConnectionInfoRepository;
        _eventAggregator = eventAggregator;
        _deviceService = deviceService;
        _dataService = dataService;
        _deviceRepository = deviceRepository;
        _settingsManager = settingsManager;
        _reportManager = reportManager;
        _userManager = userManager;
        _connectivityManager = connectivityManager;
        _clientFactory = clientFactory;
        _tipsService = tipsService;
        _logger = logger;
        _analyticsLogger = analyticsLogger;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Only Waves, Sense and HealthBoxGo are supported; any other type throws
    /// NotSupportedException, so new product types need a case here.
    /// </summary>
    public IDevice CreateDeviceFor(Sdk.Core.Models.Device device, DeviceConnectivityEnum connectivity, DeviceOriginEnum origin)
    {
        // The information string joins the device type, serial number, origin and current UTC time
        // with " - ", so two calls for the same device still produce different entries.
        _analyticsLogger.TrackEvent("Creating devices in CreateDeviceFor", new Dictionary<string, object>()
        {
            {"Information", $"{device.DeviceType} - {device.SerialNumber} - {origin} - {DateTime.UtcNow}" }
        });

        switch (device.DeviceType)
        {
            case DeviceType.Waves:
                // WavesDevice takes origin third and its services in its own order, which differs
                // from the other two device classes. All arguments are positional, so any change
                // to a device constructor's parameter order must be matched here.
                return new WavesDevice(device, connectivity, origin, _unitsManager, _localConnectionInfoRepository, 
                    _eventAggregator, _deviceService, _dataService, _deviceRepository, _settingsManager, _userManager, _reportManager, _connectivityManager, _clientFactory, _tipsService, _logger);
            case DeviceType.Sense:
                // SenseDevice and HealthboxGoDevice take the same parameter order, with origin
                // fourth.
                return new SenseDevice(device, connectivity, _localConnectionInfoRepository, origin, _deviceRepository, _reportManager, _settingsManager, _eventAggregator,  _userManager, _deviceService,  _unitsManager, _dataService, _connectivityManager, _clientFactory, _tipsService, _logger);
            case DeviceType.HealthBoxGo:
                return new HealthboxGoDevice(device, connectivity, _localConnectionInfoRepository, origin, _deviceRepository,  _reportManager, _settingsManager, _eventAggregator, _userManager, _deviceService, _unitsManager, _dataService, _connectivityManager, _clientFactory, _tipsService, _logger);

            default:
                // Thrown without a message, after the analytics event above has already been sent;
                // callers get an exception, never null.
                throw new NotSupportedException();
        }
    }

    #endregion
}
