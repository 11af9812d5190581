/*
 * Room categories serialized by member name through StringEnumConverter, covering home, public and
 * outdoor spaces.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
  [JsonConverter(typeof(StringEnumConverter))]
  public enum RoomType
  {
    /// <summary>
    /// Numbers follow declaration order from BathRoom 0, so only appending keeps stored numeric
    /// values stable; JSON uses names, so renaming changes the wire text.
    /// </summary>
    BathRoom,

    Home,

    //Day zone
    HomeDayZone,

    //Night zone
    HomeNightZone,

    BathRoomWithoutToilet,
    
    BedRoom,
    
    ClosedKitchen,

    Garden,

    Kitchen,

    LaundryRoom,

    LivingRoom,

    Office,

    Shower,

    Storage,

    Toilet,

    BabyRoom,

    Basement,

    DiningRoom,

    Dresser,

    Garage,

    Hallway,

    HobbyRoom,

    KidsRoom,

    MediaRoom,

    PlayRoom,

    SittingRoom,

    Spa,

    Bar,

    Cinema,

    DanceStudio,

    Daycare,

    Fitness,

    Hotel,

    ManufacturingHall,

    Library,

    Market,

    MeetingRoom,

    MultipurposeHall,

    Museum,

    OfficeBuilding,

    Other,

    Park,

    ParkingPlace,

    Reception,

    Restaurant,

    RestRoom,

    School,

    Shop,

    SportPlace,

    Store,

    StudioFlat,

    Study,

    SwimmingPool,

    TeaRoom,

    Theatre,

    TouristicPlace,

    WorkingRoom,

    TeenagerRoom,

    MasterBedroom,

    SecondBedroom,

    ParentsRoom,

    DentalOffice,

    PianoRoom,

    Attic,

    GroceryRoom,

    WineRoom,

    GuestRoom,

    OpenSpaceRoom,

    Amenity,

    Cloakroom,

    ConsultationRoom,

    HomeOffice,

    Loggia,

    Orangery,

    Stairwell,

    Terrace,

    UtilityRoom,

    Veranda,

    Workshop,

    Gym,

    Outdoor,

    Religion,

    RinseRoom,

    WaitingRoom,

    /// <summary>
    /// Wellness is last; new members go after it to keep earlier numbers.
    /// </summary>
    Wellness
  }
}
