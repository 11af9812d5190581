/*
 * Builds Residence models from residence DTOs. The summary overload copies only identity fields.
 * The details overload maps components first, then rooms and devices, linking each room and device
 * to the mapped Component objects by id, so the residence, its rooms and its devices share the
 * same Component instances. Device linking also stamps each linked component with that device's
 * type, hub id and serial number.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class ResidenceMapper
    {
        /// <summary>
        /// Components, Rooms and Devices are not set here and keep whatever defaults Residence
        /// gives them.
        /// </summary>
        public static Residence ToModel(this ResidenceDto source)
        {
            var model = new Residence()
            {
                Id   = source.Id,
                Name = source.Name,
                LastModifiedDate = source.LastModifiedDate,
            };

            return model;
        }

        public static Residence ToModel(this ResidenceDetailsDto source)
        {
            var model = new Residence
            {
                Id   = source.Id,
                Name = source.Name,
                LastModifiedDate = source.LastModifiedDate,
                Components = new ObservableCollection<Component>(),
                Rooms      = new ObservableCollection<Room>(),
                Devices    = new ObservableCollection<Device>()
            };

            if (source.Components != null)
            {
                var components = source.Components.Select(c => c.ToModel()).Where(c => c != null).ToList();

                // Components that map to null or have an empty Key are dropped, so any room or
                // device id that refers to them is skipped by the null checks on lookup below.
                components.RemoveAll(c => string.IsNullOrEmpty(c.Key));

                model.Components = new ObservableCollection<Component>(components);
            }

            if (source.Rooms != null)
            {
                model.Rooms = new ObservableCollection<Room>(source.Rooms.Select(c => c.ToModel()));

                foreach (var hwuGroup in source.Rooms)
                {
                    // RoomMapper.ToModel copies Id, so each DTO finds its own room. Two rooms with
                    // the same id make SingleOrDefault throw InvalidOperationException.
                    var room = model.Rooms.SingleOrDefault(c => c.Id == hwuGroup.Id);

                    if (room == null)
                    {
                        throw new ArgumentException("Non-existing room: " + hwuGroup.Id);
                    }

                    foreach (Guid hwuId in hwuGroup.ComponentIds)
                    {
                        // Ids with no mapped component are ignored. A duplicate component Id makes
                        // SingleOrDefault throw.
                        var hwu = model.Components.SingleOrDefault(c => c.Id == hwuId);

                        if (hwu != null)
                        {
                            room.Components.Add(hwu);
                        }
                    }
                }
            }

            if (source.Devices != null)
            {
                // Devices are stored sorted by DeviceId, and the lookups below match DeviceId
                // against each DTO's Id.
                model.Devices = new ObservableCollection<Device>(source.Devices.Select(c => c.ToModel()).OrderBy(c => c.DeviceId));

                foreach (var deviceDto in source.Devices)
                {
                    var device = model.Devices.SingleOrDefault(d => d.DeviceId == deviceDto.Id);

                    if (device == null)
                    {
                        throw new ArgumentException("Non-existing device: " + deviceDto.Id);
                    }

                    foreach (Guid hwuId in deviceDto.ComponentIds)
                    {
                        var hwu = model.Components.SingleOrDefault(c => c.Id == hwuId);

                        if (hwu != null)
                        {
                            device.Components.Add(hwu);

                            // When a component id appears under several devices, the device
                            // processed last overwrites these three values.
                            hwu.ConnectedDeviceType     = device.DeviceType;
                            hwu.ConnectedIoTHubDeviceId = device.IoTHubDeviceId;
                            hwu.SerialNumber            = device.SerialNumber;
                        }
                    }
                }
            }

            return model;
        }
    }
}
