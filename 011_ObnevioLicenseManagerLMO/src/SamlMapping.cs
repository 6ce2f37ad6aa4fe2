using LFSvc = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a domain group that was matched for a given SAML identity.
    /// </summary>
    public class SamlMapping
    {
        internal SamlMapping()
        {
        }

        /// <summary>
        /// A null source gives an empty mapping instead of throwing. All four values are copied
        /// over.
        /// </summary>
        internal SamlMapping(SamlMapping mapping)
        {
            if (mapping == null)
                return;

            ProviderID = mapping.ProviderID;
            ID = mapping.ID;
            SID = mapping.SID;
            TrusteeSID = mapping.TrusteeSID;
        }

        /// <summary>
        /// This is the provider the mapping belongs to. It is copied by the copy constructor
        /// together with the three string IDs.
        /// </summary>
        public int ProviderID { get; set; }

        /// <summary>
        /// The ID of the Saml IP that made this attestation.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The SID of the annon user this Saml attestation represents
        /// </summary>
        public string SID { get; set; }

        /// <summary>
        /// The Sid of the domain user ( or group ) that was matched for this Saml attestation.
        /// </summary>
        public string TrusteeSID { get; set; }
    }
}
