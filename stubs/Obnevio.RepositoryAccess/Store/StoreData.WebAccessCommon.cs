// Stand-in for the repository server's database: the records the web app's library adds.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public List<AuditReasonRecord> AuditReasons = new List<AuditReasonRecord>();
        public List<LinkTypeRecord> LinkTypes = new List<LinkTypeRecord>();
        public List<ClassificationLevelRecord> ClassificationLevels = new List<ClassificationLevelRecord>();
        /// <summary>Attributes of trustees by SID (user settings and the like).</summary>
        /// <summary>The text kept with each entry of a user area, by area key and entry id.</summary>
        public Dictionary<string, Dictionary<int, string>> UserAreaData = new Dictionary<string, Dictionary<int, string>>();
        public List<BusinessProcessRecord> BusinessProcesses = new List<BusinessProcessRecord>();
        public List<LdapServerProfileRecord> LdapServerProfiles = new List<LdapServerProfileRecord>();
        public List<CertificateRecord> Certificates = new List<CertificateRecord>();
        public List<SignatureRecord> Signatures = new List<SignatureRecord>();
        /// <summary>Extended properties by object ("tag/NAME", "pset/NAME", "prop/NAME") and property name.</summary>
        public Dictionary<string, Dictionary<string, string>> ExtendedProperties = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> TrusteeAttributes = new Dictionary<string, Dictionary<string, string>>();
    }
}
