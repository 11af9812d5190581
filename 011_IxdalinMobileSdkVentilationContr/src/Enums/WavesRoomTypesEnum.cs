using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum WavesRoomTypesEnum
    {
        /// <summary>
        /// Room types carry explicit numbers 1 to 11, so reordering members leaves their values
        /// unchanged.
        /// </summary>
        Unknown = 0,

        BathRoom = 1,

        BathRoomWithoutToilet = 2,

        BedRoom = 3,

        ClosedKitchen = 4,

        Kitchen = 5,

        LaundryRoom = 6,

        LivingRoom = 7,

        Office = 8,

        Toilet = 9,

        Shower = 10,

        Study = 11
    }
}
