using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Managers;

/// <summary>
/// Reference data lookups; the methods named "FromCache" return synchronously and depend on data
/// already loaded into the cache.
/// </summary>
public interface ICodeListManager
{
    /// <summary>
    /// Get the countries
    /// </summary>
    /// <returns></returns>
    Task<Response<List<Country>>> GetCountriesAsync();

    /// <summary>
    /// Gets the countries that are part of the Building Legislation
    /// </summary>
    /// <returns>List of countries</returns>
    List<Country> GetLegislationCountriesFromCache();

    /// <summary>
    /// Returns null when no cached country matches the code.
    /// </summary>
    Country? GetCountryFromCacheByCode(string countryCode);

    /// <summary>
    /// The token lets a long city download be cancelled when the caller leaves the screen.
    /// </summary>
    Task<Response<CityPagedList>> GetAllCitiesForBelgiumAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Waves room types are returned as an enum list, while the other room lookups return RoomType
    /// models.
    /// </summary>
    List<WavesRoomTypesEnum> GetAllWavesRooms();

    /// <summary>
    /// Gets room types that have icons assigned to them
    /// </summary>
    /// <returns></returns>
    List<RoomType> GetWavesIconRoomTypes();

    /// <summary>
    /// Gets room types by building type from the cache
    /// </summary>
    /// <param name="buildingType"></param>
    /// <returns></returns>
    List<RoomType> GetRoomTypeByBuildingType(BuildingType buildingType);
}
