// Stand-in for the audit service's AuditCommon.Settings.Mode: the ways the audit sites can be installed.
namespace AuditCommon.Settings
{
    public enum Mode
    {
        AuditTrail,
        Hosted,
        Enterprise,
        Shared,
        LFOEMAddOn,
        // the report site's names
        OnPremise,
        Trial,
        HCI,
        SINGLE,
        MULTI,
        IsAcs,
    }
}
