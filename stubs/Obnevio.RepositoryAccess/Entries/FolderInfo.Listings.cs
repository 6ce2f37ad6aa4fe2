// Stand-in for the repository client SDK: moving a folder's new documents to another volume (the properties dialog).
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo
    {
        /// <summary>Makes the volume the one of the folder (and, by depth, of its subfolders), where their new documents go.</summary>
        public void MigrateTo(string volumeName, EntryDepth depth)
        {
            int id = Id;
            string name = Session.Store.Write(data =>
            {
                string volume = RecordRules.Find(data.AllVolumes(), v => string.Equals(v.Name, volumeName, StringComparison.OrdinalIgnoreCase), "Volume " + volumeName).Name;
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.WMe);
                IEnumerable<EntryRecord> below = depth == EntryDepth.EntryOnly ? Enumerable.Empty<EntryRecord>()
                    : depth == EntryDepth.Immediate ? Entries.Children(data, id) : Entries.Descendants(data, id);
                foreach (EntryRecord folder in new[] { e }.Concat(below.Where(c => c.Type == EntryType.Folder)))
                {
                    folder.VolumeName = volume;
                }
                return volume;
            });
            Record.VolumeName = name;
        }
    }
}
