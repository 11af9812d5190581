/*
 * Supplies the access token. Inside an HTTP request it reads the current user's "access_token"
 * claim; outside one it falls back to the cached "access_token" entry.
 */
using Microsoft.AspNetCore.Http;
using Ixdalin.Link.DataAccessor.Contracts.Abstractions;
using System.Security.Claims;

namespace Ixdalin.Link.SenseDeviceAccessor.Infrastructure.TokenService;

public class BlazorTokenService : ITokenService
{
    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly ICacheAccessor _cacheAccessor;

    public BlazorTokenService(IHttpContextAccessor httpContextAccessor, ICacheAccessor cacheAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
        _cacheAccessor = cacheAccessor;
    }

    public async Task<string> GetToken()
    {
        // HttpContext is null outside a request, for example at startup, and only then is the
        // cache consulted.
        if (_httpContextAccessor.HttpContext != null)
        {
            // The claim type must match exactly, case included. With no such claim this returns
            // null and the cache is not tried.
            return _httpContextAccessor.HttpContext.User.Claims.FirstOrDefault(x => x.Type.Equals("access_token"))?.Value;
        }

        return (await _cacheAccessor.GetEntry("access_token"))?.Value?.Value;
    }
}
