/*
 * A text row with its own color and an IsVisible flag. IsVisible starts false until a caller sets
 * it, and each setter raises change notification.
 */
namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class EntryDescriptionCell : BaseCell
{
    private string _text;
    public string Text { get => _text; set => SetProperty(ref _text, value, nameof(Text)); }

    private Microsoft.Maui.Graphics.Color _textColor;
    public Microsoft.Maui.Graphics.Color TextColor { get => _textColor; set => SetProperty(ref _textColor, value, nameof(TextColor)); }

    private bool _isVisible;
    public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value, nameof(IsVisible)); }
}
