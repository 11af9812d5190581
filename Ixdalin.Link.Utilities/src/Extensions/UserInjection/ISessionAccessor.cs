/*
 * Exposes the current request's user and HttpContext, plus per-user values such as id, email and
 * admin status.
 */
using System;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Ixdalin.Link.Utilities.Extensions.UserInjection;

public interface ISessionAccessor
{
    ClaimsPrincipal GetUser();
    HttpContext Context();
    Guid? UserId();
    string UserEmail();
    string GetCompanySapId();
    bool IsUserAdmin();
}
