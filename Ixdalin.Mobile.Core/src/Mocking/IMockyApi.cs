/*
 * Refit contract for one GET request whose reply the service delays by delay milliseconds.
 */
namespace Ixdalin.Mobile.Core.Mocking
{
    using System.Threading.Tasks;
    using Refit;

    internal interface IMockyApi
    {
        [Get("/v2/5e4fe2143000006000226c47?mocky-delay={delay}ms")]
        Task Get(int delay);
    }
}
