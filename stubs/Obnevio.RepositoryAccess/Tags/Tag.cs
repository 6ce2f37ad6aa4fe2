// Stand-in for the repository client SDK: static tag lookups and creation.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Tag
    {
        public static TagInfo GetInfo(int tagId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                TagRecord r = data.Tags.FirstOrDefault(t => t.Id == tagId);
                if (r == null)
                    throw new ObjectNotFoundException("Tag " + tagId + " not found.");
                return new TagInfo(r, s);
            });
        }

        /// <summary>Adds a tag; needs the TagAdmin privilege.</summary>
        public static TagInfo Create(TagInfo tag, bool unused, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TagAdmin) == 0)
                    throw new AccessDeniedException("Creating tags needs the tag privilege.");
                if (string.IsNullOrWhiteSpace(tag.Name) || data.Tags.Any(t => string.Equals(t.Name, tag.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A tag named " + tag.Name + " already exists.");
                TagRecord r = tag.ToRecord();
                r.Id = data.NextTagId++;
                data.Tags.Add(r);
                return new TagInfo(r, s);
            });
        }
    }
}
