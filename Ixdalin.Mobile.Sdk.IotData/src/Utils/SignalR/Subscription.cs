/*
 * Pairs a component id with its status callback. A null id throws ArgumentException, and the id
 * cannot change after construction.
 */
using Ixdalin.DeviceCommunicator.Dto;
using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public class Subscription
    {
        public Subscription(string id)
        {
            Id = id ?? throw new ArgumentException();
        }

        public string Id { get; private set; }
        public Func<ComponentStatus, Task> Func { get; set; }
    }
}
