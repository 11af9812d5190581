/*
 * Returns an access token; the bootstrapper passes GetToken to RestServiceFactory as its token
 * callback.
 */
namespace Ixdalin.Link.SenseDeviceAccessor.Infrastructure.TokenService;

public interface ITokenService
{
    Task<string> GetToken();
}
