// Stand-in for the repository client SDK: static template lookups and creation.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Template
    {
        public static TemplateInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                TemplateRecord r = data.Templates.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (r == null)
                    throw new ObjectNotFoundException("Template " + name + " not found.");
                return new TemplateInfo(r, data) { Session = s };
            });
        }

        public static TemplateInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                TemplateRecord r = data.Templates.FirstOrDefault(t => t.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Template " + id + " not found.");
                return new TemplateInfo(r, data) { Session = s };
            });
        }

        public static TemplateInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new TemplateInfoReader(s.Store.Read(data => { s.GetAccount(data); return data.Templates.Select(t => new TemplateInfo(t, data) { Session = s }).ToList(); }));
        }

        /// <summary>Adds a template with the given (existing) fields; needs the TemplateFieldAdmin privilege.</summary>
        public static TemplateInfo Create(TemplateInfo template, bool unused, ISession session)
        {
            Session s = Entries.Of(session);
            TemplateInfo created = s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TemplateFieldAdmin) == 0)
                    throw new AccessDeniedException("Creating templates needs the template and field privilege.");
                if (string.IsNullOrWhiteSpace(template.Name) || data.Templates.Any(t => string.Equals(t.Name, template.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A template named " + template.Name + " already exists.");
                var r = new TemplateRecord { Id = data.NextTemplateId++, Name = template.Name, Description = template.Description ?? "", Color = template.Color ?? "" };
                foreach (FieldInfo f in template.Fields)
                {
                    FieldRecord fr = data.Fields.FirstOrDefault(x => string.Equals(x.Name, f.Name, StringComparison.OrdinalIgnoreCase));
                    if (fr == null)
                        throw new ObjectNotFoundException("Field " + f.Name + " not found.");
                    r.FieldIds.Add(fr.Id);
                }
                data.Templates.Add(r);
                return new TemplateInfo(r, data);
            });
            s.Store.Audit(s.UserName, "CreateTemplate", 0, created.Name);
            return created;
        }
    }
}
