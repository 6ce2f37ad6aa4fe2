namespace WebAuditConfig
{
    /// <summary>
    /// What the repository wizard sends to ConfigurationService.AddRepositoryWizardData: the
    /// repository, its watched folders, the audit database, the date ranges and the permissions.
    /// </summary>
    public class RepositoryWizardInfo
    {
        public WizardRepositoryInfo RepositoryInfo { get; set; }
        public WizardFolderInfo[] Folders { get; set; }
        public WizardDatabaseConfigurationInfo DatabaseInfo { get; set; }
        public WizardSearchableDataInfo[] DateRanges { get; set; }
        public WizardPermissionInfo[] Permissions { get; set; }
    }
}
