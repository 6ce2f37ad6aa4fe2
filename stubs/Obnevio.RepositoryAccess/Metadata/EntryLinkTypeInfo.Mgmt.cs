// Stand-in for the repository client SDK: creating, changing and deleting a kind of link between entries.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryLinkTypeInfo
    {
        private bool m_deleted;

        public EntryLinkTypeInfo()
        {
            SourceLabel = "";
            TargetLabel = "";
            Description = "";
        }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Adds (when new), changes or (after Delete) removes the link type; needs the link privilege.</summary>
        public void Save()
        {
            Session s = Entries.Of(Session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.LinkAdmin) == 0)
                    throw new AccessDeniedException("Changing link types needs the link privilege.");
                LinkTypeRecord r = data.LinkTypes.FirstOrDefault(x => x.Id == Id);
                if (m_deleted)
                {
                    if (r == null)
                        throw new ObjectNotFoundException("Link type " + Id + " not found.");
                    data.LinkTypes.Remove(r);
                    data.EntryLinks.RemoveAll(l => l.LinkTypeId == Id);
                    return;
                }
                if (string.IsNullOrWhiteSpace(SourceLabel))
                    throw new ArgumentException("A link type needs a source label.");
                if (r == null)
                {
                    r = new LinkTypeRecord { Id = data.LinkTypes.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1 };
                    data.LinkTypes.Add(r);
                    Id = r.Id;
                }
                r.SourceLabel = SourceLabel;
                r.TargetLabel = TargetLabel ?? "";
                r.Description = Description ?? "";
            });
        }
    }
}
