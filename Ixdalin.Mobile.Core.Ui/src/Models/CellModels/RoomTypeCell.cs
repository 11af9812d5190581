/*
 * View model for a tappable room-type row: an icon string, a name, a subtitle, a building type
 * from the SDK models, and a click command with its parameter. Every property is a plain
 * notify-on-set field with no default or derived value. Until assigned, each starts as null or as
 * the enum's default.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class RoomTypeCell : BaseCell
    {
        #region Variables

        private string _roomIconString;
        private string _roomName;
        private string _roomSubtitle;
        private ICommand _commandOnClick;
        /// <summary>
        /// Not derived from BuildingType or any other property; the parameter is whatever object
        /// the caller stores.
        /// </summary>
        private object _commandOnClickParameter;
        private BuildingType _buildingType;

        #endregion
        #region Properties

        public string RoomIconString
        {
            get => _roomIconString;
            set => SetProperty(ref _roomIconString, value);
        }

        public string RoomName
        {
            get => _roomName;
            set => SetProperty(ref _roomName, value);
        }

        public string RoomSubtitle
        {
            get => _roomSubtitle;
            set => SetProperty(ref _roomSubtitle, value);
        }

        public ICommand CommandOnClick
        {
            get => _commandOnClick;
            set => SetProperty(ref _commandOnClick, value);
        }

        public object CommandOnClickParameter
        {
            get => _commandOnClickParameter;
            set => SetProperty(ref _commandOnClickParameter, value);
        }

        public BuildingType BuildingType
        {
            get => _buildingType;
            set => SetProperty(ref _buildingType, value);
        }

        #endregion
        #region Constructor

        public RoomTypeCell()
        {
        }

        #endregion
    }
}
