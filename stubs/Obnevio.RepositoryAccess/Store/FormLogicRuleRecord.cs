// Stand-in for the repository server's database: a form logic rule (a field's values looked up in an external table).
namespace Obnevio.RepositoryAccess.Store
{
    internal class FormLogicRuleRecord
    {
        public int TemplateId;
        public int FieldId;
        public int BoundTable;
        public string BoundColumn = "";
        public int[] ParentFields = new int[0];
        public string SortColumn = "";
        public int SortDirection;
        public bool Validate;
    }
}
