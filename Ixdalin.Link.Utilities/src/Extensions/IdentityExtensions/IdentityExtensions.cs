namespace Ixdalin.Link.Utilities.Extensions.IdentityExtensions
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;
    using System.Security.Principal;
    using System.Text;

    using Newtonsoft.Json;

    /// <summary>
    /// Rensons Identity Claim Types
    /// </summary>
    public class IxdalinClaimTypes
    {
        /// <summary>
        /// The type of claim that will contain the shorty email (ID)
        /// </summary>
        public const string ShortMail = "shortMail";

        /// <summary>
        ///  Packed Permission claim type
        /// </summary>
        public const string PackedPermissionClaimType = "Permissions";

        /// <summary>
        /// The current current user company Id
        /// </summary>
        public const string CurrentUserCompanyId = "currentUserCompanyId";

        /// <summary>
        /// The current user company name
        /// </summary>
        public const string CurrentUserCompanyName = "currentUserCompanyName";

        /// <summary>
        /// The user company list
        /// </summary>
        public const string UserCompanies = "userCompanies";
    }

    /// <summary>
    /// Identity Extensions
    /// </summary>
    public static class IdentityExtensions
    {
        /// <summary>
        /// Retrieve the object identifier (ID) of the signed in identity (user).
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The object Guid.</returns>
        public static Guid ObjectId(this IIdentity identity)
        {
            // The cast throws if the identity is not a ClaimsIdentity.
            Claim ssoIdClaim = ((ClaimsIdentity)identity).FindFirst(ClaimTypes.NameIdentifier);
            if (ssoIdClaim == null)
            {
                // A missing claim gives Guid.Empty.
                return Guid.Empty;
            }

            // A claim that is not a Guid throws FormatException.
            return Guid.Parse(ssoIdClaim.Value);
        }

        /// <summary>
        /// Retrieves the first name of the signed in identity (user). Claim "given name" must be set for the identity.
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The firstname of the identity.</returns>
        public static string FirstName(this IIdentity identity)
        {
            Claim firstNameClaim = ((ClaimsIdentity)identity).FindFirst(ClaimTypes.GivenName);
            if (firstNameClaim == null)
            {
                // A missing claim gives an empty string, not null.
                return string.Empty;
            }

            return firstNameClaim.Value;
        }

        /// <summary>
        /// Retrieves the last name of the signed in identity (user). Claim "surname" must be set for the identity.
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The surname of the identity.</returns>
        public static string LastName(this IIdentity identity)
        {
            Claim lastNameClaim = ((ClaimsIdentity)identity).FindFirst(ClaimTypes.Surname);
            if (lastNameClaim == null)
            {
                return string.Empty;
            }

            return lastNameClaim.Value;
        }

        /// <summary>
        /// Retrieves the email of the signed in identity (user). Claim ClaimTypes.Email must be set for the identity.
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The ClaimTypes.Email of the identity.</returns>
        public static string Email(this IIdentity identity)
        {
            Claim emailClaim = ((ClaimsIdentity)identity).FindFirst(ClaimTypes.Email);

            // If the email claim type is not found we search for the IxdalinID claim type
            if (emailClaim == null)
            {
                // Falls back to the short mail claim when no standard email claim is set.
                emailClaim = ((ClaimsIdentity)identity).FindFirst(IxdalinClaimTypes.ShortMail);
            }

            if (emailClaim == null)
            {
                return string.Empty;
            }

            return emailClaim.Value;
        }

        /// <summary>
        /// Get the company name of the user from the claims principal
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The current user's company name</returns>
        public static string UserCompanyName(this IIdentity identity)
        {
            // Returns null when the claim is missing, unlike the name getters.
            return ((ClaimsIdentity)identity).FindFirst(IxdalinClaimTypes.CurrentUserCompanyName)?.Value;
        }

        /// <summary>
        /// Get the sap of the user from the claims principal
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The current user's company sap id</returns>
        public static string UserCompanySapId(this IIdentity identity)
        {
            // Reads the company ID claim that SetCurrentUserCompany writes.
            return ((ClaimsIdentity)identity).FindFirst(IxdalinClaimTypes.CurrentUserCompanyId)?.Value;
        }

        /// <summary>
        /// Set the user company into the claims principal
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <param name="companySapId">The sap id of the company</param>
        /// <param name="companyName">The name of the company</param>
        /// <param name="roles">All the roles of The user</param>
        public static void SetCurrentUserCompany(this IIdentity identity, string companySapId, string companyName, IList<string> roles = null)
        {
            // as gives null for a non-ClaimsIdentity, so the next line then throws
            // NullReferenceException.
            ClaimsIdentity id = identity as ClaimsIdentity;

            // Old claims are removed first so at most one company name and ID exist.
            if (id.FindFirst(IxdalinClaimTypes.CurrentUserCompanyName) != null)
            {
                id.RemoveClaim(id.FindFirst(IxdalinClaimTypes.CurrentUserCompanyName));
            }

            if (id.FindFirst(IxdalinClaimTypes.CurrentUserCompanyId) != null)
            {
                id.RemoveClaim(id.FindFirst(IxdalinClaimTypes.CurrentUserCompanyId));
            }

            // Claim rejects a null value, so a null name or ID throws here.
            id.AddClaim(new Claim(IxdalinClaimTypes.CurrentUserCompanyName, companyName));
            id.AddClaim(new Claim(IxdalinClaimTypes.CurrentUserCompanyId, companySapId));

            // Null or empty roles keep the existing role claims unchanged.
            if (roles != null && roles.Any())
            {
                if (id.FindFirst(ClaimTypes.Role) != null)
                {
                   // ToList copies the claims so removing them does not change the sequence being
                   // looped over.
                   foreach (Claim claim in id.FindAll(ClaimTypes.Role).ToList())
                   {
                       id.RemoveClaim(claim);
                   }
                }

                foreach (string role in roles)
                {
                    id.AddClaim(new Claim(ClaimTypes.Role, role));
                }
            }
        }

        /// <summary>
        /// Set the user companies into the claims principal
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <param name="companies">All the companies the user has access to</param>
        public static void SetUserCompanies(this IIdentity identity, object companies)
        {
            ClaimsIdentity id = identity as ClaimsIdentity;

            if (id.FindFirst(IxdalinClaimTypes.UserCompanies) != null)
            {
                id.RemoveClaim(id.FindFirst(IxdalinClaimTypes.UserCompanies));
            }

            // The object is stored as Base64 of its JSON so it fits in one claim value.
            var plainTextBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(companies));
            id.AddClaim(new Claim(IxdalinClaimTypes.UserCompanies, Convert.ToBase64String(plainTextBytes)));
        }

        /// <summary>
        /// Get the companies the user has access to from the claims principal
        /// </summary>
        /// <param name="identity">Claim Identity</param>
        /// <returns>The companies the user has aceess to</returns>
        /// <typeparam name="T">The type</typeparam>
        public static T GetUserCompanies<T>(this IIdentity identity)
        {
            string value = null;
            Claim userCompaniesClaim = ((ClaimsIdentity)identity).FindFirst(IxdalinClaimTypes.UserCompanies);

            if (userCompaniesClaim != null)
            {
                // A claim that is not valid Base64 throws FormatException.
                var base64EncodedBytes = Convert.FromBase64String(userCompaniesClaim.Value);
                value = Encoding.UTF8.GetString(base64EncodedBytes);
            }

            // A missing claim gives default(T).
            return value != null ? JsonConvert.DeserializeObject<T>(value) : default;
        }
    }
}
