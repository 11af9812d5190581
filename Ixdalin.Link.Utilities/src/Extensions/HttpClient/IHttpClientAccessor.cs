/*
 * Exposes an HttpClient instance through a single read-only property.
 */
namespace Ixdalin.Link.Utilities.Extensions.HttpClient;

public interface IHttpClientAccessor
{
    System.Net.Http.HttpClient Client { get; }
}
