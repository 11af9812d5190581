/*
 * Defines the AutoMapper profile that converts between the SDK's domain models and the request and
 * response types. Every map is set up in the constructor, so the profile takes effect only once it
 * is added to a mapper configuration. Most pairs call ReverseMap, so each direction is available.
 * A few response types also map straight to their request types, so a value that was read can be
 * sent back.
 */
using AutoMapper;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Helpers;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Requests;
using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

namespace Ixdalin.Mobile.Sdk.VentilationControl
{
    /// <summary>
    /// Mapping profile.
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    public class MappingProfile : AutoMapper.Profile
    {
        /// <summary>
        /// Internal, so only code in this assembly can create the profile with new.
        /// </summary>
        internal MappingProfile()
        {
            CreateMap<Error, ErrorResponse>().ReverseMap();
            CreateMap<Models.Profile, ProfileResponse>().ReverseMap();
            CreateMap<Program, ProgramResponse>().ReverseMap();
            CreateMap<ConstellationRoom, RoomResponse>().ReverseMap();
            CreateMap<Silent, SilentResponse>().ReverseMap();
            CreateMap<Silent, SilentRequest>().ReverseMap();
            CreateMap<Demand, DemandResponse>().ReverseMap();
            CreateMap<Demand, DemandRequest>().ReverseMap();
            // Response-to-request maps such as this one let a value read from the device be sent
            // back unchanged, without going through the domain model.
            CreateMap<DemandRequest, DemandResponse>().ReverseMap();
            CreateMap<Boost, BoostResponse>().ReverseMap();
            CreateMap<Boost, BoostRequest>().ReverseMap();
            CreateMap<BoostResponse, BoostRequest>().ReverseMap();
            CreateMap<GlobalRoomSettings, GlobalRoomResponse>().ReverseMap();
            CreateMap<GlobalRoomResponse, GlobalRoomRequest>().ReverseMap();
            CreateMap<GlobalRoomSettings, WavesGlobalRoomRequest>().ReverseMap();
            CreateMap<GlobalRoomSettings, HealthboxGoGlobalRoomRequest>().ReverseMap();
            CreateMap<GlobalRoomSettings, GlobalRoomRequest>().ReverseMap();
            CreateMap<GlobalConstellationResponse, AddressResponse>().ReverseMap();
            CreateMap<GlobalConstellationResponse, GlobalConstellationRequest>().ReverseMap();
            CreateMap<CalibrationInformationResponse, CalibrationResponse>().ReverseMap();
            CreateMap<Static, StaticRequest>().ReverseMap();
            CreateMap<Static, StaticResponse>().ReverseMap();
            CreateMap<StaticResponse, StaticRequest>().ReverseMap();
            CreateMap<DeviceInformation, DeviceInformationResponse>().ReverseMap();
            CreateMap<GlobalDateTimeResponse, GlobalDateTimeRequest>().ReverseMap();
            CreateMap<LedFeedbackSettingsRequest, LedFeedbackSettingsResponse>().ReverseMap();
            CreateMap<DarkModeSettingsRequest, DarkModeSettingsResponse>().ReverseMap();
            CreateMap<ComfortIndexSettingsRequest, ComfortIndexSettingsResponse>().ReverseMap();
            CreateMap<ManualDecisionSettingsRequest, ManualDecisionSettingsResponse>().ReverseMap();
            CreateMap<ClientModeStatusResponse, ClientModeStatus>().ReverseMap();
            CreateMap<ClientModePingResponse, ClientModePingStatus>().ReverseMap();
            CreateMap<ApModeStatusResponse, ApModeStatus>().ReverseMap();
            // This map sets Security by hand and has no ReverseMap, because the conversion below
            // runs only from the response string to the enum.
            CreateMap<ScanResultResponse, ScanResult>().ForMember(dest => dest.Security, opt =>
            {
                opt.MapFrom((source, dest) =>
                {
                    // Example: a Security value of "unsupported" yields Wpa2Psk. Any other string
                    // goes to EnumParser, and one it cannot parse becomes Unknown.
                    if(source.Security == "unsupported")
                    {
                        return WifiSecurityEnum.Wpa2Psk;
                    }

                    return EnumParser.TryParseEnum(source.Security, out WifiSecurityEnum security) ? security : WifiSecurityEnum.Unknown;
                });
            });
            CreateMap<ConfiguredStateResponse, ConfiguredStateRequestDto>().ReverseMap();
            // Separate one-way map for the reverse direction, which uses AutoMapper's default
            // member matching instead of the custom Security rule.
            CreateMap<ScanResult, ScanResultResponse>();
            CreateMap<ManualSensorRequest, ManualSensorResponse>().ReverseMap();
            CreateMap<ConstellationResponse, ConstellationRequest>().ReverseMap();
        }
    }
}
