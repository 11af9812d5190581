/*
 * Contract for a log that can be sent by email, returning a Response, and tagged with or cleared
 * of a user id.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Utils.Loggers
{
    public interface IShareableLogger
    {
        Task<Response> SendEmail();
        void UpdateUserId(string userId);
        void ClearUserId();
    }
}
