// Stand-in for the repository client SDK: changing and deleting templates.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Template
    {
        /// <summary>Writes a changed template (name, description, colour, fields in order) back.</summary>
        public static TemplateInfo Update(TemplateInfo template, ISession session)
        {
            Session s = Entries.Of(session);
            TemplateInfo updated = s.Store.Write(data =>
            {
                Demand(data, s);
                TemplateRecord r = data.Templates.FirstOrDefault(t => t.Id == template.Id);
                if (r == null)
                    throw new ObjectNotFoundException("Template " + template.Id + " not found.");
                if (string.IsNullOrWhiteSpace(template.Name) || data.Templates.Any(t => t.Id != template.Id && string.Equals(t.Name, template.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A template named " + template.Name + " already exists.");
                r.Name = template.Name;
                r.Description = template.Description ?? "";
                r.Color = template.Color ?? "";
                r.FieldIds.Clear();
                foreach (FieldInfo f in template.Fields)
                {
                    FieldRecord fr = data.Fields.FirstOrDefault(x => string.Equals(x.Name, f.Name, StringComparison.OrdinalIgnoreCase));
                    if (fr == null)
                        throw new ObjectNotFoundException("Field " + f.Name + " not found.");
                    r.FieldIds.Add(fr.Id);
                }
                return new TemplateInfo(r, data);
            });
            s.Store.Audit(s.UserName, "ModifyTemplate", 0, updated.Name);
            return updated;
        }

        /// <summary>Deletes a template; entries that had it keep their values and lose the template.</summary>
        public static void Delete(int id, ISession session)
        {
            Session s = Entries.Of(session);
            string name = s.Store.Write(data =>
            {
                Demand(data, s);
                TemplateRecord r = data.Templates.FirstOrDefault(t => t.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Template " + id + " not found.");
                data.Templates.Remove(r);
                foreach (EntryRecord e in data.Entries.Values.Where(e => e.TemplateId == id))
                    e.TemplateId = 0;
                return r.Name;
            });
            s.Store.Audit(s.UserName, "DeleteTemplate", 0, name);
        }

        private static void Demand(StoreData data, Session s)
        {
            if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TemplateFieldAdmin) == 0)
                throw new AccessDeniedException("Changing templates needs the template and field privilege.");
        }
    }
}
