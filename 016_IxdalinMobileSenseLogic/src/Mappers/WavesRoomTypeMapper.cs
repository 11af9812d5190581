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
                    return RoomType.Bathroom;
                case WavesRoomTypesEnum.Fitness:
                    return RoomType.Fitness;
                case WavesRoomTypesEnum.Storage:
                    // The names differ on each side: Storage becomes StorageRoom and Classroom
                    // becomes ClassRoom.
                    return RoomType.StorageRoom;
                case WavesRoomTypesEnum.OpenOffice:
                    return RoomType.OpenOffice;
                case WavesRoomTypesEnum.Nursery:
                    return RoomType.Nursery;
                case WavesRoomTypesEnum.MeetingRoom:
                    return RoomType.MeetingRoom;
                case WavesRoomTypesEnum.Classroom:
                    return RoomType.ClassRoom;
                case WavesRoomTypesEnum.Laboratory:
                    return RoomType.Laboratory;
                case WavesRoomTypesEnum.Kitchen:
                    return RoomType.Kitchen;
                case WavesRoomTypesEnum.BreakRoom:
                    return RoomType.BreakRoom;
                case WavesRoomTypesEnum.Custom:
                    return RoomType.Office;
                default:
                    return RoomType.Office;
            }
        }
    }
}
