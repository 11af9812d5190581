/*
 * A list cell holding a title, a checked flag, a Url and a text color, each raising change
 * notification when set.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CheckboxCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value, nameof(Title)); }

    private bool _isChecked;
    public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value, nameof(IsChecked)); }

    private string _url;
    public string Url { get => _url; set => SetProperty(ref _url, value, nameof(Url)); }

    private Color _textColor;
    public Color TextColor
    {
        get => _textColor;
        // SetProperty gets no property name here, so it falls back to the caller's name,
        // TextColor.
        set => SetProperty(ref _textColor, value);
    }
}
