/*
 * Lets the user choose a room icon and a custom name for a device whose id comes in the navigation
 * parameters. InitializeAsync finds the device, then CreateItemsAsync fetches its room type and
 * icon, derives a default name from the room type, and builds an icon cell, a name input cell and
 * a description cell. The icon cell's command opens the icon chooser. When the user comes back,
 * OnNavigatedTo reads the chosen icon and room type, and if the icon changed it replaces the typed
 * name with the translated room-type name. While the page is visible, edits in the name cell
 * update _deviceName, and leaving the page passes the icon and name on in the navigation
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Mappers;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    internal class SettingsChangeRoomSettingsViewModel : SettingsBaseViewModel, INavigationAware, INavigatedAware, IInitializeAsync, IPageLifecycleAware
    {
        private readonly IDeviceRepository _deviceRepository;

        private Logic.Managers.Devices.Interfaces.IDevice _device;
        /// <summary>
        /// Name passed on when leaving. It starts as the incoming DeviceName parameter. It then
        /// follows name-cell edits, falling back to _defaultRoomName when the field is empty, or
        /// takes the translated room-type name after an icon change.
        /// </summary>
        private string _deviceName;
        private RoomTypeCell _zoneIconCell;
        private InputCell _customNameCell;
        /// <summary>
        /// Translated name of the device's room type when the list is built. It serves as the field
        /// placeholder and as the fallback for an empty name. It is set only in CreateItemsAsync,
        /// so an icon change does not update it.
        /// </summary>
        private string _defaultRoomName;
        /// <summary>
        /// Snapshot of _deviceName taken before any edit. It decides whether the name field starts
        /// pre-filled.
        /// </summary>
        private string _originalRoomName;

        public SettingsChangeRoomSettingsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer,
                                                   IDeviceRepository deviceRepository) : base(dependencyContainer)
        {
            _deviceRepository = deviceRepository;

            // The command receives the device id that CreateItemsAsync sets as the icon cell's
            // click parameter.
            CommandChangeIcon = new LockedAsyncCommand<Guid?>(OnChangeIconAsync);
        }

        public ICommand CommandChangeIcon { get; set; }

        public string TxtTitle => I18NManager.Translate("settings_installation_details_personalise_zone_id");

        public string TxtZoneIcon => I18NManager.Translate("settings_room_settings_zone_icon");

        public string TxtZoneIconTap => I18NManager.Translate("settings_room_settings_zone_icon_tap");

        public string TxtCustomName => I18NManager.Translate("settings_room_settings_custom_name").ToUpper();

        public string TxtDescription => I18NManager.Translate("settings_room_settings_description");

        public string TxtEmptyListMessage => I18NManager.Translate("settings_change_room_settings_empty_list_message");

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            _deviceName = parameters.GetValue<string>(NavigationUrlParameters.DeviceName);
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);

            // With no matching device, both cells stay null, so the lifecycle handlers and
            // OnNavigatedTo do nothing, and OnNavigatedFrom passes a null icon.
            if (_device == null)
            {
                HandleError(errorCode: "E9000");

                IsEmptyList = true;

                return;
            }

            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        /// <summary>
        /// Does nothing until the list has been built; if the device was missing or loading failed, the cell
        /// is still null when the page appears or disappears.
        /// </summary>
        public void OnAppearing()
        {
            _customNameCell?.AddPropertyChanged(CustomNameCell_PropertyChanged);
        }

        public void OnDisappearing()
        {
            _customNameCell?.RemovePropertyChanged(CustomNameCell_PropertyChanged);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // The null-conditional passes a null icon if the list was never built. The current
            // name goes back alongside it.
            parameters.Add(NavigationUrlParameters.RoomIconString, _zoneIconCell?.RoomIconString);
            parameters.Add(NavigationUrlParameters.DeviceName, _deviceName);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Everytime that we arrive back to this page, check that a new icon was selected
            if (parameters.GetNavigationMode() == NavigationMode.Back && _zoneIconCell != null)
            {
                // These are the icon string and room type found in the parameters of the back
                // navigation that follows OnChangeIconAsync.
                var roomIconString = parameters.GetValue<string>(NavigationUrlParameters.RoomIconString);
                var roomType = parameters.GetValue<RoomType>(NavigationUrlParameters.RoomType);

                // Update name to translated room type name if a new icon was selected
                if (!_zoneIconCell.RoomIconString.Equals(roomIconString))
                {
                    // _customNameCell is created together with _zoneIconCell, so it is non-null
                    // here. Example: the cell shows icon A and the chooser returns icon B, so the
                    // name becomes B's room-type name. If the chooser returns A, the typed name
                    // stays.
                    var translatedName = I18NManager.Translate(roomType.GetZoneNameTranslationKey());
                    _customNameCell.Value = translatedName;
                    // _deviceName is set directly so the name is updated even if the
                    // property-changed handler is not attached at that moment.
                    _deviceName = translatedName;
                }

                // The icon is stored only after the comparison, so the check above compares
                // against the icon shown before.
                _zoneIconCell.RoomIconString = roomIconString;
            }
        }

        private void CustomNameCell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value count. An empty field hands back _defaultRoomName rather than
            // an empty string.
            if (e.PropertyName.Equals(nameof(InputCell.Value)) && sender is InputCell inputCell)
            {
                _deviceName = string.IsNullOrEmpty(inputCell.Value) ? _defaultRoomName : inputCell.Value;
            }
        }

        private async Task CreateItemsAsync()
        {
            _originalRoomName = _deviceName;

            // The cast requires the device's manager to implement
            // IWavesInstallationDetailsManager. If it does not, an InvalidCastException is thrown.
            var roomTypeResponse = await ((IWavesInstallationDetailsManager)_device.InstallationDetailsManager).GetRoomType();
            var deviceIconResponse = await _device.InstallationDetailsManager.GetDeviceIconAsync();

            // The `is var` pattern always matches, so the explicit null check is what rejects a
            // missing icon. Both responses must succeed before any cell is built.
            if (roomTypeResponse.IsSuccess && roomTypeResponse.Result is WavesRoomTypesEnum wavesRoomType &&
                deviceIconResponse.IsSuccess && deviceIconResponse.Result is var roomIconString && roomIconString != null)
            {
                var items = new List<BaseCell>();

                // The Waves room type is mapped to RoomType to get its zone-name translation key.
                _defaultRoomName = I18NManager.Translate(WavesRoomTypeMapper.ToRoomType(wavesRoomType).GetZoneNameTranslationKey());

                _zoneIconCell = new RoomTypeCell
                {
                    RoomName = TxtZoneIcon,
                    RoomSubtitle = TxtZoneIconTap,
                    RoomIconString = roomIconString,
                    CommandOnClick = CommandChangeIcon,
                    CommandOnClickParameter = _device.Id
                };

                items.AddRange(CreateCellsGroup(new List<BaseCell> { _zoneIconCell }, null, true, true));

                _customNameCell = new GroupedListInputCell
                {
                    Placeholder = _defaultRoomName,
                    ReturnType = Microsoft.Maui.ReturnType.Done,
                    MaxLength = 50
                };

                // Only fill in the name if it differs from the default room name
                if (!_defaultRoomName.Equals(_originalRoomName))
                {
                    // Example: if the default is "Kitchen" and the original name is also
                    // "Kitchen", the field stays empty and shows the placeholder. If the original
                    // name is "Den", the field shows "Den".
                    _customNameCell.Value = _originalRoomName;
                }

                items.AddRange(CreateCellsGroup(new List<BaseCell> { _customNameCell }, TxtCustomName, false, true));

                var descriptionCell = new GroupedListDescriptionCell
                {
                    Description = TxtDescription,
                    HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Start,
                    HasSmallTopSpacing = true
                };

                items.Add(descriptionCell);

                // The whole list is replaced in a single call once every cell exists.
                Items.ReplaceWith(items);
            }
            else
            {
                // Both responses are reported, and the items and IsEmptyList are left as they
                // were.
                HandleError(responses: new Response[] { roomTypeResponse, deviceIconResponse });
            }
        }

        private Task OnChangeIconAsync(Guid? deviceId)
        {
            var navigationParameters = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedDeviceId, deviceId }
            };

            // The device id is forwarded as SelectedDeviceId to the icon chooser page.
            return NavigationService.NavigateAsync(NavigationUrls.SettingsChooseZoneIcon, navigationParameters);
        }
    }
}
