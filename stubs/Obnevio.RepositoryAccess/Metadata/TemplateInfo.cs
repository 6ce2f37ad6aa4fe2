// Stand-in for the repository client SDK: a template, a named set of fields.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class TemplateInfo
    {
        readonly List<FieldInfo> m_fields = new List<FieldInfo>();

        public TemplateInfo()
        {
            Description = "";
            Color = "";
        }

        internal TemplateInfo(TemplateRecord r, StoreData data)
        {
            Id = r.Id;
            Name = r.Name;
            Description = r.Description;
            Color = r.Color;
            foreach (int id in r.FieldIds)
            {
                FieldRecord f = data.Fields.FirstOrDefault(x => x.Id == id);
                if (f != null)
                    m_fields.Add(new FieldInfo(f));
            }
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }

        public IEnumerable<FieldInfo> Fields { get { return m_fields; } }

        public int FieldCount { get { return m_fields.Count; } }

        /// <summary>Adds a field to a template being made with Template.Create.</summary>
        public void AddField(FieldInfo field)
        {
            m_fields.Add(field);
        }
    }
}
