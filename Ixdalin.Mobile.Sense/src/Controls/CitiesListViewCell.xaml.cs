/*
 * Sizes a cell's city list to fit its rows, resizing whenever the bound model's Cities collection
 * changes and dropping the subscriptions when the model signals it is disappearing.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Collections.Specialized;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class CitiesListViewCell : ContentView
{
    /// <summary>
    /// Each row counts as 34 units, so five cities request a height of 170.
    /// </summary>
    private const int RowHeight = 34;
    CitiesListCell _context;

    public CitiesListViewCell()
    {
        InitializeComponent();
        BindingContextChanged += CitiesListViewCell_BindingContextChanged;
    }

    private void OnDisappear()
    {
        _context.Cities.CollectionChanged -= Cities_CollectionChanged;
        BindingContextChanged -= CitiesListViewCell_BindingContextChanged;
    }

    private void CitiesListViewCell_BindingContextChanged(object sender, EventArgs e)
    {
        // Detaching from the previous model first stops an old collection from resizing this cell
        // after a rebind.
        if (_context != null)
            _context.Cities.CollectionChanged -= Cities_CollectionChanged;
        if (BindingContext is CitiesListCell context)
        {
            _context = context;
            _context.Cities.CollectionChanged += Cities_CollectionChanged;
            // The model calls this to remove both handlers, after which a new binding no longer
            // reattaches.
            _context.OnDisappear = () => OnDisappear();
            Cities.HeightRequest = _context.Cities.Count * RowHeight;
        }
    }

    private void Cities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Cities.HeightRequest = _context.Cities.Count * RowHeight;
    }
}
