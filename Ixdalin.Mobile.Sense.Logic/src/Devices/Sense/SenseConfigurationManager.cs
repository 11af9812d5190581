/*
 * Runs the setup of one device during installation. It talks to the device over the device's local
 * connection to read and clear errors and to read or write installation details. It also copies
 * each configuration choice into the active setup report held by the report manager. Settings that
 * apply to the whole constellation go to the constellation manager, and sensor and dark mode
 * settings go to two helper managers built in the constructor. Installation details are staged in
 * a cached object: the zone update methods change it, and
 * UpdateSenseInstallationDetailsWithCachedDetailsAsync later writes it to the device.
 * StartConfiguringDevice creates the report that the later steps edit, and FinishConfiguration
 * completes that report and queues it.
 */
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Data.DataBuilders;
using Ixdalin.Mobile.Sense.Logic.Devices.Internal.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Report;
using Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Mobile.Sdk.IotData.Services;
using Ixdalin.Mobile.Core.Logic;
using Ixdalin.Mobile.Core.Logic.Managers;
using IUserManager = Ixdalin.Mobile.Sense.Logic.Managers.IUserManager;
using IUnitsManager = Ixdalin.Mobile.Sense.Logic.Managers.IUnitsManager;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense;

internal class SenseConfigurationManager : ISenseConfigurationManager
{
	private readonly ILocalConnectionInfoRepository _localConnectionInfoRepository;
	private readonly IHttpClientFactory _clientFactory;
	private readonly IConstellationManager _constellationManager;
	private readonly IReportManager _reportManager;
	private readonly ISettingsManager _settingsManager;
	private readonly IUserManager _userManager;
	private readonly IEventAggregator _eventAggregator;
	private readonly IUnitsManager _unitsManager;
	private readonly ILogger _logger;
	private readonly IDeviceService _deviceService;
	private readonly ISensePreferredSensorManager _preferredSensorManager;
	private readonly ISenseDarkModeManager _darkModeManager;
	/// <summary>
	/// The device this instance configures. Its DeviceId selects the local connection on every
	/// device call, and its firmware, MAC, serial and warranty values seed the setup report.
	/// </summary>
	private readonly Device _device;
	/// <summary>
	/// Firmware versions at or below this one get the error filtering in the polling loop; the
	/// comparison uses System.Version ordering.
	/// </summary>
	private Version SenseFirmwareVersionForIgnoringErrors => new Version("1.0.1");
	/// <summary>
	/// A new list is built on each read. The polling loop removes every critical error whose code
	/// appears in it.
	/// </summary>
	private List<int> ErrorsToIgnore => new List<int> ();
	/// <summary>
	/// Starts as an empty instance, so values that were never fetched or set keep their defaults
	/// until GetSenseInstallationDetailsAsync replaces the instance or the update methods change
	/// its fields.
	/// </summary>
	private SenseInstallationDetails _cachedSenseInstallationDetails = new SenseInstallationDetails();

	internal SenseConfigurationManager (Device device, ILocalConnectionInfoRepository localConnectionInfoRepository,
									  IConstellationManager constellationManager, IReportManager reportManager,
									  ISettingsManager settingsManager,
									  IEventAggregator eventAggregator, IUserManager userManager,
									  IUnitsManager unitsManager, IHttpClientFactory clientFactory,
									  ILogger logger, IDeviceService deviceService)
	{
		_device = device;
		_localConnectionInfoRepository = localConnectionInfoRepository;
		_constellationManager = constellationManager;
		_reportManager = reportManager;
		_settingsManager = settingsManager;
		_eventAggregator = eventAggregator;
		_userManager = userManager;
		_unitsManager = unitsManager;
		_clientFactory = clientFactory;
		_logger = logger;
		_deviceService = deviceService;
		// Both helpers receive the same device, connection repository, client factory and logger,
		// so they reach the same device connection that this class uses.
		_preferredSensorManager =
			new SensePreferredSensorManager(device, localConnectionInfoRepository, clientFactory, logger);
		_darkModeManager = new SenseDarkModeManager(device, localConnectionInfoRepository, clientFactory, logger);
	}

	/// <summary>
	/// Looks up the connection on every call instead of holding one, so a connection stored after
	/// construction is still found. Any exception from the device call is logged and returned as an
	/// error response rather than thrown.
	/// </summary>
	public async Task<Response<List<Error>>> CheckForCriticalDeviceErrorsAsync ()
	{
		var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId (_device.DeviceId);

		// With no stored connection info, nothing is sent to the device and the caller gets the
		// NoConnectionInfo error with a null list.
		if (connection == null)
			return new Response<List<Error>> (null, AppErrorConstants.NoConnectionInfo);
		try
		{
			var senseService = _clientFactory.CreateSenseServiceFor (connection);
			var response = await senseService.GetErrorListAsync ().ExecuteBlockingCall().ConfigureAwait (false);

			// Errors of any other severity are dropped, so a successful response with an empty
			// list means the device reported no critical errors.
			var errors = response.Where (e => e.Severity == FailureSeverityEnum.Critical).ToList ();

			return errors.AsResponse();
		}
		catch (Exception ex)
		{
			_logger.LogError (ex);
			return ex.AsErrorResponse<List<Error>> ();
		}
	}

	/// <summary>
	/// Uses the same connection lookup and the same exception handling as
	/// CheckForCriticalDeviceErrorsAsync, but asks the device to clear its error list.
	/// </summary>
	public async Task<Response> ClearDeviceErrorsAsync ()
	{
		var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId (_device.DeviceId);

		if (connection == null)
			return new Response (null, AppErrorConstants.NoConnectionInfo);
		try
		{
			var senseService = _clientFactory.CreateSenseServiceFor (connection);
			var response = await senseService.ClearErrorListAsync ().ExecuteBlockingCall().ConfigureAwait (false);

			return response.AsResponse();
		}
		catch (Exception ex)
		{
			_logger.LogError (ex);
			return ex.AsErrorResponse ();
		}
	}

	public Task<Response<AddressResponse>> GetGlobalConstellationAddressAsync ()
	{
		return _constellationManager.GetGlobalConstellationAddressAsync ();
	}

	public Task<Response<string>> GetGlobalConstellationLegislationCountryCodeAsync ()
	{
		return _constellationManager.GetGlobalConstellationLegislationCountryCodeAsync ();
	}

	/// <summary>
	/// Replaces the active report with a new, unsynced Sense report. The later Update methods and
	/// FinishConfiguration change the report only when it is a SenseReport, so they record nothing
	/// until this runs.
	/// </summary>
	public void StartConfiguringDevice ()
	{
		var report = new SenseReport
		{
			Status = ReportStatusEnum.NotSynced,
			Report = new ReportSenseSetupRequest
			{
				ProductFamily = ((DeviceType.Sense).GetDescription()),
				FirmwareVersion = _device.FirmwareVersion,
				MacAddress = _device.MacAddress,
				SerialNumber = _device.SerialNumber,
				WarrantyNumber = _device.WarrantyNumber
			}
		};

		_reportManager.UpdateActiveReport (report);
	}

	/// <summary>
	/// Starts a background poll and returns at once without awaiting it. The loop runs until the
	/// token is cancelled and publishes DeviceErrorPresent on each pass that finds a critical
	/// error.
	/// </summary>
	public void StartListeningForCriticalDeviceErrors (CancellationToken cancellationToken)
	{
		var errorLoopTask = Task.Factory.StartNew (async () =>
													{
														// The token is checked only here, so cancellation
														// takes effect after the current request and delay
														// have finished.
														while (!cancellationToken.IsCancellationRequested)
														{
															var connection = _localConnectionInfoRepository
																.GetLocalConnectionInfoForId (_device.DeviceId);

															// If the connection is missing on a pass, that pass
															// skips the device call and waits for the next one.
															if (connection != null)
															{
																try
																{
																	var senseService =
																		_clientFactory.CreateSenseServiceFor (connection);

																	var response = await senseService.GetErrorListAsync()
																		.ExecuteBlockingCall().ConfigureAwait (false);

																	var errors = response
																				.Where (e =>
																							e.Severity ==
																							FailureSeverityEnum
																								.Critical)
																			   .ToList ();

																	// Remove the errors for the firmware versions that have a false positive.
																	if (new Version (_device.FirmwareVersion) <= SenseFirmwareVersionForIgnoringErrors)
																	{
																		// Example: "1.0.0" compares at or below the
																		// threshold and is filtered, while "1.2.0" is not.
																		// If FirmwareVersion is null or cannot be parsed,
																		// the Version constructor throws, the catch logs it,
																		// and that pass publishes nothing.
																		errors.RemoveAll (x => ErrorsToIgnore.Contains (x.Code));
																	}

																	if (errors.Any())
																	{
																		// The event carries no payload. It fires again on
																		// every pass while a critical error remains, so
																		// subscribers may receive it repeatedly.
																		_eventAggregator.GetEvent<DeviceErrorPresent>()
																			.Publish();
																	}
																}
																catch (Exception e)
																{
																	// Errors are logged and the loop goes on, so one
																	// failed request does not end the polling.
																	_logger.LogError (e);
																}
															}

															// The delay is not given the token, so a cancelled
															// loop still waits out the full interval before it
															// exits.
															await Task.Delay (ManagerConstants.ErrorPollingDelayInMilliseconds);
														}
													}, TaskCreationOptions.LongRunning);
	}

	/// <summary>
	/// Sets the customer name on the Sense report. An installer's typed client name is used; for
	/// any other role the current user's full name is used.
	/// </summary>
	public void UpdateClientDetails (string clientName)
	{
		var activeReport = _reportManager.GetActiveReport ();

		if (activeReport is SenseReport senseReport)
		{
			var selectedRoleString =
				_settingsManager.GetSettingValue (PreferenceConstants.SelectedRole, string.Empty);
			// If the stored role is empty or cannot be parsed, selectedRole keeps the enum's
			// default value, and that value decides the branch.
			Enum.TryParse (selectedRoleString, out RoleTypeEnum selectedRole);

			if (selectedRole == RoleTypeEnum.Installer)
			{
				senseReport.Report.CustomerName = clientName;
			}
			else
			{
				// When no user is signed in, the customer name stays as it was.
				var currentUser = _userManager.GetCurrentUser ();
				if (currentUser != null)
					senseReport.Report.CustomerName = currentUser.FullName;
			}

			_reportManager.UpdateActiveReport (senseReport);
		}
	}

	/// <summary>
	/// The report is updated only when it is a SenseReport, but the constellation update is sent in
	/// every case.
	/// </summary>
	public Task<Response> UpdateGlobalConstellationAddressAsync (Address address)
	{
		var activeReport = _reportManager.GetActiveReport ();
		if (activeReport is SenseReport senseReport)
		{
			senseReport.Report.InstallationAddress = address;
			_reportManager.UpdateActiveReport (senseReport);
		}

		return _constellationManager.UpdateGlobalConstellationAddressAsync (address);
	}

	public Task<Response> UpdateGlobalConstellationDeviceNameAsync (string name)
	{
		return _constellationManager.UpdateGlobalConstellationDeviceNameAsync (name);
	}

	public Task<Response> UpdateGlobalConstellationIconAsync (string icon)
	{
		return _constellationManager.UpdateGlobalConstellationIconAsync (icon);
	}

	/// <summary>
	/// As with the address, the country code goes into the report only for a SenseReport, and the
	/// constellation update is always sent.
	/// </summary>
	public Task<Response> UpdateGlobalConstellationLegislationCountryAsync (string legislationCountryCode)
	{
		var activeReport = _reportManager.GetActiveReport ();
		if (activeReport is SenseReport senseReport)
		{
			senseReport.Report.CountryCode = legislationCountryCode;
			_reportManager.UpdateActiveReport (senseReport);
		}
		return _constellationManager.UpdateGlobalConstellationLegislationCountryAsync (legislationCountryCode);
	}

	/// <summary>
	/// Reads the full device details, changes only the name and writes them all back, so the other
	/// fields keep their current values. It does not use the local connection.
	/// </summary>
	public async Task<Response> UpdateDeviceNameAsync (string deviceName)
	{
		try
		{
			var deviceDetails = await _deviceService.GetDeviceDetailsAsync(_device.DeviceId).ConfigureAwait(false);

			deviceDetails.Name = deviceName;
			await _deviceService.UpdateDeviceDetailsAsync (_device.DeviceId, deviceDetails).ConfigureAwait (false);

			return new Response();
		}
		catch (Exception e)
		{
			_logger.LogError (e);
			return e.AsErrorResponse ();
		}
	}

	public Task<Response> UpdateGlobalTimeZoneAsync (string posixTimeZoneString)
	{
		return _constellationManager.UpdateGlobalTimeZoneAsync (posixTimeZoneString);
	}

	/// <summary>
	/// Treats the device as configured when either zone size or occupation is positive. For
	/// example, ZoneSize 0 with Occupation 3 gives true, and both 0 gives false. A missing
	/// connection returns false together with the NoConnectionInfo error.
	/// </summary>
	public async Task<Response<bool>> GetConfigurationStateAsync ()
	{
		var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId (_device.DeviceId);

		if (connection == null)
			return new Response<bool> (false, AppErrorConstants.NoConnectionInfo);
		try
		{
			bool isConfigured = false;
			var senseService = _clientFactory.CreateSenseServiceFor (connection);
			var installationDetails = await senseService.GetInstallationDetailsAsync().ExecuteBlockingCall().ConfigureAwait (false);

			if (installationDetails.ZoneSize > 0 || installationDetails.Occupation > 0)
			{
				isConfigured = true;
			}

			return new Response<bool> (isConfigured);
		}
		catch (Exception ex)
		{
			_logger.LogError (ex);
			return ex.AsErrorResponse<bool> ();
		}
	}

	public async Task<Response<SenseInstallationDetails>> GetSenseInstallationDetailsAsync ()
	{
		var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId (_device.DeviceId);

		if (connection == null)
			return new Response<SenseInstallationDetails> (null, AppErrorConstants.NoConnectionInfo);
		try
		{
			var senseService = _clientFactory.CreateSenseServiceFor (connection);
			var installationDetails = await senseService.GetInstallationDetailsAsync().ExecuteBlockingCall().ConfigureAwait (false);
			// Replaces the whole cached instance, so any zone edits made before this call are
			// lost.
			_cachedSenseInstallationDetails = installationDetails;

			return installationDetails.AsResponse();
		}
		catch (Exception ex)
		{
			_logger.LogError (ex);

			return ex.AsErrorResponse<SenseInstallationDetails> ();
		}
	}

	/// <summary>
	/// Returns the cached instance itself, not a copy, so changes a caller makes to it are written
	/// to the device by the next push.
	/// </summary>
	public SenseInstallationDetails GetCachedSenseInstallationDetails ()
	{
		return _cachedSenseInstallationDetails;
	}

	/// <summary>
	/// Changes the cache only. Nothing reaches the device until
	/// UpdateSenseInstallationDetailsWithCachedDetailsAsync runs.
	/// </summary>
	public void UpdateCachedSenseInstallationDetailsWithZoneType (BuildingType buildingType, RoomType roomType)
	{
		_cachedSenseInstallationDetails.BuildingType = buildingType;
		_cachedSenseInstallationDetails.RoomType = roomType;

		var activeReport = _reportManager.GetActiveReport ();

		if (activeReport is SenseReport senseReport)
		{
			senseReport.Report.BuildingType = buildingType;
			senseReport.Report.RoomType = roomType;
			_reportManager.UpdateActiveReport (senseReport);
		}
	}

	/// <summary>
	/// Stores the values in both the cache and the report. In the report, ventilationPossible is
	/// written to the field named PossibilityToVentilate.
	/// </summary>
	public void UpdateCachedSenseInstallationDetailsWithZoneDetails (int zoneSize, int occupation,
																	   bool ventilationPossible)
	{
		_cachedSenseInstallationDetails.ZoneSize = zoneSize;
		_cachedSenseInstallationDetails.Occupation = occupation;
		_cachedSenseInstallationDetails.VentilationPossible = ventilationPossible;

		var activeReport = _reportManager.GetActiveReport ();

		if (activeReport is SenseReport senseReport)
		{
			senseReport.Report.ZoneSize = zoneSize;
			senseReport.Report.Occupation = occupation;
			senseReport.Report.PossibilityToVentilate = ventilationPossible;
			_reportManager.UpdateActiveReport (senseReport);
		}
	}

	/// <summary>
	/// Sends all five cached fields in a single call, including defaults for any field that was
	/// never fetched or set. Exceptions come back as an error response and are not logged here.
	/// </summary>
	public async Task<Response> UpdateSenseInstallationDetailsWithCachedDetailsAsync ()
	{
		var connection = _localConnectionInfoRepository.GetLocalConnectionInfoForId (_device.DeviceId);

		if (connection == null)
			return new Response (null, AppErrorConstants.NoConnectionInfo);
		try
		{
			var senseService = _clientFactory.CreateSenseServiceFor (connection);
			await senseService.SetSenseInstallationDetailsAsync (_cachedSenseInstallationDetails.RoomType,
																	  _cachedSenseInstallationDetails.BuildingType,
																	  _cachedSenseInstallationDetails.ZoneSize,
																	  _cachedSenseInstallationDetails.Occupation,
																	  _cachedSenseInstallationDetails.VentilationPossible).ExecuteBlockingCall().ConfigureAwait(false);

			return new Response();
		}
		catch (Exception ex)
		{
			return ex.AsErrorResponse ();
		}
	}

	/// <summary>
	/// Stamps the setup time in UTC. It replaces an Unknown building type with Residential and a
	/// missing address with one built by AddressBuilder, so the queued report has values in those
	/// fields.
	/// </summary>
	public void FinishConfiguration ()
	{
		var activeReport = _reportManager.GetActiveReport ();

		if (activeReport is SenseReport senseReport)
		{
			senseReport.Report.SetupDate = DateTime.UtcNow;

			if (senseReport.Report.BuildingType == BuildingType.Unknown)
			{
				senseReport.Report.BuildingType = BuildingType.Residential;
			}

			if (senseReport.Report.InstallationAddress == null)
			{
				senseReport.Report.InstallationAddress = new AddressBuilder ().Build ();
			}

			// The report is saved before it is queued, so the queued copy includes the defaults
			// set above.
			_reportManager.UpdateActiveReport (activeReport);
			_reportManager.SendActiveReportToQueue ();
		}
	}

	/// <summary>
	/// The comfort index and manual decision methods pass their calls straight to the preferred
	/// sensor helper.
	/// </summary>
	public Task<Response<ComfortIndexSettingsResponse>> GetComfortIndexSettingsAsync ()
	{
		return _preferredSensorManager.GetComfortIndexSettingsAsync ();
	}

	public Task<Response> UpdateComfortIndexSettingsAsync (ComfortIndexSettingsResponse comfortIndexSettings)
	{
		return _preferredSensorManager.UpdateComfortIndexSettingsAsync (comfortIndexSettings);
	}

	public Task<Response<ManualDecisionSettingsResponse>> GetManualDecisionSettings ()
	{
		return _preferredSensorManager.GetManualDecisionSettings ();
	}

	public Task<Response> SetManualDecisionSettings (ManualDecisionSettingsResponse response)
	{
		return _preferredSensorManager.SetManualDecisionSettings (response);
	}

	/// <summary>
	/// The dark mode get and update methods pass their calls straight to the dark mode helper.
	/// </summary>
	public Task<Response<ESPDarkModeSettings>> GetDarkModeSettingsAsync ()
	{
		return _darkModeManager.GetDarkModeSettingsAsync ();
	}

	public Task<Response> UpdateDarkModeSettingsAsync (ESPDarkModeSettings darkModeSettings)
	{
		return _darkModeManager.UpdateDarkModeSettingsAsync (darkModeSettings);
	}
}
