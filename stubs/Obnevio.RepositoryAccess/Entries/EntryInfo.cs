// Stand-in for the repository client SDK: an entry (folder, document, shortcut or record series) read from the store.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    /// <summary>
    /// Holds the entry as it was read. Changes to the name, template or field values are kept until
    /// Save writes them to the store.
    /// </summary>
    [System.Serializable]
    public partial class EntryInfo : IDisposable, ITokenSubstitutionContext
    {
        internal EntryRecord m_record;
        internal string m_path;
        Session m_session;
        string m_newName;
        int? m_newParent;
        int? m_newTemplate;
        FieldValueCollection m_newFields;
        string m_newComment;

        protected EntryInfo(ISession session)
        {
            m_session = Entries.Of(session);
        }

        internal static EntryInfo Wrap(EntryRecord record, Session session)
        {
            EntryInfo info;
            switch (record.Type)
            {
                case EntryType.Document: info = new DocumentInfo(session); break;
                case EntryType.Shortcut: info = new ShortcutInfo(session); break;
                case EntryType.RecordSeries: info = new RecordSeriesInfo(session); break;
                default: info = new FolderInfo(session); break;
            }
            info.Load(record);
            return info;
        }

        internal void Load(EntryRecord record)
        {
            m_record = record;
            m_path = m_session.Store.Read(data => Entries.PathOf(data, record));
            m_newName = null;
            m_newParent = null;
            m_newTemplate = null;
            m_newFields = null;
            m_newComment = null;
        }

        internal EntryRecord Record
        {
            get
            {
                if (m_record == null)
                    throw new InvalidOperationException("The entry has not been created.");
                return m_record;
            }
        }

        /// <summary>Reads the entry again from the store.</summary>
        public void Refresh()
        {
            Load(m_session.Store.Read(data => Entries.Get(data, Record.Id)));
        }

        public Session Session { get { return m_session; } set { m_session = value; } }

        public int Id { get { return Record.Id; } }

        public string Name
        {
            get { return m_newName ?? Record.Name; }
            set { m_newName = value; }
        }

        public int ParentId { get { return m_newParent ?? Record.ParentId; } }

        public string Path { get { Record.Id.ToString(); return m_path; } }

        public EntryType EntryType { get { return Record.Type; } }

        public int Flags { get { return Record.Flags; } }

        public Guid Uuid { get { return new Guid(Record.Uuid); } }

        public DateTime CreationTime { get { return Record.Created; } }

        public DateTime LastModifiedTime { get { return Record.Modified; } }

        public string Creator { get { return m_session.Store.Read(data => Entries.AccountName(data, Record.CreatorSid)); } }

        /// <summary>The entry's comment; a new one is written by Save.</summary>
        public string Comment
        {
            get { return m_newComment ?? Record.Comment; }
            set { m_newComment = value ?? ""; }
        }

        public int TemplateId { get { return m_newTemplate ?? Record.TemplateId; } }

        public string TemplateName
        {
            get
            {
                int id = TemplateId;
                return id == 0 ? "" : m_session.Store.Read(data => data.Templates.Where(t => t.Id == id).Select(t => t.Name).FirstOrDefault() ?? "");
            }
        }

        public EntryRights GetEffectiveRights()
        {
            return m_session.Store.Read(data => (EntryRights)Security.EffectiveRights(data, Entries.Get(data, Record.Id), m_session.GetSids(data)));
        }

        /// <summary>Moves the entry into another folder when Save is called.</summary>
        public void MoveTo(FolderInfo folder)
        {
            m_newParent = folder.Id;
        }

        /// <summary>Gives the entry a template (or none, with an empty name) when Save is called.</summary>
        public void SetTemplate(string templateName)
        {
            m_newTemplate = string.IsNullOrEmpty(templateName) ? 0 : Template.GetInfo(templateName, m_session).Id;
        }

        public FieldValueCollection GetFieldValues()
        {
            if (m_newFields != null)
                return m_newFields.Clone();
            return m_session.Store.Read(data => FieldValueCollection.FromRecord(data, Entries.Get(data, Record.Id)));
        }

        public void SetFieldValues(FieldValueCollection values)
        {
            m_newFields = values.Clone();
        }

        partial void SaveAccessControl(StoreData data, EntryRecord e);

        /// <summary>Writes the changed name, folder, template and field values (and access control).</summary>
        public void Save()
        {
            EntryRecord saved = m_session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, Record.Id);
                if (m_newName != null && m_newName != e.Name)
                {
                    Entries.Demand(data, m_session, e, EntryRights.Ren);
                    e.Name = Entries.FreeName(data, e.ParentId, m_newName, EntryNameOption.None, e.Id);
                }
                if (m_newParent.HasValue && m_newParent.Value != e.ParentId)
                {
                    Entries.Demand(data, m_session, e, EntryRights.Del);
                    EntryRecord target = Entries.GetVisible(data, m_session, m_newParent.Value);
                    Entries.Demand(data, m_session, target, e.Type == EntryType.Document || e.Type == EntryType.Shortcut ? EntryRights.CrD : EntryRights.CrF);
                    if (target.Id == e.Id || Entries.Descendants(data, e.Id).Any(d => d.Id == target.Id))
                        throw new ObnevioRepositoryException("A folder cannot be moved into itself.", 13);
                    e.Name = Entries.FreeName(data, target.Id, e.Name, EntryNameOption.None, e.Id);
                    e.ParentId = target.Id;
                    RecordRules.FileRecords(data, e.Id);
                }
                if (m_newTemplate.HasValue || m_newFields != null)
                {
                    Entries.Demand(data, m_session, e, EntryRights.WMe);
                    if (m_newTemplate.HasValue)
                        e.TemplateId = m_newTemplate.Value;
                    if (m_newFields != null)
                        m_newFields.ApplyTo(data, e);
                }
                SaveAccessControl(data, e);
                if (m_newComment != null)
                    e.Comment = m_newComment;
                e.Modified = DateTime.UtcNow;
                e.ModifierSid = m_session.GetAccount(data).Sid;
                return e;
            });
            Load(saved);
            m_session.Store.Audit(m_session.UserName, "ModifyEntry", saved.Id, saved.Name);
        }

        /// <summary>Moves the entry, with everything in it, to the recycle bin.</summary>
        public void Delete()
        {
            int id = Record.Id;
            m_session.Store.Write(data => RecycleBin.Recycle(data, m_session, id));
            m_session.Store.Audit(m_session.UserName, "DeleteEntry", id, m_path);
        }

        public void Dispose()
        {
        }
    }
}
