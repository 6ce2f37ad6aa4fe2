namespace WebAuditConfig
{
    /// <summary>A trustee of the wizard's permission page, allowed or denied.</summary>
    public class WizardPermissionInfo : AuditRemoting.TrusteeInfo
    {
        public bool isAllowed { get; set; }
    }
}
