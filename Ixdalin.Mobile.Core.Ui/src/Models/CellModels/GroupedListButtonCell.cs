/*
 * Holds the bindable state of one tappable grouped-list row: text, icon, arrows, separator,
 * selection, alert count, colors, a click command with its parameter, and expand and text-wrapping
 * settings. Every setter passes its backing field to BaseCell's SetProperty. Two setters also
 * write a second property: Icon sets ShowIcon, and ShowRightDownArrow clears ShowRightArrow, so
 * the order in which a caller assigns these pairs decides the final flags. The constructor is
 * empty, so all starting values come from the field initializers.
 */
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    /// <summary>
    /// Row model for a tappable grouped-list row. It starts with a right arrow and a separator
    /// shown, no icon, enabled and unselected.
    /// </summary>
    public class GroupedListButtonCell : BaseCell
    {
        #region Variables

        private string _title;
        private string _subtitle;
        private string _icon;
        private bool _showIcon = false;
        private bool _showRightArrow = true;
        /// <summary>
        /// Starts false while _showRightArrow starts true, so a new cell has only the plain arrow
        /// flag set.
        /// </summary>
        private bool _showRightDownArrow = false;
        private bool _showSeparator = true;
        private bool _isSelected = false;
        private int _alertCount = 0;
        private bool _isEnabled = true;
        /// <summary>
        /// Null until assigned; this cell sets no default icon, title or subtitle color.
        /// </summary>
        private Color _iconColor;
        private Color _titleColor;
        private Color _subtitleColor;
        private ICommand _commandOnClick;
        private object _commandOnClickParameter;

        #endregion
        #region Properties

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Subtitle
        {
            get => _subtitle;
            set => SetProperty(ref _subtitle, value);
        }

        public string Icon
        {
            get => _icon;
            // Assigning Icon also recomputes ShowIcon. Null or empty hides the icon and any other
            // value shows it, replacing an earlier direct ShowIcon value.
            set
            {
                SetProperty(ref _icon, value);
                ShowIcon = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Can be set directly, but the next Icon assignment recomputes it; for example ShowIcon =
        /// false followed by Icon = "x" ends with ShowIcon true.
        /// </summary>
        public bool ShowIcon
        {
            get => _showIcon;
            set => SetProperty(ref _showIcon, value);
        }

        public bool ShowRightArrow
        {
            get => _showRightArrow;
            set => SetProperty(ref _showRightArrow, value);
        }

        public bool ShowRightDownArrow
        {
            get => _showRightDownArrow;
            // Any assignment, even false, clears ShowRightArrow. To bring the plain arrow back,
            // set ShowRightArrow after this one.
            set
            {
                // Stores the new value before clearing ShowRightArrow. Nothing keeps the two flags
                // exclusive, so ShowRightDownArrow = true followed by ShowRightArrow = true leaves
                // both true.
                SetProperty(ref _showRightDownArrow, value);
                ShowRightArrow = false;
            }
        }

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Starts at 0; nothing here bounds the value.
        /// </summary>
        public int AlertCount
        {
            get => _alertCount;
            set => SetProperty(ref _alertCount, value);
        }

        public Color IconColor
        {
            get => _iconColor;
            set => SetProperty(ref _iconColor, value);
        }

        public Color TitleColor
        {
            get => _titleColor;
            set => SetProperty(ref _titleColor, value);
        }

        public Color SubtitleColor
        {
            get => _subtitleColor;
            set => SetProperty(ref _subtitleColor, value);
        }

        /// <summary>
        /// Only stored here, together with CommandOnClickParameter; nothing in this cell invokes
        /// the command or checks IsEnabled against it.
        /// </summary>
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

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }


        /// <summary>
        /// IconExpand, IsExpandable and IsExpanded are set independently: changing IsExpanded
        /// alters neither the icon text nor IsExpandable.
        /// </summary>
        private string _iconExpand;
        public string IconExpand
        {
            get => _iconExpand;
            set => SetProperty(ref _iconExpand, value);
        }

        private bool _isExpandable;
        public bool IsExpandable
        {
            get => _isExpandable;
            set => SetProperty(ref _isExpandable, value);
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// Starts at the enum's zero value, and MaxLines below starts at 0, because neither field
        /// has an initializer.
        /// </summary>
        private LineBreakMode _lineBreakMode;
        public LineBreakMode LineBreakMode
        {
            get => _lineBreakMode;
            set => SetProperty(ref _lineBreakMode, value);
        }

        private int _maxLines;
        public int MaxLines
        {
            get => _maxLines;
            set => SetProperty(ref _maxLines, value);
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Empty, so the text, colors and command stay null until assigned.
        /// </summary>
        public GroupedListButtonCell()
        {
        }

        #endregion
    }
}
