/*
 * Contract for a disposable SignalR wrapper, set up through Initialize with a SignalrConfig.
 */
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public interface ISignalr : IDisposable
    {
        void Initialize(SignalrConfig cfg);
    }
}
