namespace WebAuditConfig
{
    /// <summary>A watched folder added in the wizard.</summary>
    public class WizardFolderInfo
    {
        public string Path { get; set; }
    }
}
