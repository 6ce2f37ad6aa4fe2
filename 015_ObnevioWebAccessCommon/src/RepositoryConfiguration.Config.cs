namespace Obnevio.WebAccess.Common
{
    public partial class RepositoryConfiguration
    {
        /// <summary>The attribute Guid of the &lt;Repository&gt; element.</summary>
        public string Guid
        {
            get { return GetAttribute("Guid"); }
            set { SetAttribute("Guid", value); }
        }

        /// <summary>&lt;RepositoryTrusteeList Verified="…"&gt;&lt;Trustee TrusteeName="…" TrusteeType="…"/&gt;…, added empty when the file has none.</summary>
        public ITrusteeList RepositoryTrusteeList
        {
            get { return new AccessPolicyTrusteeList(Child("RepositoryTrusteeList") ?? AddChild("RepositoryTrusteeList")); }
        }

        /// <summary>&lt;ManagementTrusteeList&gt;, kept like the repository's trustee list.</summary>
        public ITrusteeList ManagementTrusteeList
        {
            get { return new AccessPolicyTrusteeList(Child("ManagementTrusteeList") ?? AddChild("ManagementTrusteeList")); }
        }
    }
}
