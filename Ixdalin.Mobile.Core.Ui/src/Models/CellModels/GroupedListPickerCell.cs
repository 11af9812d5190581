/*
 * View model for a grouped-list picker row offering a list of strings, with a title, a placeholder
 * and the selected string. The selection is stored as item text rather than an index, so duplicate
 * strings in ItemsSource cannot be told apart. CommandOnSelectedIndexChanged is only held here.
 * IsEnabled and ShowSeparator both default to true.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListPickerCell : BaseCell
    {
        #region Variables

        private string _title;
        private string _placeholder;
        private string _selectedItem;
        private List<string> _itemsSource;
        private bool _showSeparator = true;
        private bool _isEnabled = true;
        private ICommand _commandOnSelectedIndexChanged;

        #endregion
        #region Properties

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        /// <summary>
        /// Not validated against ItemsSource, so a value that is absent from the list is kept as
        /// is.
        /// </summary>
        public string SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        /// <summary>
        /// Replacing the list leaves SelectedItem untouched, so the caller must update SelectedItem
        /// if it no longer applies.
        /// </summary>
        public List<string> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public ICommand CommandOnSelectedIndexChanged
        {
            get => _commandOnSelectedIndexChanged;
            set => SetProperty(ref _commandOnSelectedIndexChanged, value);
        }

        #endregion
        #region Constructor

        public GroupedListPickerCell()
        {

        }

        #endregion
    }
}
