// Stand-in for the repository client SDK: checking an entry's field values against their fields.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>The folder holding this entry; throws ObjectNotFoundException for the root folder.</summary>
        public EntryInfo GetParentFolder()
        {
            if (Record.Id == RepositoryStore.RootFolderId)
                throw new ObjectNotFoundException("The root folder has no parent.");
            return Entry.GetEntryInfo(ParentId, m_session);
        }

        /// <summary>The entry's field values that do not fit their fields (too long, or not a list value); null when all fit.</summary>
        public ReadOnlyCollection<BadFieldValue> GetBadFieldValues()
        {
            int id = Record.Id;
            List<BadFieldValue> bad = m_session.Store.Read(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                List<BadFieldValue> found = new List<BadFieldValue>();
                foreach (KeyValuePair<string, List<object>> value in e.Fields)
                {
                    FieldRecord field = data.Fields.FirstOrDefault(f => string.Equals(f.Name, value.Key, StringComparison.OrdinalIgnoreCase));
                    if (field == null)
                        continue;
                    foreach (object v in value.Value.Where(v => v != null))
                    {
                        string text = Convert.ToString(v);
                        if (field.Type == FieldType.String && field.Length > 0 && text.Length > field.Length)
                            found.Add(new BadFieldValue(field.Name, 9001, "The value is longer than the field allows (" + field.Length + ")."));
                        else if (field.Type == FieldType.List && !field.ListItems.Contains(text))
                            found.Add(new BadFieldValue(field.Name, 9002, "The value is not one of the field's list values."));
                    }
                }
                return found;
            });
            return bad.Count == 0 ? null : new ReadOnlyCollection<BadFieldValue>(bad);
        }
    }
}
