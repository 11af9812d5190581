/*
 * Backs a setup screen that explains how to activate device authorisation and offers manual code
 * entry instead. Initialize reads the selected device type and device id from saved settings,
 * loads the device from the repository, and then fills Items with two sections (header,
 * device-specific description, image) and a button. The description and image properties depend on
 * that loaded state, so they are only meaningful after Initialize has run. The button's command
 * navigates to the barcode entry screen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupCantActivateAuthorisationViewModel : SetupBaseViewModel, IInitialize
{
    private readonly IDeviceRepository _deviceRepository;
    /// <summary>
    /// Stays null until Initialize finds a saved device id, so the image source properties return
    /// null before then.
    /// </summary>
    private IDevice _device;
    /// <summary>
    /// Holds the enum's default value when no type is saved or the saved text does not parse, which
    /// sends both description switches to their empty-string branch.
    /// </summary>
    private DeviceType _selectedDeviceType;

    public CustomIxdalinObservableCollection<BaseCell> _items = new();

    #region constructor

    public SetupCantActivateAuthorisationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IDeviceRepository deviceRepository) : base(dependencyContainer, true)
    {
        _deviceRepository = deviceRepository;
        // The command is handed to the ButtonCell built in Initialize, so tapping that cell runs
        // OnEnterCodeManuallyAsync.
        CommandEnterCodeManually = new LockedAsyncCommand(OnEnterCodeManuallyAsync);
    }

    #endregion

    #region public properties

    public string TxtTitle => I18NManager.Translate("setup_cant_activate_authorisation_title");

    public string TxtActivateAuthorisationTitle => I18NManager.Translate("setup_cant_activate_authorisation_activate_authorisation_title");

    public string TxtWavesActivateAuthorisationDescription => I18NManager.Translate("setup_cant_activate_authorisation_waves_activate_authorisation_description");

    public string TxtSenseActivateAuthorisationDescription => I18NManager.Translate("setup_cant_activate_authorisation_sense_activate_authorisation_description");

    public string TxtHealthboxGoActivateAuthorisationDescription => I18NManager.Translate("setup_cant_activate_authorisation_hbgo_activate_authorisation_description");

    public string TxtEnterCodeManuallyTitle => I18NManager.Translate("setup_cant_activate_authorisation_enter_code_manually_title");

    public string TxtWavesEnterCodeManuallyDescription => I18NManager.Translate("setup_cant_activate_authorisation_waves_enter_code_manually_description");

    public string TxtSenseEnterCodeManuallyDescription => I18NManager.Translate("setup_cant_activate_authorisation_sense_enter_code_manually_description");

    public string TxtHealthboxGoEnterCodeManuallyDescription => I18NManager.Translate("setup_cant_activate_authorisation_hbgo_enter_code_manually_description");

    public string AuthorizationIdImageSource => _device?.GetAuthorisationIdImageName();

    public string AuthorizationProcedureImageSource => _device?.GetAuthorisationProcedureImageName();

    public ICommand CommandEnterCodeManually { get; }

    /// <summary>
    /// Picks one of three translated texts by device type; for example, a saved "Sense" returns
    /// TxtSenseActivateAuthorisationDescription, and any other value returns an empty string.
    /// </summary>
    public string TxtActivateAuthorisationDescription
    {
        get
        {
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves:

                    return TxtWavesActivateAuthorisationDescription;
                case DeviceType.Sense:

                    return TxtSenseActivateAuthorisationDescription;
                case DeviceType.HealthBoxGo:

                    return TxtHealthboxGoActivateAuthorisationDescription;
                default:

                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Mirrors TxtActivateAuthorisationDescription for the manual-entry section, using the same
    /// device-type cases and the same empty-string fallback.
    /// </summary>
    public string TxtEnterCodeManuallyDescription
    {
        get
        {
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves:

                    return TxtWavesEnterCodeManuallyDescription;
                case DeviceType.Sense:

                    return TxtSenseEnterCodeManuallyDescription;
                case DeviceType.HealthBoxGo:

                    return TxtHealthboxGoEnterCodeManuallyDescription;
                default:

                    return string.Empty;
            }
        }
    }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        // SetProperty raises change notification only when a whole new collection is assigned
        // here; Initialize changes the contents of the existing collection instead.
        set => SetProperty(ref _items, value);
    }

    #endregion

    #region public methods

    public void Initialize(INavigationParameters parameters)
    {
        // get the selected device type
        var savedDeviceType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
        // The parse result is discarded on purpose: on failure the out value is reset to the enum
        // default. Numeric strings also parse, and any value outside the three cases yields empty
        // descriptions.
        _ = Enum.TryParse(savedDeviceType, out _selectedDeviceType);

        // get the selected device
        var savedDeviceId = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceId, default(string));
        // Without a saved id the device stays null, and both image cells receive a list holding a
        // single null entry.
        if (!string.IsNullOrEmpty(savedDeviceId))
        {
            // The Guid constructor throws a FormatException if the stored id is non-empty but not
            // a valid GUID, so Initialize fails before any cells are built.
            var deviceId = new Guid(savedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);
        }

        // This must run after the type and device are loaded because each cell copies property
        // values at this moment. Later changes to the type or device do not update the cells.
        Items.ReplaceWith(new List<BaseCell>
        {
            new SetupStyleableLabelCell { Text = TxtActivateAuthorisationTitle, TextStyle = SetupLabelStyleEnum.Header },
            new SetupStyleableLabelCell { Text = TxtActivateAuthorisationDescription, TextStyle = SetupLabelStyleEnum.Description },
            new SetupImagesCell { Images = new List<string> { AuthorizationProcedureImageSource } },

            new SetupStyleableLabelCell { Text = TxtEnterCodeManuallyTitle, TextStyle = SetupLabelStyleEnum.Header, ShowSeparator = true },
            new SetupStyleableLabelCell { Text = TxtEnterCodeManuallyDescription, TextStyle = SetupLabelStyleEnum.Description },
            new SetupImagesCell { Images = new List<string> { AuthorizationIdImageSource } },

            new ButtonCell
            {
                Title = TxtEnterCodeManuallyTitle, CommandOnClick = CommandEnterCodeManually
            }
        });
    }

    #endregion

    #region private/protected methods

    private Task OnEnterCodeManuallyAsync()
    {
        // Returns the navigation task so the command can await it.
        return NavigationService.NavigateAsync(NavigationUrls.SetupEnterBarcode);
    }

    #endregion
}
