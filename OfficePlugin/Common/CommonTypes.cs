using System;

namespace Obnevio.OfficePlugin.Common
{
    /// <summary>Feature rights of the signed-in user (bits of the service's FeatureRight).</summary>
    [Flags]
    public enum CommonFeatureRights
    {
        None = 0,
        Import = 1,
        Export = 2,
        Print = 4,
        Email = 8,
    }

    /// <summary>Features a repository server may have (names in the service's ServerFeatures).</summary>
    public enum CommonServerFeature
    {
        Auditing,
        Records,
        VersionControl,
    }

    /// <summary>Audited event classes (bits of the service's AuditClasses).</summary>
    [Flags]
    public enum CommonAuditClasses
    {
        None = 0,
        Export = 1,
        Print = 2,
    }

    /// <summary>Something of the repository with an id and a name.</summary>
    public class CommonObnevioItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class CommonAuditReason : CommonObnevioItem
    {
        public string Comment { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class CommonLinkType : CommonObnevioItem
    {
        public string CounterpartName { get; set; }
        public bool IsSource { get; set; }
    }

    public static class Limits
    {
        /// <summary>The longest local file name the add-ins make.</summary>
        public const int LocalNameLength = 100;
    }
}
