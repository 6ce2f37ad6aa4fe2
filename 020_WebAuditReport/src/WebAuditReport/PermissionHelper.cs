/*
 * Works out which repositories the current user may report on. In ACS mode the answer comes from
 * the user's claims through Acs. Otherwise a claims reader wraps the user's identity, and each
 * configured repository is checked against its allowed and denied trustees.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebAuditReport;
using AuditCommon.Search;
using WebAuditConfig;
using AuditCommon.Settings;
using AuditCommon.Authentication;
using System.Web.Security;
using AuditRemoting;

namespace WebAuditReport
{
    public class PermissionHelper
    {
        public static IEnumerable<string> GetRepositoriesForCurrentUser(HttpContext context)
        {
            // ACS mode does not consult the trustee lists at all.
            if (AuditCommon.Settings.Configuration.Mode == Mode.IsAcs)
            {
                var acsBarrier = new Acs(context);
                return acsBarrier.GetRepositoryReportingClaims();
            }
            else
            {
                IClaimsReader reader;
                // Windows identities are read through WindowsIdentityReader; any other identity
                // goes to LfdsClaimsReader.
                if (context.User.Identity is System.Security.Principal.WindowsIdentity)
                {
                    reader = new WindowsIdentityReader((System.Security.Principal.WindowsPrincipal)context.User);
                }
                else
                {
                    // generic IClaimsIdentity
                    reader = new LfdsClaimsReader(context.User.Identity);
                }
                return FindAllowedRepositories(reader);
            }
        }

        /// <summary>
        /// For each repository, matching any allowed trustee grants access. If at least one allowed
        /// match is a user, the deny list is skipped. Otherwise only matching denied trustees that
        /// are users revoke access, and denied non-user trustees have no effect. Example: a user
        /// who matches allowed non-user trustee G and denied user U is excluded, but one who also
        /// matches an allowed user trustee is included.
        /// </summary>
        private static IEnumerable<string> FindAllowedRepositories(IClaimsReader reader)
        {
            var allAllowed = new List<string>();
            var config = Client.GetReportConfiguration();
            foreach (var oneConfig in config.GetAllRepositories())
            {
                var foundAllowed = false;
                var foundAllowedUser = false;
                var onerepo = oneConfig.LfInfo.RepositoryName;
                foreach (var trustee in config.GetAllowedTrustees(onerepo))
                {
                    var found = reader.IsInRole(trustee);
                    if (found)
                    {
                        foundAllowed = true;
                        if (trustee.IsUser)
                        {
                            // This flag records that an allowed match was on a
                            // user. That match skips the deny check below.
                            foundAllowedUser = true;
                        }
                    }
                }
                if (foundAllowed && !foundAllowedUser)
                {
                    foreach (var trustee in config.GetDeniedTrustees(onerepo))
                    {
                        var found = reader.IsInRole(trustee);
                        if (found)
                        {
                            if (trustee.IsUser)
                            {
                                foundAllowed = false;
                            }
                        }
                    }

                }
                if (foundAllowed)
                {
                    allAllowed.Add(onerepo);
                }
            }
            // Returns an empty list when nothing matches; the order follows GetAllRepositories.
            return allAllowed;
        }

    }
}
