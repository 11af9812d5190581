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

        Bathroom = 1,

        BathroomWithoutToilet = 2,

        Bedroom = 3,

        ClosedKitchen = 4,

        Kitchen = 5,

        LaundryRoom = 6,

        LivingRoom = 7,

        Office = 8,

        Toilet = 9,

        Shower = 10,

        Study = 11,

        SingleBedroom = 12,

        Living = 13,

        LivingRoomWithKitchen = 14,

        BasementLaundry = 15,

        Storage = 16,

        Fitness = 17,

        OpenOffice = 18,

        Nursery = 19,

        MeetingRoom = 20,

        Classroom = 21,

        Laboratory = 22,

        BreakRoom = 23,

        /// <summary>
        /// A room the installer describes himself.
        /// </summary>
        Custom = 24,

        /// <summary>
        /// The room type a unit has before one is chosen.
        /// </summary>
        Default = 25,

        /// <summary>
        /// No room type reported.
        /// </summary>
        NONE = 26
    }
}
