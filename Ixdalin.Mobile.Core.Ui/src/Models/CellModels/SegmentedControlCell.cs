/*
 * Holds a segmented control's segment titles and its active index. The index starts at 0 and is
 * not checked against the number of titles, so an empty or shorter SegmentsTitles can leave it
 * past the end until the caller updates it.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class SegmentedControlCell : BaseCell
    {
        #region Variables

        private int _activeSegmentIndex;
        private IEnumerable<string> _segmentsTitles;

        #endregion
        #region Properties

        public int ActiveSegmentIndex
        {
            get => _activeSegmentIndex;
            set => SetProperty(ref _activeSegmentIndex, value);
        }

        public IEnumerable<string> SegmentsTitles
        {
            get => _segmentsTitles;
            set => SetProperty(ref _segmentsTitles, value);
        }

        #endregion
        #region Constructor

        public SegmentedControlCell()
        {

        }

        #endregion
    }
}
