/*
 * Applies version-group changes: each VersionChangeInfo names an entry, and VersionUpdater, given
 * the current document for its database, detaches every entry flagged remove from its version
 * group.
 */
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    public class VersionChangeInfo
    {
        public int entryID;
        public int version;
        public bool remove;
    }

    class VersionUpdater
    {
        private List<VersionChangeInfo> _versionChanges;

        public VersionUpdater(VersionChangeInfo[] versionChanges)
        {
            // Copies the array into a new list, so later changes to the array do not alter the set
            // of changes.
            _versionChanges = new List<VersionChangeInfo>(versionChanges);
        }

        public void UpdateVersions(LFSO91Lib.LFDocument curDocument)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "Updating versions entry ID: {0}", curDocument.ID);
            LFSO91Lib.LFDatabase db = curDocument.Database;
            foreach (VersionChangeInfo change in _versionChanges)
            {
                if (change.remove == true)
                {
                    LFSO91Lib.LFDocument entry = (LFSO91Lib.LFDocument)db.GetEntryByID(change.entryID);
                    LFSO91Lib.LFVersionData entryVersionData = entry.VersionData;
                    // The version data is checked out before clearing VersionGroup and unlocked
                    // after Update; version is not read here.
                    entryVersionData.LockObject(LFSO91Lib.Lock_Type.CHECKOUT);
                    entryVersionData.VersionGroup = null;
                    entryVersionData.Update();
                    entryVersionData.UnlockObject();
                }
            }
        }
    }
}
