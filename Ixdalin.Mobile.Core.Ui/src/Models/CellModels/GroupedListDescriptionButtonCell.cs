/*
 * View model for a grouped-list row with a title, a description, an optional right arrow and
 * separator, and a click command with its parameter. Every setter goes through the base class's
 * SetProperty, and no property is derived from another. ShowRightArrow and ShowSeparator start
 * true, so a new cell shows both unless a caller turns them off.
 */
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class GroupedListDescriptionButtonCell : BaseCell
    {
        #region Variables

        private string _title;
        private string _description;
        private bool _showRightArrow = true;
        private bool _showSeparator = true;
        /// <summary>
        /// No default is assigned, so TitleColor stays null until a caller sets it.
        /// </summary>
        private Color _titleColor;
        private ICommand _commandOnClick;
        private object _commandOnClickParameter;

        #endregion
        #region Properties

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public bool ShowRightArrow
        {
            get => _showRightArrow;
            set => SetProperty(ref _showRightArrow, value);
        }

        public bool ShowSeparator
        {
            get => _showSeparator;
            set => SetProperty(ref _showSeparator, value);
        }

        public Color TitleColor
        {
            get => _titleColor;
            set => SetProperty(ref _titleColor, value);
        }

        public ICommand CommandOnClick
        {
            get => _commandOnClick;
            set => SetProperty(ref _commandOnClick, value);
        }


        /// <summary>
        /// Set independently of CommandOnClick, so replacing the command leaves the old parameter
        /// in place.
        /// </summary>
        public object CommandOnClickParameter
        {
            get => _commandOnClickParameter;
            set => SetProperty(ref _commandOnClickParameter, value);
        }

        #endregion
        #region Constructor

        public GroupedListDescriptionButtonCell()
        {
        }

        #endregion
    }
}
