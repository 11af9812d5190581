/*
 * Carries one text string for a subtitle row, set through the base class's SetProperty with no
 * default or derived value.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class SubtitleCell : BaseCell
    {
        #region Variables

        private string _text;

        #endregion
        #region Properties

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        #endregion
        #region Constructor

        public SubtitleCell()
        {

        }

        #endregion
    }
}
