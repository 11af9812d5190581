using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Managers.Interfaces;

/// <summary>
/// Keeps the list of Belgian cities on the phone so the city fields can be searched offline.
/// </summary>
public interface ICityCacheManager
{
    /// <summary>
    /// Downloads the cities again when the local file is missing or older than its lifetime.
    /// </summary>
    Task UpdateLocalJsonFileIfNecessary();

    /// <summary>
    /// Cities whose name or postal code starts with the search string; null while no list is
    /// stored.
    /// </summary>
    City[]? SearchCitiesForBelgium(string searchString);
}
