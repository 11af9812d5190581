/*
 * Builds the list of instruction cells for reconnecting a device to home Wi-Fi, picking one of
 * three layouts by the device type stored in settings. Initialize is the entry point: it takes the
 * starting step from the navigation parameters, parses the stored device type, and fills Items
 * from the matching CreateCells method. Each layout has three headed sections, and StepsIndexes
 * exposes the Items positions of those headers for the chosen type, so the index arrays and the
 * cell lists must change together. The last cell of every layout is a button bound to
 * CommandGoToSettings, which hands off to the device Wi-Fi settings manager.
 */
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;

/// <summary>
/// Implements Prism's IInitialize, so navigation passes its parameters to Initialize, which fills
/// the state that the bound properties below expose.
/// </summary>
internal class LinkToHomeWiFiReconfigureStepsExplanationViewModel : SetupBaseViewModel, IInitialize
{
    /// <summary>
    /// Used only when the navigation parameters carry no step number. Its value 1 is not an Items
    /// position like the StepsIndexes entries, whose first header sits at 0.
    /// </summary>
    private const int FirstStepIndex = 1;

    /// <summary>
    /// Image resource names placed in the cells' Images lists. Each group of constants is used only
    /// by the CreateCells method for the matching device type.
    /// </summary>
    private const string WavesApModeImageSource = "ap_mode_horizontal";
    private const string WavesSmartphoneImageSource = "smartphone_waves";
    
    private const string SenseSmartphoneImageSource = "smartphone_sense";
    private const string SenseLocalNetworkStep1ImageSource = "local_network_step_1_sense";
    private const string SenseLocalNetworkStep2ImageSource = "local_network_step_2_sense";
    /// <summary>
    /// Step 3 and step 4 images share one SetupImagesCell after the third numbered label, while
    /// steps 1 and 2 each sit inside their own labels-with-images cell.
    /// </summary>
    private const string SenseLocalNetworkStep3ImageSource = "local_network_step_3_sense";
    private const string SenseLocalNetworkStep4ImageSource = "local_network_step_4_sense";

    private const string HealthboxGoApModeImageSource = "ap_mode_healthbox_go";
    private const string HealthboxGoSmartphoneImageSource = "smartphone_healthbox_go";

    /// <summary>
    /// Called only from OnGoToSettings.
    /// </summary>
    private readonly IDeviceWifiSettingsManager _deviceWifiSettingsManager;

    /// <summary>
    /// Header positions in the Waves list: 0 for activate local Wi-Fi, 3 for connect with network,
    /// 6 for go back to app. Each of the first two sections holds a header, a description and one
    /// image cell, so the headers fall three apart.
    /// </summary>
    public int[] WavesStepsIndexes { get; } = [0, 3, 6];
    /// <summary>
    /// Each entry is the Items index of a section header: 0 is the activate-local-Wi-Fi header, 8
    /// the connect-with-network header, 11 the go-back-to-app header. Sense has four extra cells
    /// (two bullet points, two numbered-step cells with images, one numbered label) before the
    /// second header, so its offsets are larger. Adding or removing a cell before a header in
    /// CreateCellsForSenseDevice must shift these values to match.
    /// </summary>
    public int[] SenseStepsIndexes { get; } = [0, 8, 11];
    /// <summary>
    /// Same positions as Waves because the Healthbox Go list has the same nine-cell shape, with
    /// only its texts and images differing.
    /// </summary>
    public int[] HealthboxGoStepsIndexes { get; } = [0, 3, 6];

    /// <summary>
    /// Written by Enum.TryParse in Initialize rather than through a property setter, so changing it
    /// raises no notification by itself.
    /// </summary>
    private DeviceType _selectedDeviceType;
    private int _selectedStep;
    /// <summary>
    /// Created empty up front, so Initialize can call ReplaceWith on it without a null check.
    /// </summary>
    private CustomIxdalinObservableCollection<BaseCell> _items = new();

    public LinkToHomeWiFiReconfigureStepsExplanationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceWifiSettingsManager deviceWifiSettingsManager) : base(dependencyContainer, true)
    {
        _deviceWifiSettingsManager = deviceWifiSettingsManager;
        // Built once here, and the same instance goes into the ButtonCell of whichever layout is
        // created.
        CommandGoToSettings = new LockedCommand(OnGoToSettings);
    }

    /// <summary>
    /// Every Txt property calls Translate on each read instead of caching, so the cell builders
    /// capture the translated text at the moment a list is created.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("setup_cant_find_your_device_title");

    public string TxtActivateLocalWifiTitle => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_title");
    public string TxtActivateLocalWifiDescriptionWaves => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_description_waves");
    public string TxtActivateLocalWifiDescriptionSense => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_description_sense");
    public string TxtActivateLocalWifiSenseBulletPoint1 => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_sense_bullet_point_1");
    public string TxtActivateLocalWifiSenseBulletPoint2 => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_sense_bullet_point_2");
    public string TxtActivateLocalWifiSenseBulletPoint2Step1 => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_sense_bullet_point_2_step_1");
    public string TxtActivateLocalWifiSenseBulletPoint2Step2 => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_sense_bullet_point_2_step_2");
    public string TxtActivateLocalWifiSenseBulletPoint2Step3 => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_sense_bullet_point_2_step_3");
    public string TxtActivateLocalWifiDescriptionHealthboxGo => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_activate_local_wifi_description_healthbox_go");

    public string TxtConnectWithNetworkTitle => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_connect_with_network_title");
    public string TxtConnectWithNetworkDescriptionWaves => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_connect_with_network_description_waves");
    public string TxtConnectWithNetworkDescriptionSense => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_connect_with_network_description_sense");
    public string TxtConnectWithNetworkDescriptionHealthboxGo => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_connect_with_network_description_healthbox_go");

    public string TxtGoBackToAppTitle => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_go_back_to_app_title");
    public string TxtGoBackToAppDescription => I18NManager.Translate("link_to_home_wifi_reconfigure_steps_explanation_go_back_to_app_description");

    public string TxtJumpToSettings => I18NManager.Translate("cant_find_your_device_jump_to_settings");

    public ICommand CommandGoToSettings { get; }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    public int SelectedStep
    {
        get => _selectedStep;
        set => SetProperty(ref _selectedStep, value);
    }

    /// <summary>
    /// Returns the header array for the parsed device type, or null for any other value. Because it
    /// reads a field, bindings only learn of a change through the explicit RaisePropertyChanged in
    /// Initialize.
    /// </summary>
    public int[]? StepsIndexes => _selectedDeviceType switch
    {
        DeviceType.Waves => WavesStepsIndexes,
        DeviceType.Sense => SenseStepsIndexes,
        DeviceType.HealthBoxGo => HealthboxGoStepsIndexes,
        _ => null
    };

    public void Initialize(INavigationParameters parameters)
    {
        // Read as a nullable int so an absent parameter gives null and falls back to
        // FirstStepIndex, while a supplied 0 stays 0.
        var selectedStepNumber = parameters.GetValue<int?>(Constants.NavigationUrlParameters.SelectedStepNumber);
        SelectedStep = selectedStepNumber ?? FirstStepIndex;

        // The type comes from stored preferences, not from the navigation parameters. The
        // empty-string default makes the parse below fail when nothing is stored.
        var deviceTypeString = SettingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceType, string.Empty);
        // The TryParse result is ignored. On failure the field gets the enum's default value, so
        // the switch builds a layout only if that value is one of the three handled types. Parsing
        // is case-sensitive and also accepts numeric strings.
        Enum.TryParse<DeviceType>(deviceTypeString, out _selectedDeviceType);
        // Raised by hand because _selectedDeviceType was written directly. It fires before Items
        // is filled, so the new header positions are published ahead of the cells they point to.
        RaisePropertyChanged(nameof(StepsIndexes));

        // There is no default branch, so for any other device type Items keeps whatever it already
        // holds.
        switch (_selectedDeviceType)
        {
            case DeviceType.Waves:
                // ReplaceWith swaps the contents of the existing collection instead of assigning a
                // new one, so the Items setter is not used here.
                Items.ReplaceWith(CreateCellsForWavesDevice());
                break;
            case DeviceType.Sense:
                Items.ReplaceWith(CreateCellsForSenseDevice());
                break;
            case DeviceType.HealthBoxGo:
                Items.ReplaceWith(CreateCellsForHealthboxGoDevice());
                break;
        }
    }

    /// <summary>
    /// Nine cells in three sections, each header followed by a description. The headers must stay
    /// at positions 0, 3 and 6 to match WavesStepsIndexes.
    /// </summary>
    private List<BaseCell> CreateCellsForWavesDevice()
    {
        return new List<BaseCell>
        {
            new SetupStyleableLabelCell
            {
                // The first header leaves ShowSeparator unset, while the two later headers set it
                // to true.
                Text = TxtActivateLocalWifiTitle,
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiDescriptionWaves,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    WavesApModeImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkDescriptionWaves,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    WavesSmartphoneImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppDescription,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new ButtonCell
            {
                Title = TxtJumpToSettings,
                CommandOnClick = CommandGoToSettings,
            }
        };
    }

    /// <summary>
    /// The order of these cells defines SenseStepsIndexes. The headers must stay at positions 0, 8
    /// and 11.
    /// </summary>
    private List<BaseCell> CreateCellsForSenseDevice()
    {
        return new List<BaseCell>
        {
            new SetupStyleableLabelCell
            {
                // The first section fills positions 0 to 7: header, description, two bullet
                // points, two labels-with-images cells, the third numbered label and a two-image
                // cell. That puts the next header at 8 and, after three more cells, the last at
                // 11.
                Text = TxtActivateLocalWifiTitle,
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiDescriptionSense,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiSenseBulletPoint1,
                TextStyle = SetupLabelStyleEnum.BulletPoint
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiSenseBulletPoint2,
                TextStyle = SetupLabelStyleEnum.BulletPoint
            },
            new SetupStyleableLabelsWithImagesCell
            {
                Labels =
                [
                    new SetupStyleableLabelCell
                    {
                        // The displayed number comes from BulletPointNumberedPointNumber, not from
                        // the cell's position, so steps 1 to 3 must be renumbered by hand if a
                        // step is inserted.
                        Text = TxtActivateLocalWifiSenseBulletPoint2Step1,
                        TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
                        BulletPointNumberedPointNumber = 1,
                    },
                ],
                Images = new List<string>
                {
                    SenseLocalNetworkStep1ImageSource
                }
            },
            new SetupStyleableLabelsWithImagesCell
            {
                Labels =
                [
                    new SetupStyleableLabelCell
                    {
                        // Steps 1 and 2 each pair one label with one image inside a single cell,
                        // so together they count as only two Items positions.
                        Text = TxtActivateLocalWifiSenseBulletPoint2Step2,
                        TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
                        BulletPointNumberedPointNumber = 2
                    },
                ],
                Images = new List<string>
                {
                    SenseLocalNetworkStep2ImageSource
                }
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiSenseBulletPoint2Step3,
                TextStyle = SetupLabelStyleEnum.BulletPointNumberedPoint,
                BulletPointNumberedPointNumber = 3
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    SenseLocalNetworkStep3ImageSource,
                    SenseLocalNetworkStep4ImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkDescriptionSense,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    SenseSmartphoneImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppDescription,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new ButtonCell
            {
                Title = TxtJumpToSettings,
                CommandOnClick = CommandGoToSettings,
            }
        };
    }

    /// <summary>
    /// Mirrors the Waves layout cell for cell, so HealthboxGoStepsIndexes of 0, 3 and 6 holds. Only
    /// the description texts and image names differ.
    /// </summary>
    private List<BaseCell> CreateCellsForHealthboxGoDevice()
    {
        return new List<BaseCell>
        {
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiTitle,
                TextStyle = SetupLabelStyleEnum.Header,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtActivateLocalWifiDescriptionHealthboxGo,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    HealthboxGoApModeImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtConnectWithNetworkDescriptionHealthboxGo,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new SetupImagesCell
            {
                Images = new List<string>
                {
                    HealthboxGoSmartphoneImageSource,
                }
            },

            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppTitle,
                TextStyle = SetupLabelStyleEnum.Header,
                ShowSeparator = true,
            },
            new SetupStyleableLabelCell
            {
                Text = TxtGoBackToAppDescription,
                TextStyle = SetupLabelStyleEnum.Description
            },
            new ButtonCell
            {
                Title = TxtJumpToSettings,
                CommandOnClick = CommandGoToSettings,
            }
        };
    }

    /// <summary>
    /// Reached through CommandGoToSettings from the final button of any layout, and it does the
    /// same thing whatever the device type.
    /// </summary>
    private void OnGoToSettings()
    {
        _deviceWifiSettingsManager.JumpToWifiSettings();
    }
}
