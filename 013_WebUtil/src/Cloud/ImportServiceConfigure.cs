using System;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Import service configuration of one repository, stored as XML by WebImportServiceDynamo.
    /// </summary>
    [Serializable]
    public class ImportServiceConfigure
    {
        public ServiceControlClass ServiceControl { get; set; }

        public ImportServiceConfigure()
        {
            ServiceControl = new ServiceControlClass();
        }
    }

    [Serializable]
    public class ServiceControlClass
    {
        public bool OfficeOnlineEnabled { get; set; } = true;
    }
}
