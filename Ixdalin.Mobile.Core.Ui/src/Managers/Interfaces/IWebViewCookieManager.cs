/*
 * Contract for an asynchronous call that clears web view cookies for one site.
 */
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Core.Ui.Managers.Interfaces
{
    public interface IWebViewCookieManager
    {
        public Task ClearCookiesFromSomfyAsync();
    }
}
