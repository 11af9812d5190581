/*
 * Holds the one-minute margin TokenInformation uses to report a token as expired early.
 */
using System;

namespace Ixdalin.Mobile.Core.Logic.Constants
{
    internal static class TokenConstants
    {
        public static TimeSpan TokenExpirationDelayTimeSpan = TimeSpan.FromMinutes(1);
    }
}
