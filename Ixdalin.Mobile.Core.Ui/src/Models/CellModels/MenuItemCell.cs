/*
 * Menu entry view model built directly on Prism's BindableBase rather than BaseCell, holding a
 * name, a selection flag, a click command and a navigation URL. SetProperty raises PropertyChanged
 * only when the value differs, so reassigning the same IsSelected value sends no notification.
 * Setting IsSelected on one item does not clear it on any other item here.
 */
using Prism.Mvvm;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class MenuItemCell : BindableBase
    {
        #region Variables

        private string _name;
        private bool _isSelected;
        private ICommand _commandOnClick;
        private string _navigationUrl;

        #endregion
        #region Properties

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public ICommand CommandOnClick
        {
            get => _commandOnClick;
            set => SetProperty(ref _commandOnClick, value);
        }

        public string NavigationUrl
        {
            get => _navigationUrl;
            set => SetProperty(ref _navigationUrl, value);
        }

        #endregion
        #region Constructor

        public MenuItemCell()
        {
        }

        #endregion
    }
}
