/*
 * Shows the room types of one building type as selectable cells and sends the picked one back to
 * the previous page. Initialize reads the already chosen room type and the starting building type
 * from the navigation parameters, then builds the list. The two tab commands rebuild the same
 * Items collection for the residential or public building type. Every cell shares the select
 * command and passes its own room as the parameter, so a tap navigates back with that room type.
 */
using System.Drawing;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Styles;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class ConfigurationChooseZoneIconViewModel : BaseSetupConfigurationViewModel
{
    private readonly ICodeListManager _codeListManager;

    /// <summary>
    /// Set only in Initialize and compared against each room when cells are built, so the highlight
    /// follows the same room across tab switches.
    /// </summary>
    private RoomType _selectedRoomType;

    private BuildingType _currentTab;

    /// <summary>
    /// CreateRoomTypesCells refills this instance in place with ReplaceWith rather than assigning a
    /// new collection.
    /// </summary>
    private CustomIxdalinObservableCollection<BaseCell> _items = new();

    public string TxtTitle => I18NManager.Translate("configuration_choose_building_type_zone_icon");
    public string TxtResidential => I18NManager.Translate("configuration_choose_building_type_residential");
    public string TxtPublic => I18NManager.Translate("configuration_choose_building_type_public");

    public ICommand CommandTabResidential { get; }
    public ICommand CommandTabPublic { get; }
    
    public ICommand CommandSelectZoneIcon { get; }

    public BuildingType CurrentTab
    {
        get => _currentTab;
        private set => SetProperty(ref _currentTab, value);
    }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get => _items;
        set => SetProperty(ref _items, value);
    }

    public ConfigurationChooseZoneIconViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
        ICodeListManager codeListManager) :
        base(dependencyContainer, showSkipButton: true)
    {
        _codeListManager = codeListManager;
        CommandTabResidential = new LockedCommand(OnTabResidential);
        CommandTabPublic = new LockedCommand(OnTabPublic);
        // The nullable RoomType parameter receives the room stored in each cell's
        // CommandOnClickParameter.
        CommandSelectZoneIcon = new LockedAsyncCommand<RoomType?>(OnSelectZoneIconAsync);
    }

    public override void Initialize(INavigationParameters parameters)
    {
        base.Initialize(parameters);

        _selectedRoomType = parameters.GetValue<RoomType>(NavigationUrlParameters.RoomType);
        BuildingType buildingType = parameters.GetValue<BuildingType>(NavigationUrlParameters.BuildingType);

        CreateRoomTypesCells(buildingType);
    }

    private void OnTabResidential()
    {
        CreateRoomTypesCells(BuildingType.Residential);
    }
        
    private void OnTabPublic()
    {
        CreateRoomTypesCells(BuildingType.Public);
    }

    private Task OnSelectZoneIconAsync(RoomType? roomType)
    {
        // pass back the chosen icon
        NavigationParameters parameters = new();
        // Stored under the same key that Initialize reads the preselected room type from.
        parameters.Add(NavigationUrlParameters.RoomType, roomType);
        return NavigationService.GoBackAsync(parameters);
    }

    private void CreateRoomTypesCells(BuildingType buildingType)
    {
        // Set before the list is rebuilt, so the active tab and the shown cells describe the same
        // building type.
        CurrentTab = buildingType;
            
        // A cell is marked selected only when its room equals the preselected one, so switching to
        // a tab whose rooms do not include it shows no selected cell.
        Items.ReplaceWith(_codeListManager.GetRoomTypeByBuildingType(buildingType).
            Select(room => new GroupedListButtonCell
            {
                Icon = room.GetZoneIconString(),
                Title = I18NManager.Translate(room.GetZoneNameTranslationKey()),
                IsSelected = room == _selectedRoomType,
                ShowRightArrow = false,
                CommandOnClick = CommandSelectZoneIcon,
                CommandOnClickParameter = room
            }).
            ToList());
    }
}
