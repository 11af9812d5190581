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
        {RoomType.Bathroom, 50},
        {RoomType.Wc, 50},
        {RoomType.Kitchen, 30},
        {RoomType.LivingRoom, 50},
        {RoomType.Bedroom, 75},
        {RoomType.Hobby, 50},
        {RoomType.Office, 30},
        {RoomType.WorkingRoom, 30},
        {RoomType.Storageroom, 50},
        {RoomType.Laundryroom, 50},
        {RoomType.LearningRoom, 30},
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
