/*
 * Lists the Wi-Fi networks a setup device reports and sends the user to the next setup page.
 * InitializeAsync reads settings and navigation parameters, looks up the device, asks its Wi-Fi
 * linking manager for networks, and replaces Items with one cell per network, then a step-progress
 * cell and a "can't find your network" cell. Tapping a network goes to the password page for
 * secured networks and straight to the linking page otherwise. The busy indicator is toggled only
 * outside the reconfigure-Wi-Fi flow, and OnSkipAsync chooses between the base skip, the device
 * Wi-Fi settings and the dashboard.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class LinkToHomeWiFiViewModel : SetupBaseViewModel, IInitializeAsync
{
	private readonly ILogger _logger;
	private readonly IDeviceRepository _deviceRepository;
	private readonly IConnectionListener _connectionListener;
	/// <summary>
	/// Set only in InitializeAsync; the command handlers and OnSkipAsync read _device.Id or
	/// _device.Device, so they depend on InitializeAsync having found the device.
	/// </summary>
	private Logic.Managers.Devices.Interfaces.IDevice _device;
	private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();

	public LinkToHomeWiFiViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
		IDeviceRepository deviceRepository,
		IConnectionListener connectionListener,
		ILogger appLogger)
		: base(dependencyContainer)
	{
		_deviceRepository = deviceRepository;
		_connectionListener = connectionListener;
		_logger = appLogger;
		CommandCantFindYourNetwork = new LockedAsyncCommand(OnCantFindYourNetworkAsync);
		CommandSelectWifi = new LockedAsyncCommand<Sdk.VentilationControl.Models.WifiModel>(OnSelectWifiAsync);
	}

	public string TxtTitle => I18NManager.Translate("configuration_calibration_status_link_to_home_wifi_title");
	/// <summary>
	/// While _device is null the format argument is null; the property is raised again once the
	/// device is loaded.
	/// </summary>
	public string TxtMessage => string.Format(I18NManager.Translate("link_to_home_wifi_subtitle"), _device?.GetTranslatedDeviceType(I18NManager));
	public string TxtCantFindYourNetwork => I18NManager.Translate("link_to_home_wifi_cant_find_your_network");

	public ICommand CommandCantFindYourNetwork { get; }
	public ICommand CommandSelectWifi { get; }

	public CustomIxdalinObservableCollection<BaseCell> Items
	{
		get => _items;
		set => SetProperty(ref _items, value);
	}

	public string WifiImage => _device?.GetWiFiImageName();

	public async Task InitializeAsync(INavigationParameters parameters)
	{
		// In the reconfigure flow IsBusy is left untouched for the whole method, both here and on
		// every exit path below.
		bool isReconfigureWifiFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
		if (!isReconfigureWifiFlow)
		{
			IsBusy = true;
		}

		string roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
		// If the stored role is empty or not an enum name, TryParse leaves userRoleType at the
		// enum's default value, and that value is passed on to the progress cell.
		Enum.TryParse(roleType, out Logic.Models.Configuration.RoleTypeEnum userRoleType);

		var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
		_device = _deviceRepository.GetDeviceById(deviceId);

		var buildingType = parameters.GetValue<Sdk.Core.Models.BuildingType>(NavigationUrlParameters.BuildingType);

		// Called before the null check, so it runs even when the device lookup fails.
		_connectionListener.SuppressEvents();

		if (_device == null)
		{
			_logger.LogEvent("Device is not in memory anymore");
			HandleError(errorCode: "E9000");
			if (!isReconfigureWifiFlow)
			{
				IsBusy = false;
			}
			return;
		}

		// The bindings for these two properties read _device, which was null when the page first
		// bound, so they must be refreshed after the lookup.
		RaisePropertyChanged(nameof(TxtMessage));
		RaisePropertyChanged(nameof(WifiImage));

		var response = await _device.WifiLinkingManager.GetDeviceWifiListAsync();

		var items = new System.Collections.Generic.List<BaseCell>();
		// Network cells are built only when the response exists, reports success and has at least
		// one network; any other case is reported through HandleError and leaves the list without
		// network cells.
		if (response != null && response.IsSuccess && !response.Result.IsNullOrEmpty())
		{
			items.AddRange(response.Result.Select(x => new SetupWifiCell
			{
				WifiModel = x,
				CommandOnClick = CommandSelectWifi
			}));
		}
		else
		{
			HandleError(responses: response);
			_logger.LogEvent($"Wifi list for device: {_device?.Device?.SerialNumber} is empty.\n Response:\n{response.Message}");
		}

		// At this point the list holds only network cells, so the last one is a SetupWifiCell; for
		// networks A, B and C only C hides its separator.
		if (items.Count > 0)
		{
			(items.Last() as SetupWifiCell)!.ShowSeparator = false;
		}
		// The progress cell and the help cell are appended after the networks in every case, even
		// when no network was found.
		items.Add(new SetupStepProgressCell
		{
			CurrentStep = ConfigurationStepsEnum.LinkToHomeWifi,
			UserRole = userRoleType,
			DeviceType = _device.Device.DeviceType,
			BuildingType = buildingType
		});
		items.Add(new BlueLabelCell
		{
			Title = TxtCantFindYourNetwork,
			CommandOnClick = CommandCantFindYourNetwork
		});

		// The whole list is built first and swapped in with one call.
		Items.ReplaceWith(items);

		if (!isReconfigureWifiFlow)
		{
			IsBusy = false;
		}
	}

	Task OnCantFindYourNetworkAsync()
	{
		var parameters = new NavigationParameters();
		parameters.Add(NavigationUrlParameters.SelectedDeviceType, _device.Device.DeviceType);
		return NavigationService!.NavigateAsync(NavigationUrls.LinkToHomeWiFiCantFindYourNetwork, parameters);
	}

	Task OnSelectWifiAsync(Sdk.VentilationControl.Models.WifiModel wifiModel)
	{
		var parameters = new NavigationParameters();
		parameters.Add(NavigationUrlParameters.SelectedWifi, wifiModel);
		parameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Id);
		// Secured networks need a password page before linking; open networks skip it and go
		// straight to linking with the same parameters.
		if (wifiModel.IsSecured)
		{
			return NavigationService!.NavigateAsync(NavigationUrls.LinkToHomeWiFiEnterPassword, parameters);
		}

		return NavigationService!.NavigateAsync(NavigationUrls.LinkToHomeWiFiLinking, parameters);
	}

	protected override Task OnSkipAsync()
	{
		// When the skip button is shown, the base skip resets the setup flags and returns to the
		// devices list.
		if (ShowSkipButton)
		{
			return base.OnSkipAsync();
		}

		var parameters = new NavigationParameters();
		// In the reconfigure flow, skipping returns to this device's Wi-Fi settings instead of the
		// dashboard.
		var isReconfigureWifiFlow = SettingsManager.GetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
		if (isReconfigureWifiFlow)
		{
			parameters.Add(NavigationUrlParameters.SelectedDeviceId, _device.Id);
			return NavigationService.NavigateAsync(NavigationUrls.SettingsDeviceWifiConfigurationFromDashboard, parameters);
		}

		// isReconfigureWifiFlow is false here, so IsInstalling is always sent as true.
		parameters.Add(NavigationUrlParameters.IsInstalling, !isReconfigureWifiFlow);
		parameters.Add(NavigationUrlParameters.HasSkippedWifi, true);
		return NavigationService!.NavigateAsync(NavigationUrls.MainPageDashboard, parameters);
	}
}
