/*
 * Holds the token callback that Signalr passes to the hub connection as its access token provider.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public class SignalrAuth : IAuthenticationManagerClient
    {
        public Func<Task<string>> AccessTokenCallback { get; set; }
    }
}
