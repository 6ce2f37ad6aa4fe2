using LFSO91Lib;
using Obnevio.WebAccess.Common.UserSettings;
using DpsUtil = Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Common.DccIntegration
{
    /// <summary>
    /// The OCR manager of a repository connection: it talks to the distributed processing
    /// scheduler through a client made for the configured scheduler. Jobs are sent on the older
    /// connection (lfConnection) when the manager was made for one.
    /// </summary>
    public partial class OcrManager
    {
        private LFConnection lfConnection;

        public OcrManager(WAUserSettings userSettings, DpsUtil.BasicNodeAddress schedulerAddress, DpsUtil.IDpsClient client)
        {
            cachedDpsNode = schedulerAddress;
            dpsClient = client;
        }
    }
}
