using System.Collections.Generic;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A segmented choice on a setup page with its title: the titles of the segments and the index of
/// the active one.
/// </summary>
public class SetupSegmentedControlCell : BaseCell
{
    private string _title;
    public string Title
    {
        get => _title;
        set
        {
            if (SetProperty(ref _title, value))
            {
                RaisePropertyChanged(nameof(ShowTitle));
            }
        }
    }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    private int _activeSegmentIndex;
    public int ActiveSegmentIndex { get => _activeSegmentIndex; set => SetProperty(ref _activeSegmentIndex, value); }

    private List<string> _segmentsTitles;
    public List<string> SegmentsTitles { get => _segmentsTitles; set => SetProperty(ref _segmentsTitles, value); }

    public bool ShowTitle => !string.IsNullOrEmpty(Title);
}
