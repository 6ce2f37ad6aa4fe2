using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Contains Guids of well-known Resource Types.
    /// </summary>
    public class WellKnownResourceType
    {
        /// <summary>
        /// "Databases" resource type.
        /// </summary>
        public static readonly Guid Databases = new Guid("D76B98FD-02B3-4087-A261-954D82910125");
        
        /// <summary>
        /// "Full Concurrent Users" resource type.
        /// </summary>
        public static readonly Guid FullConcurrentUsers = new Guid("5D3EBE58-2FF0-4E0D-8B4D-E7F891BA7A29");

        /// <summary>
        /// "Retrieval Concurrent Users" resource type.
        /// </summary>
        public static readonly Guid RetrievalConcurrentUsers = new Guid("EA45811A-4102-4C82-84E6-B63370E55D28");

        /// <summary>
        /// "Public Portal Users" resource type.
        /// </summary>
        public static readonly Guid PublicPortalUsers = new Guid("F2B89E8C-0089-4D5F-9535-A80525E3B0F3");

        /// <summary>
        /// "Public Portal CPUs" resource type.
        /// </summary>
        public static readonly Guid PublicPortalCpus = new Guid("67CCC8C4-3CBD-446E-B954-B7C1B96EFE4D");

        /// <summary>
        /// "Public Portal(dual CPU)" resource type.
        /// </summary>
        public static readonly Guid PublicPortalDualCpus = new Guid("A5659DAB-0A0A-488F-8C2D-3E1FF52807FA");

        /// <summary>
        /// "Public Portal(multi-CPU)" resource type.
        /// </summary>
        public static readonly Guid PublicPortalMultiCpus = new Guid("91379D75-7B09-49F7-A871-DD60DB9802D6");

        /// <summary>
        /// "Agenda Manager Profiles" resource type.
        /// </summary>
        public static readonly Guid AgendaManagerProfiles = new Guid("47011FFF-DD3D-4CB0-B0DE-7A36102D9B04");

        /// <summary>
        /// "Security Profiles" resource type.
        /// </summary>
        public static readonly Guid SecurityProfiles = new Guid("3ACD199D-D4D7-46E6-B183-A7B4C4DBBA10");

        /// <summary>
        /// "Forms Portal" resource type.
        /// </summary>
        public static readonly Guid FormsPortal = new Guid("02372EDB-2AC2-478C-A53A-A24B1B561EF9");
    }
}
