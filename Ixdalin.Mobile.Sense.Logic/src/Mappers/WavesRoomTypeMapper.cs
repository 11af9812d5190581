using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

namespace Ixdalin.Mobile.Sense.Logic.Mappers
{
    /// <summary>
    /// Extension to map the default Waves roomType to the general roomtype Used in mobile apps.
    /// </summary>
    public static class WavesRoomTypeMapper
    {
        /// <summary>
        /// Custom and any value not listed fall back to Office, so an unknown room type never
        /// throws.
        /// </summary>
        public static RoomType ToRoomType(this WavesRoomTypesEnum wavesRoomType)
        {
            switch (wavesRoomType)
            {
                case WavesRoomTypesEnum.Office:
                    return RoomType.Office;
                case WavesRoomTypesEnum.Bathroom:
                    return RoomType.BathRoom;
                case WavesRoomTypesEnum.Fitness:
                    return RoomType.Fitness;
                case WavesRoomTypesEnum.Storage:
                    // The names differ on each side: Bathroom becomes BathRoom, OpenOffice an
                    // Office, Nursery a Daycare, Classroom a School and BreakRoom a TeaRoom; a
                    // Laboratory has no room type of its own and becomes Other.
                    return RoomType.Storage;
                case WavesRoomTypesEnum.OpenOffice:
                    return RoomType.Office;
                case WavesRoomTypesEnum.Nursery:
                    return RoomType.Daycare;
                case WavesRoomTypesEnum.MeetingRoom:
                    return RoomType.MeetingRoom;
                case WavesRoomTypesEnum.Classroom:
                    return RoomType.School;
                case WavesRoomTypesEnum.Laboratory:
                    return RoomType.Other;
                case WavesRoomTypesEnum.Kitchen:
                    return RoomType.Kitchen;
                case WavesRoomTypesEnum.BreakRoom:
                    return RoomType.TeaRoom;
                case WavesRoomTypesEnum.Custom:
                    return RoomType.Office;
                default:
                    return RoomType.Office;
            }
        }
    }
}
