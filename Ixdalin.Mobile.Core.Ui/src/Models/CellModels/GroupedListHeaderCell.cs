/*
 * View model for a group header in a grouped list: a name, an optional icon with a tap command,
 * and flags for the separators, a tall layout and first-group placement. Name and Icon each drive
 * a visibility flag, so assigning null or empty hides that element. Both separators start on,
 * while ShowTallHeader and IsFirstGroup start off.
 */
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListHeaderCell : BaseCell
    {
        #region Variables

        private string _name;
        private bool _showName;
        private bool _isFirstGroup;
        private bool _showFooterSeparator = true;
        private bool _showHeaderSeparator = true;
        private bool _showTallHeader;
        private string _icon;
        private bool _showIcon;
        private ICommand _commandIconTapped;

        #endregion
        #region Properties

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                // Recomputed on every assignment, even when the name is unchanged, so any ShowName
                // value set directly in between is overwritten to match Name.
                ShowName = !string.IsNullOrEmpty(value);
            }
        }

        public bool ShowName
        {
            get => _showName;
            set => SetProperty(ref _showName, value);
        }

        public bool IsFirstGroup
        {
            get => _isFirstGroup;
            set => SetProperty(ref _isFirstGroup, value);
        }

        public bool ShowFooterSeparator
        {
            get => _showFooterSeparator;
            set => SetProperty(ref _showFooterSeparator, value);
        }

        public bool ShowHeaderSeparator
        {
            get => _showHeaderSeparator;
            set => SetProperty(ref _showHeaderSeparator, value);
        }

        public bool ShowTallHeader
        {
            get => _showTallHeader;
            set => SetProperty(ref _showTallHeader, value);
        }

        public string Icon
        {
            get => _icon;
            set
            {
                SetProperty(ref _icon, value);
                // Follows the same pattern as Name: a null or empty icon string hides the icon,
                // and each Icon assignment overwrites any direct ShowIcon value.
                ShowIcon = !string.IsNullOrEmpty(value);
            }
        }

        public bool ShowIcon
        {
            get => _showIcon;
            set => SetProperty(ref _showIcon, value);
        }

        /// <summary>
        /// Held separately from Icon, so the command stays set even while the icon is hidden.
        /// </summary>
        public ICommand CommandIconTapped
        {
            get => _commandIconTapped;
            set => SetProperty(ref _commandIconTapped, value);
        }

        #endregion
        #region Constructor

        public GroupedListHeaderCell()
        {
        }

        #endregion
    }
}
