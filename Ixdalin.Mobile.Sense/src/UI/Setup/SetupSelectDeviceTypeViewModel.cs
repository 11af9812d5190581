/*
 * Drives the setup step where the user picks a device type from the product list. Initialize marks
 * the app as configuring a device, switches the menu to resume setup, suppresses connection events
 * and fills Items with one cell per product, and every cell shares one select command. Choosing a
 * type saves it as a setting. Installers then go to role definition, while other users get the
 * Unknown role stored and go straight to the device search.
 */
using System.Windows.Input;

using Prism.Commands;
using Prism.Events;
using Prism.Navigation;

using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Events;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

using Serilog;

namespace Ixdalin.Mobile.Sense.UI.Setup;

class SetupSelectDeviceTypeViewModel : SetupBaseViewModel, IInitialize
{
    #region Private Members

    private readonly IUserManager _userManager;

    private readonly IProductManager _productManager;

    private readonly IConnectionListener _connectionListener;

    private readonly IEventAggregator _eventAggregator;

    private CustomIxdalinObservableCollection<BaseCell> _items = new();

    #endregion

    #region Constructors

    public SetupSelectDeviceTypeViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        IUserManager userManager,
        IProductManager productManager,
        IConnectionListener connectionListener) : base(dependencyContainer, true)
    {
        _userManager = userManager;
        _productManager = productManager;
        _connectionListener = connectionListener;
        _eventAggregator = dependencyContainer.EventAggregator;

        // Every cell's click runs through this single command instance, and the selected type
        // arrives as a nullable DeviceType.
        CommandSelectDeviceType = new LockedAsyncCommand<DeviceType?>(OnSelectDeviceTypeAsync);
    }

    #endregion

    #region Public Properties

    public string TxtTitle => I18NManager.Translate("setup_select_device_type_title");

    public string TxtSubtitle => I18NManager.Translate("setup_select_device_type_message");

    public ICommand CommandSelectDeviceType { get; }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    #endregion

    #region Public Methods

    public void Initialize(INavigationParameters parameters)
    {
        SettingsManager.SetSettingValue(PreferenceConstants.IsConfiguringDevice, true);

        _eventAggregator.GetEvent<MenuChangedEvent>().Publish(MenuItemEnum.ResumeSetup);

        // Nothing in this view model turns connection events back on, so they stay suppressed
        // after this step.
        _connectionListener.SuppressEvents();

        var products = _productManager.GetProducts();

        // Items is refilled through ReplaceWith rather than reassigned. Odd positions put the
        // image on the right, so products at indexes 0, 1 and 2 show their images left, right and
        // left.
        Items.ReplaceWith(products.Select(p => new SetupDeviceTypeCell
        {
            Product = p,
            ShowImageOnRight = products.IndexOf(p) % 2 != 0,
            CommandOnClick = CommandSelectDeviceType
        }));
    }

    #endregion

    #region Private Methods

    private async Task OnSelectDeviceTypeAsync(DeviceType? selectedDeviceType)
    {
        // A null selection is ignored, so nothing is saved and no navigation happens.
        if (selectedDeviceType != null)
        {
            // The enum is stored by its name as a string.
            SettingsManager.SetSettingValue(PreferenceConstants.SelectedDeviceType, selectedDeviceType.Value.ToString());

            var installerResult = _userManager.GetIsInstallerFromCache();

            // Only installers reach the role definition page, and every other user skips it.
            if (installerResult)
            {
                await NavigationService.NavigateAsync(NavigationUrls.SetupDefineRole);
            }
            else
            {
                // Not installer -> Default role possible
                SettingsManager.SetSettingValue(PreferenceConstants.SelectedRole, RoleTypeEnum.Unknown.ToString());
                await NavigationService.NavigateAsync(NavigationUrls.SetupStartSearch);
            }
        }
    }

    #endregion
}
