/*
 * Holds the bindable state of one walkthrough page: title, subtitle, image, page number and a
 * reversed-style flag, each stored through the base SetProperty. No property here derives from
 * another, so no setter raises a notification for any other name.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A page of the walkthrough: its image, title and text.
/// </summary>
public class WalkthroughItemCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _subtitle;
    public string Subtitle { get => _subtitle; set => SetProperty(ref _subtitle, value); }

    private string _image;
    public string Image { get => _image; set => SetProperty(ref _image, value); }

    /// <summary>
    /// No range check here: any int, including zero or a negative number, is stored as given.
    /// </summary>
    private int _pagenumber;
    public int Pagenumber { get => _pagenumber; set => SetProperty(ref _pagenumber, value); }

    private bool _isReversedStyle;
    public bool IsReversedStyle { get => _isReversedStyle; set => SetProperty(ref _isReversedStyle, value); }
}
