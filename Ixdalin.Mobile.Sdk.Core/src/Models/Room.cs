/*
 * Component group that adds a room type and the ids of the components in it.
 */
using System;
using System.Collections.ObjectModel;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Room : ComponentGroup
    {
        public RoomType Type { get; set; }

        public ObservableCollection<Guid> ComponentIds { get; set; }
    }
}
