/*
 * Holds the bindable state of a grouped-list description row: plain or formatted text, alignment
 * and layout options, colors, top spacing and a separator flag. Each setter hands its backing
 * field to BaseCell's SetProperty. FormattedDescription also drives ShowFormattedDescription, so
 * the two stay in step as long as only FormattedDescription is assigned. The shared static font
 * size sits outside this per-instance state.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListDescriptionCell : BaseCell
    {
        #region Variables

        /// <summary>
        /// Static and shared by every instance. It is not a bindable property, so changing it
        /// raises no change notification.
        /// </summary>
        public static double GroupedListDescriptionCellFontSize = 14;

        private string _description;
        private TextAlignment _horizontalTextAlignment;
        /// <summary>
        /// Defaults to top alignment, while HorizontalTextAlignment starts at its enum default.
        /// </summary>
        private LayoutOptions _verticalOptions = LayoutOptions.Start;
        private FormattedString _formattedDescription;
        /// <summary>
        /// Starts false until FormattedDescription is assigned a non-null value.
        /// </summary>
        private bool _showFormattedDescription;

        #endregion
        #region Properties

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => _horizontalTextAlignment;
            set => SetProperty(ref _horizontalTextAlignment, value);
        }

        public LayoutOptions VerticalOptions
        {
            get => _verticalOptions;
            set => SetProperty(ref _verticalOptions, value);
        }

        public FormattedString FormattedDescription
        {
            get => _formattedDescription;
            // A non-null value turns ShowFormattedDescription on and null turns it off.
            // Description keeps its own value either way.
            set
            {
                SetProperty(ref _formattedDescription, value);
                ShowFormattedDescription = value != null;
            }
        }

        /// <summary>
        /// Can be written directly. For example, setting it true while FormattedDescription is null
        /// leaves the flag true with no formatted text, until the next FormattedDescription
        /// assignment recomputes it.
        /// </summary>
        public bool ShowFormattedDescription
        {
            get => _showFormattedDescription;
            set => SetProperty(ref _showFormattedDescription, value);
        }


        private Color _backgroundColor;
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        private bool _hasSmallTopSpacing;
        public bool HasSmallTopSpacing
        {
            get => _hasSmallTopSpacing;
            set => SetProperty(ref _hasSmallTopSpacing, value);
        }

        /// <summary>
        /// Starts at the LayoutOptions default value, while VerticalOptions is explicitly
        /// initialized to Start.
        /// </summary>
        private LayoutOptions _horizontalOptions;
        public LayoutOptions HorizontalOptions
        {
            get => _horizontalOptions;
            set => SetProperty(ref _horizontalOptions, value);
        }

        /// <summary>
        /// Starts false, unlike GroupedListButtonCell, where the separator starts shown.
        /// </summary>
        private bool _showSeparator;
        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        private Color _textColor;
        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Empty, so BackgroundColor, TextColor and FormattedDescription stay null until assigned.
        /// </summary>
        public GroupedListDescriptionCell()
        {
        }

        #endregion
    }
}
