/*
 * Drives a setup page where the user picks a building type and a zone icon and name for a device.
 * InitializeAsync reads the ConfigurationDetails navigation parameter, reads the device's
 * installation details and name, and builds the list cells from them. The segmented control's
 * index equals the BuildingType value minus one, and a segment change resets the room type to a
 * default through a handler hooked up in OnAppearing. The icon is chosen on a separate page and
 * comes back through OnNavigatedTo on back navigation. Continue caches the building and zone type,
 * writes the icon and name to the device, then moves to the zone specification step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    /// <summary>
    /// View model to choose the building type and the zone type
    /// </summary>
    internal class ConfigurationChooseBuildingTypeViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
    {
        /// <summary>
        /// Room type applied when the user switches the segment to Public.
        /// </summary>
        private const RoomType DefaultPublicRoomType = RoomType.Religion;

        /// <summary>
        /// Room type applied when switching to Residential, and the fallback when installation
        /// details cannot be read.
        /// </summary>
        private const RoomType DefaultResidentialRoomType = RoomType.BedRoom;

        /// <summary>
        /// Its ActiveSegmentIndex is the source of the building type everywhere after
        /// initialization, converted back by adding one to the index.
        /// </summary>
        private SetupSegmentedControlCell _buildingTypeCell;

        /// <summary>
        /// Its RoomIconString is compared with the icon returned from the picker to decide whether
        /// SetRoomType must run.
        /// </summary>
        private RoomTypeCell _zoneIconCell;

        /// <summary>
        /// Its Placeholder is more than a hint: OnContinueAsync uses it as the device name when the
        /// user typed nothing.
        /// </summary>
        private InputCell _zoneNameCell;

        private ConfigurationDetails _configurationDetails;

        /// <summary>
        /// Room type saved on continue and handed to the icon picker; SetRoomType keeps it in step
        /// with both cells.
        /// </summary>
        private RoomType _selectedRoomType;

        private SetupStepProgressCell _stepProgress;

        /// <summary>
        /// Created up front so InitializeAsync can call ReplaceWith without first assigning a
        /// collection.
        /// </summary>
        private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();

        /// <inheritdoc cref="ConfigurationChooseBuildingTypeViewModel"/>
        public ConfigurationChooseBuildingTypeViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer, true)
        {
            // The commands are built in the constructor so CommandSelectZoneIcon already exists
            // when InitializeAsync assigns it to the icon cell.
            CommandSelectZoneIcon = new LockedAsyncCommand(OnSelectZoneIconAsync);
            CommandContinue = new LockedAsyncCommand(OnContinueAsync);
        }

        #region  -- Public properties --

        /// <summary>
        /// I18N for label
        /// </summary>
        public string TxtTitle => I18NManager.Translate("configuration_choose_building_type_title");

        /// <summary>
        /// I18N for label
        /// </summary>
        public string TxtMessage => I18NManager.Translate("configuration_choose_building_type_message");

        /// <summary>
        /// I18N for label
        /// </summary>
        public string TxtBuildingType => I18NManager.Translate("configuration_choose_building_type_building_type");

        /// <summary>
        /// I18N for building type
        /// </summary>
        public string TxtResidential => I18NManager.Translate("configuration_choose_building_type_residential");

        /// <summary>
        /// I18N for building type
        /// </summary>
        public string TxtPublic => I18NManager.Translate("configuration_choose_building_type_public");

        /// <summary>
        /// I18N for zone type
        /// </summary>
        public string TxtZoneType => I18NManager.Translate("configuration_choose_building_type_zone_type");

        /// <summary>
        /// I18N for zone icon
        /// </summary>
        public string TxtZoneIcon => I18NManager.Translate("configuration_choose_building_type_zone_icon");
                                
        /// <summary>
        /// I18N for tap to change
        /// </summary>
        public string TxtTapToChange => I18NManager.Translate("configuration_choose_building_type_tap_to_change");

        /// <summary>
        /// I18N for the hint shown under the zone name field.
        /// </summary>
        public string TxtZoneNameDescription => I18NManager.Translate("configuration_choose_building_type_zone_name_description");

        /// <summary>
        /// I18N for continue
        /// </summary>
        public string TxtContinue => I18NManager.Translate("define_role_continue");

        /// <summary>
        /// Command to select zone icon
        /// </summary>
        public ICommand CommandSelectZoneIcon { get; }

        /// <summary>
        /// Command to continue
        /// </summary>
        public ICommand CommandContinue { get; }
        
        /// <summary>
        /// Property describing the cell items in the list
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }


        /// <summary>
        /// The progress of the setup steps
        /// </summary>
        public SetupStepProgressCell StepProgress
        {
            get => _stepProgress;
            private set => SetProperty(ref _stepProgress, value);
        }
        #endregion

     
        #region -- INavigationAware implementation --
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            IsBusy = true;
            _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);

            // If the stored role string does not parse, Enum.TryParse leaves userRoleType at the
            // enum's default value and setup continues with it.
            var roleType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
            Enum.TryParse(roleType, out RoleTypeEnum userRoleType);
            
            // Retrieve building type
            Response<SenseInstallationDetails> installationDetailsResponse = await ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).GetSenseInstallationDetailsAsync();
            Response<string> deviceNameResponse = await _configurationDetails.Device.InstallationDetailsManager.GetDeviceNameAsync();
            
            BuildingType building_type;
            RoomType room_type;
            if (installationDetailsResponse.IsSuccess && installationDetailsResponse.Result is not null)
            {
                // A device reporting BuildingType.Unknown is shown as Residential, because None has
                // no segment of its own and would give an index of -1.
                building_type = installationDetailsResponse.Result.BuildingType == BuildingType.Unknown ? BuildingType.Residential : installationDetailsResponse.Result.BuildingType;
                room_type = installationDetailsResponse.Result.RoomType;
                // CurrentBuildingType is only overwritten when the device answered; on failure it
                // keeps whatever value it already had.
                _configurationDetails.CurrentBuildingType = building_type;
            
}
            else
            {
                // Fallback when the details request fails or returns no result.
                building_type = BuildingType.Residential;
                room_type = DefaultResidentialRoomType;
            }
            
            // A null or empty name leaves Value null, so the field shows the placeholder and
            // Continue later saves that placeholder.
            string deviceName = null;
            if (deviceNameResponse.IsSuccess && !string.IsNullOrEmpty(deviceNameResponse.Result))
            {
                deviceName = deviceNameResponse.Result;
            }

            // The segment index is the enum value minus one: a building type with value 2 selects
            // index 1, the second title.
            _buildingTypeCell = new SetupSegmentedControlCell()
            {
                ShowSeparator = false,
                ActiveSegmentIndex = (int) building_type - 1,
                SegmentsTitles = new List<string>() {
                    TxtResidential,
                    TxtPublic
                }
            };

            _selectedRoomType = room_type;

            _zoneIconCell = new RoomTypeCell()
            {
                RoomName = TxtZoneIcon,
                RoomSubtitle = TxtTapToChange,
                RoomIconString = _selectedRoomType.ToString(),
                BuildingType = building_type,
                CommandOnClick = CommandSelectZoneIcon,
            };

            _zoneNameCell = new InputCell()
            {
                Placeholder = I18NManager.Translate(_selectedRoomType.GetZoneNameTranslationKey()),
                ReturnType = ReturnType.Done,
                Value = deviceName,
                MaxLength = Constants.Constants.MaxDeviceNameLength,
            };

            // Besides drawing progress, StepProgress.BuildingType holds the last applied building
            // type that BuildingTypeCellPropertyChanged compares against.
            StepProgress = new SetupStepProgressCell()
            {
                CurrentStep = ConfigurationStepsEnum.Flowrate,
                UserRole = userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType,
                BuildingType = building_type
            };

            // The list order here is the order shown on screen, with each header label placed
            // directly above the cells it introduces.
            Items.ReplaceWith(new List<BaseCell>()
            {
                new SetupStyleableLabelCell()
                {
                    Text = TxtBuildingType,
                    TextStyle = SetupLabelStyleEnum.MediumHeader,
                    ShowSeparator = false
                },
                _buildingTypeCell,
                new SetupStyleableLabelCell()
                {
                    Text = TxtZoneType,
                    TextStyle = SetupLabelStyleEnum.MediumHeader,
                    ShowSeparator = true
                },
                _zoneIconCell,
                _zoneNameCell,
                new SetupStyleableLabelCell()
                {
                    Text = TxtZoneNameDescription,
                    TextStyle = SetupLabelStyleEnum.GreyDescription
                },
            });
            
            IsBusy = false;
        }


        /// <summary>
        /// On navigating from this page
        /// </summary>
        /// <param name="parameters">Navigation parameters</param>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// On navigated to
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a back navigation with parameters carries the picker's result. The null check
            // skips this when the cells have not been built yet.
            if (parameters.GetNavigationMode() == NavigationMode.Back && _zoneIconCell is not null
                                                && !parameters.IsNullOrEmpty())
            {
                var selectedIcon = parameters.GetValue<RoomType>(NavigationUrlParameters.RoomType);
                // Applies the returned icon only if it differs from the one shown, which also
                // refreshes the placeholder.
                if (!_zoneIconCell.RoomIconString.Equals(selectedIcon.ToString()))
                {
                    SetRoomType(selectedIcon);
                }
            }
        }

        public void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the removal in OnDisappearing so the handler is attached once per
            // appearance. Both dereference _buildingTypeCell, so InitializeAsync must have built
            // it first.
            _buildingTypeCell.AddPropertyChanged(BuildingTypeCellPropertyChanged);
        }

        public void OnDisappearing()
        {
            base.OnDisappearing();
            _buildingTypeCell.RemovePropertyChanged(BuildingTypeCellPropertyChanged);
        }


        #endregion

        #region -- Private helpers --

        /// <summary>
        /// The picker gets the current room type and the building type from the segment, and its
        /// choice comes back through OnNavigatedTo.
        /// </summary>
        private Task OnSelectZoneIconAsync()
        {
            var parameters = new NavigationParameters();
            parameters.Add(NavigationUrlParameters.RoomType, _selectedRoomType);
            parameters.Add(NavigationUrlParameters.BuildingType, (BuildingType) _buildingTypeCell.ActiveSegmentIndex + 1);
            parameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);
            return NavigationService.NavigateAsync(NavigationUrls.ConfigurationChooseZoneIcon, parameters);
        }

        /// <summary>
        /// The two device writes run one after another, so the icon is written even when the name
        /// update then fails.
        /// </summary>
        private async Task OnContinueAsync()
        {
            IsBusy = true;

            // We store the building type and zone type in the cache, which will be pushed to the cell later in the setup
            // We do not want to write this to the device yet, since we expect the user to go back to make changes
            ((ISenseConfigurationManager)_configurationDetails.Device.ConfigurationManager).UpdateCachedSenseInstallationDetailsWithZoneType((BuildingType) _buildingTypeCell.ActiveSegmentIndex + 1, _selectedRoomType);

            var updateIconResponse = await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationIconAsync(_selectedRoomType.ToString());
            

            // With an empty field, the device takes the translated placeholder name of the
            // selected room type.
            string deviceName = string.IsNullOrEmpty(_zoneNameCell.Value) ? _zoneNameCell.Placeholder : _zoneNameCell.Value;
            var updateDeviceNameResponse = await _configurationDetails.Device.ConfigurationManager.UpdateGlobalConstellationDeviceNameAsync(deviceName);

            // Busy is cleared before either navigating or showing the error, so the page is not
            // left busy on failure.
            IsBusy = false;
            if (updateDeviceNameResponse.IsSuccess && updateIconResponse.IsSuccess)
            {
                // The cached name changes only after both writes succeed.
                _configurationDetails.Device.CachedDeviceName = deviceName;
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);
                await NavigationService.NavigateAsync(NavigationUrls.ConfigurationZoneSpecification, navigationParameters);
            }
            else
            {
                // Passes both responses and OnContinueAsync itself to the shared error handling.
                HandleError(null, OnContinueAsync, null, updateDeviceNameResponse, updateIconResponse);
            }
        }

        private void BuildingTypeCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler runs on any property change of the cell, so comparing with
            // StepProgress.BuildingType limits it to real segment switches. A switch replaces any
            // icon the user had picked with that building type's default.
            var building_type = (BuildingType) _buildingTypeCell.ActiveSegmentIndex + 1;
            if (StepProgress.BuildingType != building_type)
            {
                StepProgress.BuildingType = building_type;
                
                switch (building_type)
                {
                    // Residential
                    case BuildingType.Unknown:
                    // Unknown maps to the residential default as well, matching how
                    // InitializeAsync displays an Unknown building type.
                    case BuildingType.Residential:
                        SetRoomType(DefaultResidentialRoomType);
                        break;
                    
                    // Public
                    case BuildingType.Public:
                        SetRoomType(DefaultPublicRoomType);
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the field and both cells together. Only the name placeholder changes, so a name
        /// the user already typed is kept.
        /// </summary>
        private void SetRoomType(RoomType roomType)
        {
            _selectedRoomType = roomType;
            _zoneIconCell.RoomIconString = roomType.ToString();
            _zoneNameCell.Placeholder = I18NManager.Translate(roomType.GetZoneNameTranslationKey());
        }

        #endregion
    }
}
