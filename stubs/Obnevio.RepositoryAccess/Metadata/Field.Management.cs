// Stand-in for the repository client SDK: changing and deleting field definitions, and which templates hold a field.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Field
    {
        /// <summary>Writes a changed definition back; the new name must be free.</summary>
        public static FieldInfo Update(FieldInfo field, ISession session)
        {
            Session s = Entries.Of(session);
            FieldInfo updated = s.Store.Write(data =>
            {
                Demand(data, s);
                FieldRecord r = data.Fields.FirstOrDefault(f => f.Id == field.Id);
                if (r == null)
                    throw new ObjectNotFoundException("Field " + field.Id + " not found.");
                if (string.IsNullOrWhiteSpace(field.Name) || data.Fields.Any(f => f.Id != field.Id && string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A field named " + field.Name + " already exists.");
                string oldName = r.Name;
                FieldRecord n = field.ToRecord();
                n.Id = r.Id;
                data.Fields[data.Fields.IndexOf(r)] = n;
                if (!string.Equals(oldName, n.Name, StringComparison.Ordinal))
                    foreach (EntryRecord e in data.Entries.Values.Where(e => e.Fields.ContainsKey(oldName)))
                    {
                        e.Fields[n.Name] = e.Fields[oldName];
                        e.Fields.Remove(oldName);
                    }
                return new FieldInfo(n);
            });
            s.Store.Audit(s.UserName, "ModifyField", 0, updated.Name);
            return updated;
        }

        /// <summary>Deletes a definition, takes it out of every template and drops its values.</summary>
        public static void Delete(int id, ISession session)
        {
            Session s = Entries.Of(session);
            string name = s.Store.Write(data =>
            {
                Demand(data, s);
                FieldRecord r = data.Fields.FirstOrDefault(f => f.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Field " + id + " not found.");
                data.Fields.Remove(r);
                foreach (TemplateRecord t in data.Templates)
                    t.FieldIds.Remove(id);
                foreach (EntryRecord e in data.Entries.Values)
                    e.Fields.Remove(r.Name);
                return r.Name;
            });
            s.Store.Audit(s.UserName, "DeleteField", 0, name);
        }

        /// <summary>The templates that hold the field, as (id, name) pairs.</summary>
        public static List<KeyValuePair<int, string>> GetTemplates(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.Templates.Where(t => t.FieldIds.Contains(id))
                .Select(t => new KeyValuePair<int, string>(t.Id, t.Name)).ToList());
        }

        /// <summary>Whether any entry has a value in the field.</summary>
        public static bool HasValues(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                FieldRecord r = data.Fields.FirstOrDefault(f => f.Id == id);
                return r != null && data.Entries.Values.Any(e => e.Fields.ContainsKey(r.Name) && e.Fields[r.Name].Count > 0);
            });
        }

        private static void Demand(StoreData data, Session s)
        {
            if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TemplateFieldAdmin) == 0)
                throw new AccessDeniedException("Changing fields needs the template and field privilege.");
        }
    }
}
