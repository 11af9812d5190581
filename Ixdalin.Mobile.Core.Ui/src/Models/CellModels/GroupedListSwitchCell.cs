/*
 * Holds the bindable state of a toggle row: title, toggled state, separator, a toggle command, an
 * enabled flag and two colors, each written through BaseCell's SetProperty.
 */
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    /// <summary>
    /// Toggle row. Unlike the other grouped cells, its separator starts hidden.
    /// </summary>
    public class GroupedListSwitchCell : BaseCell
    {
        #region Variables

        private string _title;
        private bool _isToggled;
        private bool _showSeparator;
        private ICommand _commandOnToggle;

        #endregion
        #region Properties

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsToggled
        {
            get => _isToggled;
            set => SetProperty(ref _isToggled, value);
        }

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        /// <summary>
        /// Held apart from IsToggled; setting IsToggled does not run this command here.
        /// </summary>
        public ICommand CommandOnToggle
        {
            get => _commandOnToggle;
            set => SetProperty(ref _commandOnToggle, value);
        }


        /// <summary>
        /// Starts false, whereas GroupedListButtonCell and GroupedListPickerCell start enabled.
        /// </summary>
        private bool _isEnabled;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// OnColor and TitleColor start null; no default color is set here.
        /// </summary>
        private Color _onColor;
        public Color OnColor
        {
            get => _onColor;
            set => SetProperty(ref _onColor, value);
        }

        private Color _titleColor;
        public Color TitleColor
        {
            get => _titleColor;
            set => SetProperty(ref _titleColor, value);
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Empty, so every field keeps its type's default: a new cell is untoggled and not enabled,
        /// with a null title and command.
        /// </summary>
        public GroupedListSwitchCell()
        {

        }

        #endregion
    }
}
