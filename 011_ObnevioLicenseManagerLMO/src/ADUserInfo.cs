/*
 * Carries one directory user's name, identifier strings, identity provider ID and attribute
 * dictionary as settable properties. Create builds a field-by-field copy of an existing instance.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class ADUserInfo
    {
        // Member variables
        public string Name { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        public string NameIdentifier { get; set; }

        public string SIDString { get; set; }

        public int IdentityProviderID { get; set; }

        public string DistinguishedName { get; set; }

        public string IdentifierString { get; set; }

        public string DistinguishedNameAdsi { get; set; }

        // Static methods
        internal static ADUserInfo Create(Database database, ADUserInfo user)
        {
            // The attributes go into a new dictionary, so later edits to either object's
            // attributes stay separate. A null user.Attributes makes that dictionary constructor
            // throw ArgumentNullException.
            return new ADUserInfo()
            {
                Attributes = new Dictionary<string, string>(user.Attributes),
                Name = user.Name,
                NameIdentifier = user.NameIdentifier,
                SIDString = user.SIDString,
                IdentityProviderID = user.IdentityProviderID,
                DistinguishedName = user.DistinguishedName,
                IdentifierString = user.IdentifierString,
                DistinguishedNameAdsi = user.DistinguishedNameAdsi
            };
        }
    }
}
