/*
 * Holds the state for a grouped-list dropdown: a list of DashboardDropdownButtonCell options, the
 * selected one, and a separator flag that defaults to true. SelectedItem is not checked against
 * ItemsSource, so callers keep the two consistent.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListDropdownCell : BaseCell
    {
        #region Properties

        private DashboardDropdownButtonCell _selectedItem;

        public DashboardDropdownButtonCell SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        private List<DashboardDropdownButtonCell> _itemsSource;

        /// <summary>
        /// Assigning a new list goes through SetProperty, but adding to the existing List does not.
        /// </summary>
        public List<DashboardDropdownButtonCell> ItemsSource
        {
            get => _itemsSource;
            set => SetProperty(ref _itemsSource, value);
        }

        private bool _showSeparator = true;

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        #endregion
        #region Constructor

        public GroupedListDropdownCell()
        {
        }

        #endregion
    }
}
