/*
 * View model for a grouped-list text entry row whose value type comes from BaseCell<string>. Two
 * setters derive other properties: Title sets ShowTitle, and IsReadOnly sets TextColor. Because of
 * this, assignment order matters when a caller also sets ShowTitle or TextColor directly. The
 * remaining properties configure the keyboard, return key, placeholder, length limit and
 * separator.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListEntryCell : BaseCell<string>
    {
        #region Variables

        private string _title;
        private bool _showTitle;
        private string _placeholder;
        private Color _titleColor = Colors.Black;
        private bool _showSeparator = true;
        private ReturnType _returnType;
        private Microsoft.Maui.Keyboard _keyboardType;
        /// <summary>
        /// int.MaxValue leaves the length effectively unlimited until a caller lowers it.
        /// </summary>
        private int _maxLength = int.MaxValue;
        /// <summary>
        /// Stays null until IsReadOnly or TextColor is assigned, whereas TitleColor starts as
        /// black.
        /// </summary>
        private Color _textColor;
        private bool _isReadOnly;

        #endregion
        #region Properties

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
                // Runs on every Title assignment, so a null or empty title hides the title. A
                // direct ShowTitle value lasts only until Title is set again.
                ShowTitle = !string.IsNullOrEmpty(Title);
            }
        }

        public bool ShowTitle
        {
            get => _showTitle;
            set => SetProperty(ref _showTitle, value);
        }

        public string Placeholder
        {
            get => _placeholder;
            set => SetProperty(ref _placeholder, value);
        }

        public Color TitleColor
        {
            get => _titleColor;
            set => SetProperty(ref _titleColor, value);
        }

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        public ReturnType ReturnType
        {
            get => _returnType;
            set => SetProperty(ref _returnType, value);
        }

        public Microsoft.Maui.Keyboard KeyboardType
        {
            get => _keyboardType;
            set => SetProperty(ref _keyboardType, value);
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                SetProperty(ref _isReadOnly, value);
                // "#80" + "494948" gives "#80494948", an 8-digit ARGB string. Its leading alpha
                // byte of 80 hex (128 of 255) makes the grey text about half transparent. Turning
                // read-only off restores black and discards any custom TextColor set earlier, so
                // set TextColor after IsReadOnly to keep it.
                TextColor = value ? Color.FromArgb("#80" + "494948") : Colors.Black;
            }
        }

        #endregion
        #region Constructor

        public GroupedListEntryCell()
        {
        }

        #endregion
    }
}
