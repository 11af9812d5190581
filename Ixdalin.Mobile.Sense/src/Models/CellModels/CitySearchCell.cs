using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Utils;
using Microsoft.Maui.Controls;
using System;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A city found by a search, with the searched part of its name and postal code in bold.
/// </summary>
public class CitySearchCell : CityCell
{
    private string _searchString;
    public string SearchString
    {
        get => _searchString;
        set
        {
            if (SetProperty(ref _searchString, value))
            {
                RaisePropertyChanged(nameof(FormattedName));
                RaisePropertyChanged(nameof(FormattedPostalCode));
            }
        }
    }

    public FormattedString FormattedName => Highlight(City?.Name);

    public FormattedString FormattedPostalCode => Highlight(City?.PostalCode);

    /// <summary>
    /// Splits the text at its first match of the search string and sets that part in bold.
    /// </summary>
    private FormattedString Highlight(string? text)
    {
        var formattedString = new FormattedString();
        if (string.IsNullOrEmpty(text))
        {
            return formattedString;
        }

        var index = string.IsNullOrEmpty(SearchString) ? -1 : text.IndexOf(SearchString, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
        {
            formattedString.Spans.Add(new Span { Text = text });
            return formattedString;
        }

        formattedString.Spans.Add(new Span { Text = text[..index] });
        formattedString.Spans.Add(new Span { Text = text.Substring(index, SearchString.Length), FontFamily = Fonts.Bold });
        formattedString.Spans.Add(new Span { Text = text[(index + SearchString.Length)..] });
        return formattedString;
    }
}
