/*
 * Lets the user pick a zone icon for one device's room and hands the choice back to the previous
 * page. InitializeAsync looks up the device from the navigation id and, if found, CreateItemsAsync
 * reads the device's current icon name, parses it as a RoomType and builds one selectable cell per
 * room type from the code list. Tapping a cell runs OnSelectIcon, which moves the selection mark
 * and updates the selected type and icon string. OnNavigatedFrom then returns that state to the
 * previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings
{
    internal class SettingsChooseZoneIconViewModel : SettingsBaseViewModel, IInitializeAsync, INavigationAware, INavigatedAware
    {
        #region Fields

        private readonly IDeviceRepository _deviceRepository;
        private readonly ICodeListManager _codeListManager;
        /// <summary>
        /// Stays null when the id lookup fails, and then no cells are built.
        /// </summary>
        private Logic.Managers.Devices.Interfaces.IDevice _device;

        private string _selectedRoomIconString;
        /// <summary>
        /// Kept apart from _selectedRoomType so OnNavigatedFrom can tell whether the user changed
        /// the type.
        /// </summary>
        private RoomType _originalRoomType;
        private RoomType _selectedRoomType;

        #endregion

        public SettingsChooseZoneIconViewModel(
            ISettingsBaseViewModelDependencyContainer dependencyContainer,
            IDeviceRepository deviceRepository,
            ICodeListManager codeListManager) : base(dependencyContainer)
        {
            _deviceRepository = deviceRepository;
            _codeListManager = codeListManager;
            CommandSelectIcon = new LockedCommand<RoomType?>(OnSelectIcon);
        }

        public System.Windows.Input.ICommand CommandSelectIcon { get; set; }

        public string TxtTitle => I18NManager.Translate("settings_room_settings_choose_zone_icon");

        public string TxtEmptyListMessage => I18NManager.Translate("settings_choose_zone_icon_empty_list_message");

        #region INavigationAwareMembers

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            var deviceId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(deviceId);
            // An unknown device gets error code E9000 and the empty-list message instead of a
            // list.
            if (_device == null)
            {
                HandleError(null, "E9000");
                IsEmptyList = true;
                return;
            }

            await ExecuteSafelyAsync(CreateItemsAsync);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // The icon string is always passed back, even if unchanged; it is still null if
            // CreateItemsAsync never succeeded.
            parameters.Add(NavigationUrlParameters.RoomIconString, _selectedRoomIconString);
            // The RoomType key is added only on a real change, so the caller can treat its
            // presence as a change flag. If loading failed, both fields hold the enum default and
            // nothing is added.
            if (!_originalRoomType.Equals(_selectedRoomType))
            {
                parameters.Add(NavigationUrlParameters.RoomType, _selectedRoomType);
            }
        }

        public void OnNavigatedTo(INavigationParameters parameters) { }

        #endregion

        #region Private Functions

        private async Task CreateItemsAsync()
        {
            string iconName;
            var iconResponse = await _device.InstallationDetailsManager.GetDeviceIconAsync();

            if (iconResponse.IsSuccess && iconResponse.Result != null)
            {
                iconName = iconResponse.Result;
                {
                    // Enum.Parse throws if the name is not a RoomType member, so no cells are
                    // built then.
                    _originalRoomType = (RoomType)Enum.Parse(typeof(RoomType), iconName);
                    _selectedRoomType = _originalRoomType;
                    _selectedRoomIconString = iconName;

                    var items = new List<BaseCell>();
                    foreach (var room in _codeListManager.GetWavesIconRoomTypes())
                    {
                        // Each cell carries its RoomType as the command parameter, which
                        // OnSelectIcon receives and compares later.
                        items.Add(new GroupedListButtonCell()
                        {
                            Icon = room.GetZoneIconString(),
                            Title = I18NManager.Translate(room.GetZoneNameTranslationKey()),
                            IsSelected = room.ToString().Equals(iconName),
                            ShowRightArrow = false,
                            CommandOnClick = CommandSelectIcon,
                            CommandOnClickParameter = room
                        });
                    }

                    var groupItems = CreateCellsGroup(items);
                    Items.ReplaceWith(groupItems);
                }
            }
            else
            {
                // A failed or empty icon response leaves Items unchanged and only reports the
                // error.
                HandleError(null, null, null, iconResponse);
            }
        }

        private void OnSelectIcon(RoomType? roomType)
        {
            // A null parameter is ignored, so the current selection and fields stay as they were.
            if (roomType != null)
            {
                // Clears IsSelected on every other cell and sets it on the one whose boxed
                // RoomType equals the tapped value, keeping at most one cell marked.
                Items.OfType<GroupedListButtonCell>().ForEach(x => x.IsSelected = x.CommandOnClickParameter.Equals(roomType));

                _selectedRoomType = (RoomType)roomType;
                // Stores the enum member name, the same form read from the device in
                // CreateItemsAsync.
                _selectedRoomIconString = roomType.ToString();
            }
        }

        #endregion
    }
}
