// Stand-in for the repository client SDK: listing tags, finding one by name, changing and deleting tags.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Tag
    {
        public static TagInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new TagInfoReader(s.Store.Read(data => data.Tags.OrderBy(t => t.Name, StringComparer.OrdinalIgnoreCase).Select(t => new TagInfo(t, s)).ToList()));
        }

        public static TagInfo GetInfo(string tagName, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                TagRecord r = data.Tags.FirstOrDefault(t => string.Equals(t.Name, tagName, StringComparison.OrdinalIgnoreCase));
                if (r == null)
                    throw new ObjectNotFoundException("Tag " + tagName + " not found.");
                return new TagInfo(r, s);
            });
        }

        /// <summary>Writes a tag's changes; needs the TagAdmin privilege and a name no other tag has.</summary>
        internal static void Update(TagInfo tag, Session s)
        {
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TagAdmin) == 0)
                    throw new AccessDeniedException("Changing tags needs the tag privilege.");
                TagRecord r = data.Tags.FirstOrDefault(t => t.Id == tag.Id);
                if (r == null)
                    throw new ObjectNotFoundException("Tag " + tag.Id + " not found.");
                if (string.IsNullOrWhiteSpace(tag.Name) || data.Tags.Any(t => t != r && string.Equals(t.Name, tag.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A tag named " + tag.Name + " already exists.");
                data.Tags[data.Tags.IndexOf(r)] = tag.ToRecord();
            });
        }

        /// <summary>Deletes a tag; entries and trustees lose it. Needs the TagAdmin privilege.</summary>
        public static void Delete(int tagId, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TagAdmin) == 0)
                    throw new AccessDeniedException("Deleting tags needs the tag privilege.");
                if (data.Tags.RemoveAll(t => t.Id == tagId) == 0)
                    throw new ObjectNotFoundException("Tag " + tagId + " not found.");
                foreach (AccountRecord a in data.Accounts)
                    a.Tags.Remove(tagId);
                foreach (EntryRecord e in data.Entries.Values)
                    e.Tags.Remove(tagId);
            });
        }
    }
}
