// Stand-in for the repository client SDK: the entry members the Office add-in service calls (classification, owner (set by the properties dialog), move with rename, copy, template and tag assignment).
using System;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>The store keeps no security classification: every entry is at level 0, and only 0 may be set.</summary>
        public int ClassificationLevel
        {
            get { return 0; }
            set
            {
                if (value != 0)
                    throw new NotSupportedException("The repository store stand-in keeps no security classification.");
            }
        }

        /// <summary>The owner of an entry is the account that created it.</summary>
        public SecurityIdentifier OwnerSid
        {
            get { return string.IsNullOrEmpty(Record.CreatorSid) ? null : new SecurityIdentifier(Record.CreatorSid); }
            set
            {
                int id = Id;
                string sid = value == null ? null : value.Value;
                m_session.Store.Write(data =>
                {
                    EntryRecord e = Entries.Get(data, id);
                    Entries.Demand(data, Session, e, EntryRights.COw);
                    e.CreatorSid = sid;
                });
                Record.CreatorSid = sid;
            }
        }

        /// <summary>Moves the entry into the folder under a new name (the same name when none is given).</summary>
        public void MoveTo(FolderInfo folder, string newName, EntryNameOption option)
        {
            if (!string.IsNullOrEmpty(newName))
                Name = newName;
            MoveTo(folder);
            Save();
        }

        public int CopyTo(string destinationPath, EntryNameOption option)
        {
            throw new NotSupportedException("EntryInfo.CopyTo is not kept by the repository store stand-in.");
        }

        public void RemoveTemplate()
        {
            SetTemplate(null);
        }

        /// <summary>Assigns the tag at once; the store keeps no comment with an assigned tag.</summary>
        public void AssignTag(TagInfo tag, string comment)
        {
            int id = Id, tagId = tag.Id;
            m_session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.WMe);
                if (!e.Tags.Contains(tagId))
                    e.Tags.Add(tagId);
            });
        }

        public void UnassignTag(int tagId)
        {
            int id = Id;
            m_session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.WMe);
                e.Tags.Remove(tagId);
            });
        }
    }
}
