/*
 * Sets up AutoMapper conversions between the device models from the mobile SDK and utilities
 * layers and the DeviceOverviewEntry used by the devices overview query. Three source types feed
 * the same overview entry: DeviceDto, Device and DeviceDetails. Each map is declared two-way with
 * ReverseMap, and the nested configuration type has its own map. AutoMapper only uses this profile
 * once it is added to a mapper configuration.
 */
using AutoMapper;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.Utilities.Entities;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Link.DeviceManager.Infrastructure.MappingProfiles;

public class DeviceMapping : Profile
{
    public DeviceMapping()
    {
        // Every member is named explicitly even though source and target names match.
        // Configuration is a nested object, so AutoMapper converts it with the
        // DeviceConfigurationDto map declared below rather than copying the reference.
        CreateMap<DeviceDto, DeviceOverviewEntry>()
            .ForMember(x => x.WarrantyNumber, config =>
            {
                config.MapFrom(src => src.WarrantyNumber);
            }).ForMember(x => x.IpAddress, config =>
            {
                config.MapFrom(src => src.IpAddress);
            })
            .ForMember(x => x.MacAddress, config =>
            {
                config.MapFrom(src => src.MacAddress);
            })
            .ForMember(x => x.ProductFamily, config =>
            {
                config.MapFrom(src => src.ProductFamily);
            })
            .ForMember(x => x.SerialNumber, config =>
            {
                config.MapFrom(src => src.SerialNumber);
            }).ForMember(x => x.FirmwareVersion, config =>
            {
                config.MapFrom(src => src.FirmwareVersion);
            })
            .ForMember(x => x.Description, config =>
            {
                config.MapFrom(src => src.Description);
            })
            .ForMember(x => x.IsOnline, config =>
            {
                config.MapFrom(src => src.IsOnline);
            })
            .ForMember(x => x.Configuration, config =>
            {
                config.MapFrom(src => src.Configuration);
            }).ReverseMap();

        // Properties are matched by name only, and ReverseMap lets an entry be turned back into a
        // DTO when a DeviceOverviewEntry is reversed.
        CreateMap<DeviceConfigurationDto, DeviceConfigurationEntry>().ReverseMap();
        // Configuration is not listed for Device, so that member is left to AutoMapper's default
        // name matching.
        CreateMap<Device, DeviceOverviewEntry>()
            .ForMember(x => x.WarrantyNumber, config =>
            {
                config.MapFrom(src => src.WarrantyNumber);
            }).ForMember(x => x.IpAddress, config =>
            {
                config.MapFrom(src => src.IpAddress);
            })
            .ForMember(x => x.MacAddress, config =>
            {
                config.MapFrom(src => src.MacAddress);
            })
            .ForMember(x => x.ProductFamily, config =>
            {
                config.MapFrom(src => src.ProductFamily);
            })
            .ForMember(x => x.SerialNumber, config =>
            {
                config.MapFrom(src => src.SerialNumber);
            }).ForMember(x => x.FirmwareVersion, config =>
            {
                config.MapFrom(src => src.FirmwareVersion);
            })
            .ForMember(x => x.Description, config =>
            {
                config.MapFrom(src => src.Description);
            })
            .ForMember(x => x.IsOnline, config =>
            {
                config.MapFrom(src => src.IsOnline);
            }).ReverseMap();

        // Here the names differ, so the mapping matters: Name fills Description and Online fills
        // IsOnline. For example, a DeviceDetails with Name "Hall unit" and Online true gives an
        // entry with Description "Hall unit" and IsOnline true. IpAddress, MacAddress and
        // ProductFamily are left to name matching.
        CreateMap<DeviceDetails, DeviceOverviewEntry>()
            .ForMember(x => x.WarrantyNumber, config =>
            {
                config.MapFrom(src => src.WarrantyNumber);
            })
              .ForMember(x => x.SerialNumber, config =>
              {
                  config.MapFrom(src => src.SerialNumber);
              }).ForMember(x => x.FirmwareVersion, config =>
              {
                  config.MapFrom(src => src.FirmwareVersion);
              })
            .ForMember(x => x.Description, config =>
            {
                // ReverseMap inverts this simple member path, so reversing copies Description back
                // into Name.
                config.MapFrom(src => src.Name);
            })
            .ForMember(x => x.IsOnline, config =>
            {
                config.MapFrom(src => src.Online);
            }).ReverseMap();
    }
}
