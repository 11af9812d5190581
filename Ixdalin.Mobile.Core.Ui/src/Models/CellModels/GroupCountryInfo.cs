/*
 * A CountryCell list carrying a group Name and ShortName, neither of which notifies on change.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class GroupCountryInfo : List<CountryCell>
{
    public string Name { get; set; }
    public string ShortName { get; set; }
}
