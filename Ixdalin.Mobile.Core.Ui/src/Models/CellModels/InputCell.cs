/*
 * View model for a single text input row whose value comes from BaseCell<string>. It configures
 * the keyboard, placeholder, return key, password masking and a length limit. IsEnabled and
 * IsEntryEnabled are separate flags, both true by default, and no setter here changes another
 * property, so assignment order does not matter.
 */
using Microsoft.Maui;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class InputCell : BaseCell<string>
    {
        #region Variables

        private bool _isEnabled = true;
        private Keyboard _keyboardType;
        private string _placeholder;
        private ReturnType _returnType;
        private bool _isPassword;

        #endregion
        #region Properties

        public Keyboard KeyboardType
        {
            get => _keyboardType;
            set => SetProperty(ref _keyboardType, value);
        }

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        public ReturnType ReturnType
        {
            get => _returnType;
            set => SetProperty(ref _returnType, value);
        }

        public bool IsPassword
        {
            get => _isPassword;
            set => SetProperty(ref _isPassword, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }


        /// <summary>
        /// Independent of IsEnabled: setting one leaves the other unchanged, so a caller who wants
        /// both off must set both.
        /// </summary>
        private bool _isEntryEnabled = true;
        public bool IsEntryEnabled
        {
            get => _isEntryEnabled;
            set => SetProperty(ref _isEntryEnabled, value);
        }

        /// <summary>
        /// int.MaxValue leaves the length effectively unlimited until a caller lowers it.
        /// </summary>
        private int _maxLength = int.MaxValue;
        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        #endregion
        #region Constructor

        public InputCell()
        {

        }

        #endregion
    }
}
