/*
 * Maps room-type enums to display strings: icon strings for the Waves room enum and for RoomType,
 * and translation keys for RoomType zones and Waves flow-rate labels. Each method is a plain
 * switch whose default returns an empty string, so an unlisted or undefined value gives empty text
 * instead of an exception. The flow-rate method handles four Waves types itself and sends every
 * other one through WavesRoomTypeMapper into the RoomType key table. The icon converters call the
 * two icon methods.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Mappers;

namespace Ixdalin.Mobile.Sense.Extensions;

public static class WavesRoomTypeEnumExtensions
{
    /// <summary>
    /// Several Waves types share one string, and each string here equals the one GetZoneIconString
    /// gives for a RoomType. For example, Kitchen and ClosedKitchen return the same value as
    /// RoomType.Kitchen, and Toilet matches RoomType.Toilet.
    /// </summary>
    public static string GetWavesIconString(this WavesRoomTypesEnum wavesRoomType)
    {
        switch (wavesRoomType)
        {
            // Bathroom and BathroomWithoutToilet share the icon that RoomType.BathRoom and
            // RinseRoom also use.
            case WavesRoomTypesEnum.Bathroom:
            case WavesRoomTypesEnum.BathroomWithoutToilet:
                return "\uE94E";

            case WavesRoomTypesEnum.ClosedKitchen:
            case WavesRoomTypesEnum.Kitchen:
                return "\uE922";

            case WavesRoomTypesEnum.Toilet:
                return "\uE926";

            // SingleBedroom returns the same string as RoomType.Shower, while Bedroom returns the
            // one used for RoomType.BedRoom and StudioFlat.
            case WavesRoomTypesEnum.SingleBedroom:
                return "\uE953";
            case WavesRoomTypesEnum.Bedroom:
                return "\uE964";
            // LivingRoomWithKitchen shares its string with RoomType.WaitingRoom, and Living shares
            // its string with RoomType.LivingRoom.
            case WavesRoomTypesEnum.LivingRoomWithKitchen:
                return "\uE908";
            case WavesRoomTypesEnum.Living:
                return "\uE900";
            // BasementLaundry matches RoomType.LaundryRoom, and Office matches RoomType.Office and
            // Study.
            case WavesRoomTypesEnum.BasementLaundry:
                return "\uE962";
            case WavesRoomTypesEnum.Office:
                return "\uE936";
            // Any Waves value without a case, including an undefined numeric value, yields an
            // empty string, which DashboardIconStringToIconConverter passes on unchanged.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Some strings serve more than one room type, for example Restaurant and DiningRoom, School
    /// and HobbyRoom, Cinema and MediaRoom, so an icon alone does not identify the room type.
    /// </summary>
    public static string GetZoneIconString(this RoomType roomType)
    {
        switch (roomType)
        {
            case RoomType.Store:
                return "\uE94A";

            case RoomType.Shop:
                return "\uE956";

            case RoomType.Market:
                return "\uE925";

            case RoomType.Daycare:
                return "\uE90E";

            case RoomType.School:
                return "\uE91D";

            case RoomType.RestRoom:
                return "\uE954";

            case RoomType.OfficeBuilding:
                return "\uE907";

            case RoomType.ManufacturingHall:
                return "\uE923";

            case RoomType.MeetingRoom:
                return "\uE91F";

            case RoomType.Hotel:
                return "\uE942";

            case RoomType.Reception:
                return "\uE911";

            case RoomType.TouristicPlace:
                return "\uE90A";

            case RoomType.Museum:
                return "\uE929";

            case RoomType.Theatre:
                return "\uE948";

            case RoomType.Cinema:
                return "\uE928";

            case RoomType.MultipurposeHall:
                return "\uE913";

            case RoomType.Library:
                return "\uE955";

            case RoomType.Gym:
                return "\uE91E";

            case RoomType.Fitness:
                return "\uE91C";

            case RoomType.DanceStudio:
                return "\uE95B";

            case RoomType.SwimmingPool:
                return "\uE951";

            case RoomType.Restaurant:
                return "\uE961";

            case RoomType.TeaRoom:
                return "\uE940";

            case RoomType.Bar:
                return "\uE92C";

            case RoomType.Park:
                return "\uE949";

            case RoomType.ParkingPlace:
                return "\uE927";

            case RoomType.Other:
                return "\uE905";

            // Paired cases fall through to one return, so both members of each pair get the same
            // icon.
            case RoomType.ClosedKitchen:
            case RoomType.Kitchen:
                return "\uE922";

            case RoomType.LivingRoom:
                return "\uE900";

            case RoomType.BathRoom:
            case RoomType.RinseRoom:
                return "\uE94E";

            case RoomType.Shower:
                return "\uE953";

            case RoomType.LaundryRoom:
                return "\uE962";

            case RoomType.Toilet:
                return "\uE926";

            case RoomType.BedRoom:
            case RoomType.StudioFlat:
                return "\uE964";

            case RoomType.KidsRoom:
                return "\uE92F";

            case RoomType.Office:
            case RoomType.Study:
                return "\uE936";

            case RoomType.PlayRoom:
                return "\uE95F";

            case RoomType.Storage:
                return "\uE915";

            case RoomType.Basement:
                return "\uE93C";

            case RoomType.DiningRoom:
                return "\uE961";

            case RoomType.Hallway:
                return "\uE912";

            case RoomType.BabyRoom:
                return "\uE92B";

            case RoomType.MediaRoom:
                return "\uE928";

            case RoomType.Garage:
                return "\uE931";

            case RoomType.HobbyRoom:
                return "\uE91D";

            case RoomType.Dresser:
                return "\uE916";

            case RoomType.Wellness:
                return "\uE91B";

            case RoomType.WaitingRoom:
                return "\uE908";

            case RoomType.Garden:
                return "\uE902";

            // Outdoor has an icon here but no case in GetZoneNameTranslationKey, so its
            // translation key is an empty string.
            case RoomType.Outdoor:
                return "\uE934";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Most keys follow the enum name in snake case after "room_type_", but not all. Gym gives
    /// "room_type_sport_place", Shower gives "room_type_shower_room", and RinseRoom shares
    /// BathRoom's "room_type_bathroom".
    /// </summary>
    public static string GetZoneNameTranslationKey(this RoomType roomType)
    {
        switch (roomType)
        {
            case RoomType.Store:
                return "room_type_store";

            case RoomType.Shop:
                return "room_type_shop";

            case RoomType.Market:
                return "room_type_market";

            case RoomType.Daycare:
                return "room_type_daycare";

            case RoomType.School:
                return "room_type_school";

            case RoomType.RestRoom:
                return "room_type_restroom";

            case RoomType.OfficeBuilding:
                return "room_type_office_building";

            case RoomType.ManufacturingHall:
                return "room_type_manufacturing_hall";

            case RoomType.MeetingRoom:
                return "room_type_meeting_room";

            case RoomType.Hotel:
                return "room_type_hotel";

            case RoomType.Reception:
                return "room_type_reception";

            case RoomType.TouristicPlace:
                return "room_type_touristic_place";

            case RoomType.Museum:
                return "room_type_museum";

            case RoomType.Theatre:
                return "room_type_theatre";

            case RoomType.Cinema:
                return "room_type_cinema";

            case RoomType.MultipurposeHall:
                return "room_type_multipurpose_hall";

            case RoomType.Library:
                return "room_type_library";

            case RoomType.Gym:
                return "room_type_sport_place";

            case RoomType.Fitness:
                return "room_type_fitness";

            case RoomType.DanceStudio:
                return "room_type_dance_studio";

            case RoomType.SwimmingPool:
                return "room_type_swimming_pool";

            case RoomType.Restaurant:
                return "room_type_restaurant";

            case RoomType.TeaRoom:
                return "room_type_tea_room";

            case RoomType.Bar:
                return "room_type_bar";

            case RoomType.Park:
                return "room_type_park";

            case RoomType.ParkingPlace:
                return "room_type_parking_place";

            case RoomType.Other:
                return "room_type_other";

            // ClosedKitchen has no case in this method, unlike GetZoneIconString where it is
            // paired with Kitchen, so it falls through to the empty-string default.
            case RoomType.Kitchen:
                return "room_type_kitchen";

            case RoomType.LivingRoom:
                return "room_type_living_room";

            case RoomType.BathRoom:
            case RoomType.RinseRoom:
                return "room_type_bathroom";

            case RoomType.Shower:
                return "room_type_shower_room";

            case RoomType.LaundryRoom:
                return "room_type_laundry_room";

            case RoomType.Toilet:
                return "room_type_toilet";

            case RoomType.BedRoom:
                return "room_type_bedroom";

            case RoomType.KidsRoom:
                return "room_type_kids_room";

            case RoomType.Office:
                return "room_type_office";

            case RoomType.PlayRoom:
                return "room_type_playroom";

            case RoomType.Storage:
                return "room_type_storage";

            case RoomType.Basement:
                return "room_type_basement";

            case RoomType.DiningRoom:
                return "room_type_dining_room";

            case RoomType.Hallway:
                return "room_type_hallway";

            case RoomType.BabyRoom:
                return "room_type_babyroom";

            case RoomType.MediaRoom:
                return "room_type_media_room";

            case RoomType.Garage:
                return "room_type_garage";

            case RoomType.HobbyRoom:
                return "room_type_hobby_room";

            case RoomType.Dresser:
                return "room_type_dresser";

            case RoomType.Wellness:
                return "room_type_wellness";

            case RoomType.WaitingRoom:
                return "room_type_waiting_room";

            case RoomType.StudioFlat:
                return "room_type_studio_flat";

            case RoomType.Study:
                return "room_type_study";

            case RoomType.Garden:
                return "room_type_garden";

            // Outdoor and ClosedKitchen, which both have icons, end up here, so callers receive an
            // empty key for them.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only the four kitchen and bathroom Waves types get dedicated flow-rate keys. This keeps
    /// BathroomWithoutToilet and ClosedKitchen separate from Bathroom and Kitchen even though they
    /// share icons with them, for example Kitchen gives "room_type_flowrate_kitchen".
    /// </summary>
    public static string GetZoneNameTranslationKeyForFlowRates(this WavesRoomTypesEnum wavesRoomType)
    {
        switch (wavesRoomType)
        {
            case WavesRoomTypesEnum.Bathroom:
                return "room_type_flowrate_bathroom";
            
            case WavesRoomTypesEnum.BathroomWithoutToilet:
                return "room_type_flowrate_bathroom_without_toilet";

            case WavesRoomTypesEnum.Kitchen:
                return "room_type_flowrate_kitchen";

            case WavesRoomTypesEnum.ClosedKitchen:
                return "room_type_flowrate_closed_kitchen";

            // Every other Waves type is converted to a RoomType and looked up in the general key
            // table, so its flow-rate label equals that RoomType's zone label. If the mapped
            // RoomType has no key there, the result is an empty string.
            default:
                return WavesRoomTypeMapper.ToRoomType(wavesRoomType).GetZoneNameTranslationKey();
        }
    }
}
