namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses.Waves
{
    using System.Collections.Generic;
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// Class that returns the default nominals
    /// </summary>
    public class DefaultNominals
    {
        private readonly Dictionary<RoomType, int> defaultNominalsDict;

        /// <summary>
        /// initializes a new instance of the <see cref="DefaultNominals"/> class.
        /// </summary>
        public DefaultNominals()
        {
            // Any RoomType value not listed here is absent, so indexing with it throws
            // KeyNotFoundException. Prefer TryGetValue.
            this.defaultNominalsDict = new()
            {
                { RoomType.Living, 50 },
                { RoomType.Bedroom, 50 },
                { RoomType.Office, 30 },
                { RoomType.Bathroom, 50 },
                { RoomType.Toilet, 75 },
                { RoomType.Laundry, 50 },
                { RoomType.Recreation, 30 },
                { RoomType.Utility, 30 },
                { RoomType.Study, 50 },
                { RoomType.Library, 50 },
                { RoomType.Living300, 30 },
                { RoomType.Shed, 25 },
            };
        }

        /// <summary>
        /// Gets the default nominals from cache.
        /// </summary>
        public Dictionary<RoomType, int> GetDefaultNominalsFromCache()
        {
            // This returns the same dictionary instance on every call, so edits made by a caller
            // persist in this object.
            return this.defaultNominalsDict;
        }
    }
}
