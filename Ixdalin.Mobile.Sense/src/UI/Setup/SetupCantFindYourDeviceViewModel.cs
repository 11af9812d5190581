/*
 * Backs a setup page that shows troubleshooting cells picked by the device type saved in settings,
 * and goes to the device search page when the phone's Wi-Fi network changes. Initialize runs
 * first: it reads the requested step, parses the stored device type, fills Items from one of three
 * cell factories and starts reading the current SSID as a baseline. Each later OnAppearing waits
 * for that baseline read, reads the SSID again and navigates away if the new name is non-empty and
 * different. StepsIndexes gives the list positions of the header cells for the active type, so it
 * must stay in step with the factory lists. The button cell that ends each list runs
 * CommandGoToSettings, which opens the phone's Wi-Fi settings.
 */
using System.Windows.Input;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Lifecycle work is split between IInitialize, which sets up the content once from navigation
/// parameters, and IPageLifecycleAware, whose OnAppearing checks the network again each time the
/// page is shown.
/// </summary>
internal class SetupCantFindYourDeviceViewModel : SetupBaseViewModel, IPageLifecycleAware, IInitialize
{
	#region Private Fields

	// The first step has index number 1.
	private const int FirstStepIndex = 1;

	/// <summary>
	/// Image source names that the cell factories put into the Images lists of image cells. They
	/// are only passed on as names; the cells resolve them.
	/// </summary>
	private const string ApModeImageSource = "ap_mode";
	private const string WavesSmartphoneImageSource = "smartphone_waves";
	private const string SenseSmartphoneImageSource = "smartphone_sense";
	private const string SenseLocalNetworkStep1ImageSource = "local_network_step_1_sense";
	private const string SenseLocalNetworkStep2ImageSource = "local_network_step_2_sense";
	private const string SenseLocalNetworkStep3ImageSource = "local_network_step_3_sense";
	private const string SenseLocalNetworkStep4ImageSource = "local_network_step_4_sense";
	private const string HealthboxGoSmartphoneImageSource = "smartphone_hbgo";

	/// <summary>
	/// Used both to read the current SSID and to open the system Wi-Fi settings from the button
	/// cell.
	/// </summary>
	private readonly IDeviceWifiSettingsManager _deviceWifiSettingsManager;
	/// <summary>
	/// Consulted before every SSID read, because GetCurrentWifiNameAsync reads the SSID only once
	/// location permission is granted.
	/// </summary>
	private readonly IDeviceLocationManager _deviceLocationManager;
	/// <summary>
	/// Set only by Enum.TryParse in Initialize. If the stored text does not parse, TryParse leaves
	/// the field at the enum's zero value, so the list that appears then depends on which member is
	/// zero.
	/// </summary>
	private DeviceType _selectedDeviceType;
	/// <summary>
	/// Baseline SSID captured when the page is initialized. It stays null if permission is denied
	/// or the read has not finished, and OnAppearing compares each new read against it.
	/// </summary>
	private string _currentWifiName;
	/// <summary>
	/// Kept so OnAppearing can await the same in-flight baseline read instead of comparing against
	/// a value that is not set yet.
	/// </summary>
	private Task<string> _currentWifiNameTask;

	#endregion

	#region Ctor

	/// <summary>
	/// The second argument to the base constructor is passed as true. Its meaning is defined in
	/// SetupBaseViewModel.
	/// </summary>
	public SetupCantFindYourDeviceViewModel(
		ISetupBaseViewModelDependencyContainer dependencyContainer,
		IDeviceWifiSettingsManager deviceWifiSettingsManager,
		IDeviceLocationManager deviceLocationManager) : base(dependencyContainer, true)
	{
		_deviceWifiSettingsManager = deviceWifiSettingsManager;
		_deviceLocationManager = deviceLocationManager;
		// The command has to exist before Initialize runs, because each factory copies
		// CommandGoToSettings into its ButtonCell at creation time. A null here would leave the
		// button cells with no command.
		CommandGoToSettings = new LockedCommand(OnGoToSettings);
	}

	#endregion

	#region Translatable Properties

	/// <summary>
	/// Each Txt property calls Translate again on every read and caches nothing. The cell factories
	/// copy the returned string into each cell when they build it, so a language change after
	/// Initialize does not reach cells that already exist.
	/// </summary>
	public string TxtTitle => I18NManager.Translate("setup_cant_find_your_device_title");

	public string TxtPowerOn => I18NManager.Translate("cant_find_your_device_power_on");

	public string TxtPowerOnWavesDescription => I18NManager.Translate("cant_find_your_device_power_on_waves_description");

	public string TxtPowerOnSenseDescription => I18NManager.Translate("cant_find_your_device_power_on_sense_description");

	public string TxtPowerOnHealthboxGoDescription => I18NManager.Translate("cant_find_your_device_power_on_hbgo_description");

	public string TxtMobileDataDisabled =>
		I18NManager.Translate("cant_find_your_device_mobile_data_disabled");

	public string TxtMobileDataDisabledWavesDescription =>
		I18NManager.Translate("cant_find_your_device_mobile_data_disabled_waves_description");

	public string TxtMobileDataDisabledSenseDescription =>
		I18NManager.Translate("cant_find_your_device_mobile_data_disabled_sense_description");

	public string TxtMobileDataDisabledHealthboxGoDescription =>
		I18NManager.Translate("cant_find_your_device_mobile_data_disabled_hbgo_description");

	public string TxtSameNetwork => I18NManager.Translate("cant_find_your_device_same_network");

	public string TxtSameNetworkWavesDescription =>
		I18NManager.Translate("cant_find_your_device_same_network_waves_description");

	public string TxtSameNetworkWavesBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_same_network_waves_bullet_point_1");

	public string TxtSameNetworkWavesBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_same_network_waves_bullet_point_2");

	public string TxtSameNetworkSenseDescription =>
		I18NManager.Translate("cant_find_your_device_same_network_sense_description");

	public string TxtSameNetworkSenseBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_same_network_sense_bullet_point_1");

	public string TxtSameNetworkSenseBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_same_network_sense_bullet_point_2");

	public string TxtSameNetworkHealthboxGoDescription =>
		I18NManager.Translate("cant_find_your_device_same_network_hbgo_description");

	public string TxtSameNetworkHealthboxGoBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_same_network_hbgo_bullet_point_1");

	public string TxtSameNetworkHealthboxGoBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_same_network_hbgo_bullet_point_2");

	public string TxtConnectToLocalNetworkWaves =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_waves");

	public string TxtConnectToLocalNetworkWavesBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_waves_bullet_point_1");

	public string TxtConnectToLocalNetworkWavesBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_waves_bullet_point_2");

	public string TxtConnectToLocalNetworkSense =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense");

	public string TxtConnectToLocalNetworkSenseBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_1");

	public string TxtConnectToLocalNetworkSenseBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_2");

	public string TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_2_bullet_point_1");

	public string TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_2_bullet_point_2");

	public string TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_2_bullet_point_3");

	public string TxtConnectToLocalNetworkSenseBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_sense_bullet_point_3");

	public string TxtConnectToLocalNetworkHealthboxGo =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_hbgo");

	public string TxtConnectToLocalNetworkHealthboxGoBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_hbgo_bullet_point_1");

	public string TxtConnectToLocalNetworkHealthboxGoBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_local_network_hbgo_bullet_point_2");

	public string TxtConnectToSameNetworkWaves =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_waves");

	public string TxtConnectToSameNetworkWavesBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_waves_bullet_point_1");

	public string TxtConnectToSameNetworkWavesBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_waves_bullet_point_2");

	public string TxtConnectToSameNetworkWavesBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_waves_bullet_point_3");

	public string TxtConnectToSameNetworkSense =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_sense");

	public string TxtConnectToSameNetworkSenseBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_sense_bullet_point_1");

	public string TxtConnectToSameNetworkSenseBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_sense_bullet_point_2");

	public string TxtConnectToSameNetworkSenseBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_sense_bullet_point_3");

	public string TxtConnectToSameNetworkHealthboxGo =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_hbgo");

	public string TxtConnectToSameNetworkHealthboxGoBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_hbgo_bullet_point_1");

	public string TxtConnectToSameNetworkHealthboxGoBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_hbgo_bullet_point_2");

	public string TxtConnectToSameNetworkHealthboxGoBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_connect_to_same_network_hbgo_bullet_point_3");

	public string TxtBadWifi => I18NManager.Translate("cant_find_your_device_bad_wifi");

	public string TxtBadWifiWavesDescription =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_waves_description");

	public string TxtBadWifiWavesBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_waves_bullet_point_1");

	public string TxtBadWifiWavesBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_waves_bullet_point_2");

	public string TxtBadWifiSenseDescription =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_sense_description");

	public string TxtBadWifiSenseBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_sense_bullet_point_1");

	public string TxtBadWifiSenseBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_sense_bullet_point_2");

	public string TxtBadWifiHealthboxGoDescription =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_hbgo_description");

	public string TxtBadWifiHealthboxGoBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_hbgo_bullet_point_1");

	public string TxtBadWifiHealthboxGoBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_hbgo_bullet_point_2");

	public string TxtBadWifiPossibleSolutions =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions");

	public string TxtBadWifiPossibleSolutionsWavesBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_waves_bullet_point_1");

	public string TxtBadWifiPossibleSolutionsWavesBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_waves_bullet_point_2");

	public string TxtBadWifiPossibleSolutionsWavesBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_waves_bullet_point_3");

	public string TxtBadWifiPossibleSolutionsSenseBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_sense_bullet_point_1");

	public string TxtBadWifiPossibleSolutionsSenseBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_sense_bullet_point_2");

	public string TxtBadWifiPossibleSolutionsSenseBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_sense_bullet_point_3");

	public string TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint1 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_hbgo_bullet_point_1");

	public string TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint2 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_hbgo_bullet_point_2");

	public string TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint3 =>
		I18NManager.Translate("cant_find_your_device_bad_wifi_possible_solutions_hbgo_bullet_point_3");

	public string TxtJumpToSettings => I18NManager.Translate("cant_find_your_device_jump_to_settings");

	#endregion

	#region Steps Indexes For Device Types

	/// <summary>
	/// Each entry is the position in the Waves cell list of a Header-styled cell: 0 power on, 2
	/// mobile data, 4 same network, 16 bad Wi-Fi. Any cell added or removed before a header in
	/// CreateCellsForWavesDevice shifts these positions, and the array must be changed to match.
	/// </summary>
	public int[] WavesStepsIndexes { get; } = { 0, 2, 4, 16 };

	/// <summary>
	/// Sense positions: 0, 2 and 4 are the same headers as for Waves. The bad Wi-Fi header sits at
	/// 18 because step 4 has one subheader, five labels-with-images cells, one subheader and three
	/// bullets (8 + 1 + 5 + 1 + 3 = 18).
	/// </summary>
	public int[] SenseStepsIndexes { get; } = { 0, 2, 4, 18 };

	/// <summary>
	/// HealthboxGo positions: its step 4 has only one labels-with-images cell, so the bad Wi-Fi
	/// header lands at 8 + 1 + 1 + 1 + 3 = 14.
	/// </summary>
	public int[] HealthboxGoStepsIndexes { get; } = { 0, 2, 4, 14 };

	#endregion

	#region Collection Views Data Source

	/// <summary>
	/// Starts as an empty collection and is only refilled through ReplaceWith in Initialize. For a
	/// device type outside the three handled cases it stays empty.
	/// </summary>
	public CustomIxdalinObservableCollection<BaseCell> _items = new();

	#endregion

	#region Commands

	/// <summary>
	/// Bound to the ButtonCell at the end of every cell list; set once in the constructor.
	/// </summary>
	public ICommand CommandGoToSettings { get; }

	#endregion

	#region Properties

	public CustomIxdalinObservableCollection<BaseCell> Items
	{
		get => _items;
		// Assigning a new collection raises a change notification, but Initialize changes the
		// contents of the existing collection instead of replacing it.
		set => SetProperty(ref _items, value);
	}

	/// <summary>
	/// Backing field for SelectedStep. It holds the step number from navigation, defaulting to 1.
	/// </summary>
	public int _selectedStep;

	public int SelectedStep
	{
		get => _selectedStep;
		// Raises a change notification so bound views react when Initialize sets the step.
		set => SetProperty(ref _selectedStep, value);
	}

	/// <summary>
	/// Computed from _selectedDeviceType and has no setter, so bindings learn of changes only
	/// through the explicit RaisePropertyChanged in Initialize.
	/// </summary>
	public int[] StepsIndexes
	{
		get
		{
			switch (_selectedDeviceType)
			{
				case DeviceType.Waves:
					return WavesStepsIndexes;

				case DeviceType.Sense:
					return SenseStepsIndexes;

				case DeviceType.HealthBoxGo:
					return HealthboxGoStepsIndexes;

				default:
					// Any other device type yields null rather than an empty array, so readers of
					// this property must allow for null.
					return null;
			}
		}
	}

	#endregion

	#region Page Lifecycle

	/// <summary>
	/// Called on every showing of the page, including the first. async void means the caller does
	/// not wait for the awaits below, and nothing it throws is returned to the caller.
	/// </summary>
	public async void OnAppearing()
	{
		// On the first appearance the baseline read started by Initialize may still be pending,
		// often while a permission prompt is open. Awaiting it first makes sure the comparison
		// uses the real baseline rather than null.
		if (_currentWifiNameTask != null)
		{
			_currentWifiName = await _currentWifiNameTask;
		}

		// A fresh read, which again checks location permission before reading the SSID.
		var newWifiSSID = await GetCurrentWifiNameAsync();
		// Navigation happens only for a non-empty name that differs from the baseline, ignoring
		// case. Baseline "HomeNet" with new "homenet" stays; a new "Other" leaves. A null from a
		// denied permission never triggers navigation. If the baseline itself was null and a name
		// is now readable, that name counts as a change.
		if (!string.IsNullOrEmpty(newWifiSSID)
			&& !string.Equals(newWifiSSID, _currentWifiName, StringComparison.InvariantCultureIgnoreCase))
		{
			// The relative "../../" prefix makes Prism remove two pages from the navigation stack
			// before going to the search page, so the user does not come back to this
			// troubleshooting page.
			await NavigationService.NavigateAsync("../../" + NavigationUrls.SetupSearchDevice);
		}
	}

	/// <summary>
	/// Nothing needs undoing when the page hides; the next OnAppearing reads the network again
	/// anyway.
	/// </summary>
	public void OnDisappearing()
	{
	}

	#endregion

	#region Methods

	/// <summary>
	/// Runs once, before the page is shown. The order matters: the device type must be parsed
	/// before StepsIndexes is announced and before the cell factory is chosen.
	/// </summary>
	public void Initialize(INavigationParameters parameters)
	{
		// A missing parameter reads as null through the nullable int and falls back to step 1.
		SelectedStep = parameters.GetValue<int?>(NavigationUrlParameters.SelectedStepNumber) ?? FirstStepIndex;
		// An empty string default means a missing setting fails to parse in TryParse below.
		var selectedDeviceTypeAsString =
			SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
		// The boolean result is ignored. On failure the field becomes the enum's zero value and
		// the switch below runs with it.
		Enum.TryParse(selectedDeviceTypeAsString, out _selectedDeviceType);
		// Announced only after the type is set, so bound views read the index array that matches
		// the type.
		RaisePropertyChanged(nameof(StepsIndexes));

		// Types outside these three cases leave Items unchanged, which is empty on first
		// initialization.
		switch (_selectedDeviceType)
		{
			case DeviceType.Waves:
				Items.ReplaceWith(CreateCellsForWavesDevice());
				break;

			case DeviceType.Sense:
				Items.ReplaceWith(CreateCellsForSenseDevice());
				break;

			case DeviceType.HealthBoxGo:
				Items.ReplaceWith(CreateCellsForHealthboxGoDevice());
				break;
		}

		// Started without awaiting so Initialize returns at once. The running task is kept in a
		// field for OnAppearing to await.
		SetCurrentWifiName();
	}

	/// <summary>
	/// async void: nothing waits for it here. Consumers synchronize through _currentWifiNameTask
	/// instead.
	/// </summary>
	private async void SetCurrentWifiName()
	{
		// The task is stored before the await so it is visible to OnAppearing straight away. The
		// baseline SSID is written only once the read completes.
		_currentWifiName = await (_currentWifiNameTask = GetCurrentWifiNameAsync());
	}

	/// <summary>
	/// Builds the Waves list in a fixed order: step headers, their descriptions and bullets, the
	/// bad Wi-Fi section, then the settings button. Positions of Header cells are mirrored in
	/// WavesStepsIndexes.
	/// </summary>
	private List<BaseCell> CreateCellsForWavesDevice()
	{
		return new List<BaseCell>()
		{
			// Step 1

			new SetupStyleableLabelCell
			{
				// Every Header cell except this first one sets ShowSeparator, so a separator line
				// appears between sections but not above the top one.
				Text = TxtPowerOn,
				TextStyle = SetupLabelStyleEnum.Header,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtPowerOnWavesDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 2

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabled,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabledWavesDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 3

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetwork,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkWavesDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkWavesBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkWavesBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Step 4

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToLocalNetworkWaves,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToLocalNetworkWavesBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToLocalNetworkWavesBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupImagesCell
			{
				Images = new List<string>
				{
					ApModeImageSource,
					WavesSmartphoneImageSource,
				},
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkWaves,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkWavesBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkWavesBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkWavesBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Bad Wifi

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifi,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiWavesDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiWavesBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiWavesBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutions,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsWavesBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsWavesBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsWavesBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new ButtonCell()
			{
				Title = TxtJumpToSettings,
				CommandOnClick = CommandGoToSettings,
			}
		};
	}

	/// <summary>
	/// Same section layout as Waves, but step 4 pairs its instructions with images in
	/// SetupStyleableLabelsWithImagesCell entries. Each of those counts as a single list position
	/// for SenseStepsIndexes.
	/// </summary>
	private List<BaseCell> CreateCellsForSenseDevice()
	{
		return new List<BaseCell>()
		{
			// Step 1

			new SetupStyleableLabelCell
			{
				// Cells are built fresh on every call, so each Initialize gets new instances
				// holding strings translated at that moment.
				Text = TxtPowerOn,
				TextStyle = SetupLabelStyleEnum.Header,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtPowerOnSenseDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 2

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabled,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabledSenseDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 3

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetwork,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkSenseDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkSenseBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkSenseBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Step 4

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToLocalNetworkSense,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// The first two step-4 bullets share one cell with the smartphone image.
						Text = TxtConnectToLocalNetworkSenseBulletPoint1,
						TextStyle = SetupLabelStyleEnum.BulletPoint,
					},

					new SetupStyleableLabelCell
					{
						Text = TxtConnectToLocalNetworkSenseBulletPoint2,
						TextStyle = SetupLabelStyleEnum.BulletPoint,
					},
				},

				Images = new List<string>()
				{
					SenseSmartphoneImageSource,
				}
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// Numbered sub-points carry their number explicitly in
						// BulletPointNumberedPointNumber (1, 2, 3 here); it is set by hand, not
						// computed from the list position.
						Text = TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint1,
						TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
						BulletPointNumberedPointNumber = 1
					},
				},

				Images = new List<string>()
				{
					SenseLocalNetworkStep1ImageSource,
				}
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// Second numbered sub-point, paired with the step 2 local network image.
						Text = TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint2,
						TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
						BulletPointNumberedPointNumber = 2
					},
				},

				Images = new List<string>()
				{
					SenseLocalNetworkStep2ImageSource,
				}
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// Third numbered sub-point, paired with the step 3 local network image.
						Text = TxtConnectToLocalNetworkSenseBulletPoint2BulletPoint3,
						TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
						BulletPointNumberedPointNumber = 3
					},
				},

				Images = new List<string>()
				{
					SenseLocalNetworkStep3ImageSource,
				}
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// After the numbered sub-points the list returns to a plain bullet, paired
						// with the step 4 local network image.
						Text = TxtConnectToLocalNetworkSenseBulletPoint3,
						TextStyle = SetupLabelStyleEnum.BulletPoint,
					},
				},

				Images = new List<string>()
				{
					SenseLocalNetworkStep4ImageSource,
				}
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkSense,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkSenseBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkSenseBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkSenseBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Bad Wifi

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifi,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiSenseDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiSenseBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiSenseBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutions,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsSenseBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsSenseBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsSenseBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new ButtonCell()
			{
				Title = TxtJumpToSettings,
				CommandOnClick = CommandGoToSettings,
			}
		};
	}

	/// <summary>
	/// Same layout as the Sense list, with a single labels-with-images cell in step 4, which is why
	/// HealthboxGoStepsIndexes puts the bad Wi-Fi header at 14.
	/// </summary>
	private List<BaseCell> CreateCellsForHealthboxGoDevice()
	{
		return new List<BaseCell>()
		{
			// Step 1

			new SetupStyleableLabelCell
			{
				// The power-on header text is shared by all device types; only the description
				// below it is specific to the device.
				Text = TxtPowerOn,
				TextStyle = SetupLabelStyleEnum.Header,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtPowerOnHealthboxGoDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 2

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabled,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtMobileDataDisabledHealthboxGoDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			// Step 3

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetwork,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkHealthboxGoDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkHealthboxGoBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtSameNetworkHealthboxGoBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Step 4

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToLocalNetworkHealthboxGo,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelsWithImagesCell()
			{
				Labels = new List<SetupStyleableLabelCell>()
				{
					new SetupStyleableLabelCell
					{
						// Both step-4 bullets share one cell with the HealthboxGo smartphone
						// image.
						Text = TxtConnectToLocalNetworkHealthboxGoBulletPoint1,
						TextStyle = SetupLabelStyleEnum.BulletPoint,
					},

					new SetupStyleableLabelCell
					{
						Text = TxtConnectToLocalNetworkHealthboxGoBulletPoint2,
						TextStyle = SetupLabelStyleEnum.BulletPoint,
					},
				},

				Images = new List<string>()
				{
					HealthboxGoSmartphoneImageSource,
				}
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkHealthboxGo,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkHealthboxGoBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkHealthboxGoBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtConnectToSameNetworkHealthboxGoBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			// Bad Wifi

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifi,
				TextStyle = SetupLabelStyleEnum.Header,
				ShowSeparator = true,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiHealthboxGoDescription,
				TextStyle = SetupLabelStyleEnum.Description,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiHealthboxGoBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiHealthboxGoBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutions,
				TextStyle = SetupLabelStyleEnum.Subheader,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint1,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint2,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new SetupStyleableLabelCell
			{
				Text = TxtBadWifiPossibleSolutionsHealthboxGoBulletPoint3,
				TextStyle = SetupLabelStyleEnum.BulletPoint,
			},

			new ButtonCell()
			{
				Title = TxtJumpToSettings,
				CommandOnClick = CommandGoToSettings,
			}
		};
	}

	/// <summary>
	/// Run through the LockedCommand created in the constructor. It only delegates to the Wi-Fi
	/// settings manager.
	/// </summary>
	private void OnGoToSettings()
	{
		_deviceWifiSettingsManager.JumpToWifiSettings();
	}

	/// <summary>
	/// Returns null when location permission is not granted. Both callers treat null as no usable
	/// SSID.
	/// </summary>
	private async Task<string> GetCurrentWifiNameAsync()
	{
		// Permission is checked and, if needed, requested before each read, so a prompt can appear
		// both during Initialize and on a later appearance.
		var permissionGranted = await _deviceLocationManager.CheckForLocationPermissionAndRequestItIfNeededAsync();
		if (permissionGranted)
		{
			// The SSID read happens only on the granted path.
			return await _deviceWifiSettingsManager.GetCurrentWifiSSID();
		}

		// A denied permission ends as null instead of an exception. OnAppearing then skips
		// navigation, and the baseline stays null.
		return null;
	}

	#endregion
}
