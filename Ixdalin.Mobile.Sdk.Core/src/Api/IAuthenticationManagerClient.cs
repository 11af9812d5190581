/*
 * Write-only slot for an async callback returning a possibly null access token.
 */
using System;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public interface IAuthenticationManagerClient
    { 
        Func<Task<string?>>? AccessTokenCallback { set; }
    }
}
