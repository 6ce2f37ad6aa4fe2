namespace WebAuditConfig
{
    /// <summary>
    /// The database page of the wizard; the connection is stored only for the first repository
    /// (IsFirst) or for Oracle. DBType is "SQL-E", "SQL-S" or "ORACLE".
    /// </summary>
    public class WizardDatabaseConfigurationInfo
    {
        public string AuditDB { get; set; }
        public bool IsFirst { get; set; }
        public string DBType { get; set; }
        public string Server { get; set; }
        public string DBAuthType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string OracleDriver { get; set; }
    }
}
