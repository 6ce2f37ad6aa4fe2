/*
 * Wraps a set of claims, taken from a given ClaimsIdentity or from the current HTTP request's
 * user, and answers questions about them. Single-valued claims (email, account id, trustee id) are
 * looked up by claim type. Repository, form and analytics-report permissions come from role claims
 * whose value is a name or id followed by a fixed suffix. Every member reads the same claims
 * sequence, fixed at construction, and CanCreateAnalyticsReport also caches its filtered role
 * query in a field on first use.
 */
using System;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using System.Security.Claims;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Reads OAUTH Claims and parses relevant information.
    /// </summary>
    public class ClaimsReader
    {
        /// <summary>
        /// Claim type shared by all three suffix-based role lookups; the role itself is carried in
        /// the claim value.
        /// </summary>
        private const string LfRoleType = @"http://obnevio.com/identity/claims/catalyst/roles";
        private const string AccountIdClaimType = @"http://obnevio.com/identity/claims/catalyst/customerid";
        private const string TrusteeIdClaimType = @"http://obnevio.com/identity/claims/catalyst/trusteeid";
        private const string EmailClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        private const string CreateSessionSuffix = ":CreateSession";
        private const string CreateFormSessionSuffix = ":CreateFormsSession";
        private const string CreateAnalyticsReportSuffix = ":DesignReport";

        /// <summary>
        /// Never null after construction, because the private constructor substitutes an empty
        /// array.
        /// </summary>
        IEnumerable<Claim> claims;
        /// <summary>
        /// Filtered query built on the first CanCreateAnalyticsReport call and reused afterwards;
        /// being a lazy LINQ query, it is enumerated again by each call.
        /// </summary>
        IEnumerable<Claim> analyticsReportRoleClaims;

        /// <summary>
        /// Reads OAUTH claims from the given identity.
        /// </summary>
        public ClaimsReader(ClaimsIdentity claimsId) : this(claimsId.Claims) { }

        private ClaimsReader(IEnumerable<Claim> claims)
        {
            this.claims = claims ?? new Claim[0];
        }

        /// <summary>
        /// Tries to get claims stored in HttpContext ClaimsPrinciple. Returns empty claims otherwise.
        /// </summary>
        public static ClaimsReader GetCurrentClaims()
        {
            // The null-conditional chain yields null outside a request, when there is no user, or
            // when the identity is not claims-based. All three cases produce an empty reader
            // rather than an error.
            ClaimsIdentity claimsId = HttpContext.Current?.User?.Identity as ClaimsIdentity;

            if (claimsId == null)
            {
                return new ClaimsReader(new Claim[0]);
            }

            return new ClaimsReader(claimsId.Claims);
        }

        public string EmailAddress
        {
            get
            {
                // SingleOrDefault returns null when the claim is absent and throws
                // InvalidOperationException when more than one email claim is present; AccountId
                // and TrusteeId behave the same way.
                return claims
                    .Where(claim => claim.Type == EmailClaimType)
                    .Select(claim => claim.Value)
                    .SingleOrDefault();
            }
        }

        public string AccountId
        {
            get
            {
                return claims
                    .Where(claim => claim.Type == AccountIdClaimType)
                    .Select(claim => claim.Value)
                    .SingleOrDefault();
            }
        }

        public string TrusteeId
        {
            get
            {
                return claims
                    .Where(claim => claim.Type == TrusteeIdClaimType)
                    .Select(claim => claim.Value)
                    .SingleOrDefault();
            }
        }

        public IEnumerable<string> GetRepositories()
        {
            // Strips the suffix to leave the repository name, so "repo1:CreateSession" gives
            // "repo1". A value ending in ":CreateFormsSession" does not end in ":CreateSession",
            // so forms roles never show up here. The query runs only when the caller enumerates
            // it.
            return claims
                .Where(claim => claim.Type == LfRoleType && claim.Value.EndsWith(CreateSessionSuffix))
                .Select(claim => claim.Value.Substring(0, claim.Value.Length - CreateSessionSuffix.Length));
        }

        public IEnumerable<string> GetForms()
        {
            // Same stripping with the forms suffix, so "formsA:CreateFormsSession" yields
            // "formsA".
            return claims
                .Where(claim => claim.Type == LfRoleType && claim.Value.EndsWith(CreateFormSessionSuffix))
                .Select(claim => claim.Value.Substring(0, claim.Value.Length - CreateFormSessionSuffix.Length));
        }

        /// <summary>
        /// Checks for the CreateAnalyticsReport claims.
        /// </summary>
        /// <param name="customerId">If this parameter is passed, then it check it is within claims specified.</param>
        public bool CanCreateAnalyticsReport(string customerId = null)
        {
            // With no customer passed in, the check falls back to this reader's own account id
            // claim.
            if (string.IsNullOrEmpty(customerId))
            {
                customerId = AccountId;
            }

            if (analyticsReportRoleClaims == null)
            {
                // Keeps role claims ending in ":DesignReport", which is 13 characters. For
                // customer "C42", the value "C42:DesignReport" passes the later check because 3 +
                // 13 = 16 matches its length. Customer "C4" also matches the prefix but needs a
                // length of 15, so it fails.
                analyticsReportRoleClaims = claims.Where(claim => claim.Type == LfRoleType && claim.Value.EndsWith(CreateAnalyticsReportSuffix));
            }

            // The role must be the customer ID followed directly by the suffix.
            return analyticsReportRoleClaims.Any(claim => claim.Value.StartsWith(customerId) && claim.Value.Length == customerId.Length + CreateAnalyticsReportSuffix.Length);
        }
    }
}
