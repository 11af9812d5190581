/*
 * Holds the CityCell items of a list cell, starting empty, and an OnDisappear action that callers
 * may set.
 */
using System;
using Prism.Commands;
using Ixdalin.Mobile.Core.Ui.Utils;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class CitiesListCell : BaseCell
{
    public Action OnDisappear { get; set; }

    public CustomIxdalinObservableCollection<CityCell> Cities { get; set; } = new();
}
