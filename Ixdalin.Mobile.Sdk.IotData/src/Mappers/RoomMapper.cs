/*
 * Converts a RoomDto into a Room. Enum.Parse matches the type text case-sensitively and throws on
 * text naming no RoomType, and the component ids are copied into a new collection.
 */
using System;
using System.Collections.ObjectModel;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class RoomMapper
    {
        public static Room ToModel(this RoomDto source)
        {
            return new Room
            {
                Id           = source.Id,
                Name         = source.Name,
                Type         = (RoomType) Enum.Parse(typeof(RoomType), source.Type),
                ComponentIds = new ObservableCollection<Guid>(source.ComponentIds)
            };
        }
    }
}
