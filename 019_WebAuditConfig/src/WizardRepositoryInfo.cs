namespace WebAuditConfig
{
    /// <summary>The repository page of the wizard.</summary>
    public class WizardRepositoryInfo
    {
        public string Repository { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseSSL { get; set; }
        public bool IsAuditSource { get; set; }
    }
}
