/*
 * Bindable state of one zone type row in a grouped list: its title, zone name, icon text,
 * separator and title colour, each notifying through SetProperty.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Microsoft.Maui.Graphics;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The type of a zone in a grouped list, with its icon.
/// </summary>
public class GroupedListZoneTypeCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _zoneName;
    public string ZoneName { get => _zoneName; set => SetProperty(ref _zoneName, value); }

    private string _iconString;
    public string IconString { get => _iconString; set => SetProperty(ref _iconString, value); }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    private Color _titleColor;
    /// <summary>
    /// Left at its default until a caller sets a colour.
    /// </summary>
    public Color TitleColor { get => _titleColor; set => SetProperty(ref _titleColor, value); }
}
