// Stand-in for the repository server's database: the trustee records of the administration pages.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        /// <summary>Description, read-only access, audit and sign-in settings, linked accounts, by SID.</summary>
        public Dictionary<string, TrusteeExtraRecord> TrusteeExtras = new Dictionary<string, TrusteeExtraRecord>();
        /// <summary>The trustee (SID) each audit reason belongs to; a reason not listed is Everyone's.</summary>
        public Dictionary<int, string> AuditReasonTrustees = new Dictionary<int, string>();
        /// <summary>The connection settings of directory server profiles, by profile id.</summary>
        public Dictionary<int, LdapServerProfileDetailRecord> LdapServerProfileDetails = new Dictionary<int, LdapServerProfileDetailRecord>();
        /// <summary>Flags of a field on a template, by "template id/field name".</summary>
        public Dictionary<string, int> TemplateFieldFlags = new Dictionary<string, int>();
        public List<ExternalTableRecord> ExternalTables = new List<ExternalTableRecord>();
        public List<FormLogicRuleRecord> FormLogicRules = new List<FormLogicRuleRecord>();
        public List<AnnotationReasonRecord> AnnotationReasons = new List<AnnotationReasonRecord>();
        /// <summary>The trustee (SID) a certificate of the store belongs to, by upper-case thumbprint.</summary>
        public Dictionary<string, string> CertificateTrustees = new Dictionary<string, string>();

        internal TrusteeExtraRecord ExtraOf(string sid)
        {
            TrusteeExtraRecord x;
            if (!TrusteeExtras.TryGetValue(sid, out x))
                TrusteeExtras[sid] = x = new TrusteeExtraRecord();
            return x;
        }
    }
}
