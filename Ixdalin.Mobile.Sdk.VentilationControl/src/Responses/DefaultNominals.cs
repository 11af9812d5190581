using System.Collections.Generic;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
  /// <summary>
  /// Dictionary of values for default global nominal flowrate
  /// </summary>
  public class DefaultNominals
  {
    private readonly Dictionary<RoomType, int> _defaultNominalsDict;

    /// <summary>
    /// Constructor for NominalsDictionary
    /// </summary>
    public DefaultNominals()
    {
      // Every RoomType listed here has an entry, so lookups for these keys never throw. A type
      // added to RoomType later needs its own line or indexer lookups fail.
      _defaultNominalsDict = new Dictionary<RoomType, int>
      {
        {RoomType.BathRoom, 50},
        {RoomType.Toilet, 50},
        {RoomType.Kitchen, 30},
        {RoomType.LivingRoom, 50},
        {RoomType.BedRoom, 75},
        {RoomType.HobbyRoom, 50},
        {RoomType.Office, 30},
        {RoomType.WorkingRoom, 30},
        {RoomType.Storage, 50},
        {RoomType.LaundryRoom, 50},
        {RoomType.Study, 30},
        {RoomType.Other, 25}
      };
    }

    /// <summary>
    /// Method to get dictionary of values for default global nominal flowrate
    /// </summary>
    /// <returns>Default Nominal dictionary</returns>
    public Dictionary<RoomType, int> GetDefaultNominalsFromCache()
    {
      // Returns the same instance each call, so callers that modify it change the defaults for
      // every later caller of this object.
      return _defaultNominalsDict;
    }
  }
}
