/*
 * Bundles the group watermark and the repository, Outlook, import service, LaserApp and DocuSign
 * option objects into one serializable container that has public fields and no logic.
 */
using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common.Management
{
    [System.Serializable]
    public class ManagementInfo
    {
        public WebWatermark GroupWatermark;

        public WebRepositoryOption RepositoryOption;

        public WebOutlookOption OutlookOption;

        public ImportServiceConfigure ImportServicesOption;

        public WebLaserAppConfigure LaserAppOption;

        public WebDocuSignConfigure DocuSignOption;
    }
}
