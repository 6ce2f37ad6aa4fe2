// Stand-in for the repository client SDK: a form logic rule of a template's field (its values come from a column of an external table, filtered by parent fields).
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FormLogicRuleInfo : IFormLogicRuleInfo
    {
        private bool m_deleted;

        public FormLogicRuleInfo()
        {
            BoundColumn = "";
            ParentFields = new int[0];
            SortColumn = "";
        }

        internal FormLogicRuleInfo(FormLogicRuleRecord r, Session session) : this()
        {
            TemplateId = r.TemplateId;
            FieldId = r.FieldId;
            BoundTable = r.BoundTable;
            BoundColumn = r.BoundColumn;
            ParentFields = r.ParentFields.ToArray();
            SortColumn = r.SortColumn;
            SortDirection = (SortDirection)r.SortDirection;
            Validate = r.Validate;
            Session = session;
        }

        public int TemplateId { get; set; }
        public int FieldId { get; set; }
        public int BoundTable { get; set; }
        public string BoundColumn { get; set; }
        public int[] ParentFields { get; set; }
        public string SortColumn { get; set; }
        public SortDirection SortDirection { get; set; }
        public bool Validate { get; set; }
        public ISession Session { get; set; }

        /// <summary>The rule as read; the store's copy does not change behind it.</summary>
        public void Refresh(bool unused)
        {
        }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Adds, changes or (after Delete) removes the rule; needs the template and field privilege.</summary>
        public void Save()
        {
            Session s = Entries.Of(Session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TemplateFieldAdmin) == 0)
                    throw new AccessDeniedException("Changing form logic rules needs the template and field privilege.");
                data.FormLogicRules.RemoveAll(x => x.TemplateId == TemplateId && x.FieldId == FieldId);
                if (m_deleted)
                    return;
                if (!data.ExternalTables.Any(x => x.Id == BoundTable))
                    throw new ObjectNotFoundException("External table " + BoundTable + " not found.");
                data.FormLogicRules.Add(new FormLogicRuleRecord
                {
                    TemplateId = TemplateId,
                    FieldId = FieldId,
                    BoundTable = BoundTable,
                    BoundColumn = BoundColumn ?? "",
                    ParentFields = (ParentFields ?? new int[0]).ToArray(),
                    SortColumn = SortColumn ?? "",
                    SortDirection = (int)SortDirection,
                    Validate = Validate
                });
            });
        }

        public bool IsValueRequired { get; set; }

        /// <summary>The fields the rule relates to that way; a rule relates to its parent fields only.</summary>
        public int[] GetRelatedFields(FormLogicRuleRelationship relationship)
        {
            return relationship == FormLogicRuleRelationship.Parent ? ParentFields : new int[0];
        }

        /// <summary>The values the rule offers for the field values: the stand-in reads no external table rows.</summary>
        public Data.LfDataReader GetDataReader(FieldValueCollection fieldValues)
        {
            throw new System.NotSupportedException("Form logic rule values are not read by the repository store stand-in.");
        }
    }
}
