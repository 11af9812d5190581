/*
 * Shows either a grouped country list or search results depending on whether the search entry
 * holds text, and hides a placeholder overlay while the entry is focused or filled.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public partial class CountriesListView
{
    public CountriesListView()
    {
        InitializeComponent();
    }

    private void SearchCountryEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Empty text brings the grouped list forward; the hidden list also drops to ZIndex 0,
        // leaving the visible one on top.
        if (string.IsNullOrEmpty(e.NewTextValue))
        {
            SearchResultList.Opacity = 0;
            SearchResultList.ZIndex = 0;
            GroupedCountriesList.Opacity = 100;
            GroupedCountriesList.ZIndex = 1;
        }
        else
        {
            SearchResultList.Opacity = 100;
            SearchResultList.ZIndex = 1;
            GroupedCountriesList.Opacity = 0;
            GroupedCountriesList.ZIndex = 0;
        }
    }

    private void SearchCountryEntry_Focused(object sender, FocusEventArgs e)
    {
        SearchCountryEntryPlaceholderContainer.IsVisible = false;
    }

    private void SearchCountryEntry_Unfocused(object sender, FocusEventArgs e)
    {
        // The placeholder returns on unfocus only if the entry is still empty.
        SearchCountryEntryPlaceholderContainer.IsVisible = string.IsNullOrEmpty(SearchCountryEntry.Text);
    }
}
