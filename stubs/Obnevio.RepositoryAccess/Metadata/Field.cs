// Stand-in for the repository client SDK: static field definition lookups and creation.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Field
    {
        public static FieldInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                FieldRecord r = data.Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (r == null)
                    throw new ObjectNotFoundException("Field " + name + " not found.");
                return new FieldInfo(r);
            });
        }

        public static FieldInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                FieldRecord r = data.Fields.FirstOrDefault(f => f.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Field " + id + " not found.");
                return new FieldInfo(r);
            });
        }

        public static IEnumerable<FieldInfo> EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => { s.GetAccount(data); return data.Fields.Select(f => new FieldInfo(f)).ToList(); });
        }

        /// <summary>Adds a field definition; needs the TemplateFieldAdmin privilege.</summary>
        public static FieldInfo Create(FieldInfo field, bool unused, ISession session)
        {
            Session s = Entries.Of(session);
            FieldInfo created = s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TemplateFieldAdmin) == 0)
                    throw new AccessDeniedException("Creating fields needs the template and field privilege.");
                if (string.IsNullOrWhiteSpace(field.Name) || data.Fields.Any(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A field named " + field.Name + " already exists.");
                FieldRecord r = field.ToRecord();
                r.Id = data.NextFieldId++;
                data.Fields.Add(r);
                return new FieldInfo(r);
            });
            s.Store.Audit(s.UserName, "CreateField", 0, created.Name);
            return created;
        }
    }
}
