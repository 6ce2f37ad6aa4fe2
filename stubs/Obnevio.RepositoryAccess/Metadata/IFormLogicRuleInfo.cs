// Stand-in for the repository client SDK: a template field's form logic rule (a dynamic field's values chosen by its parent fields).
namespace Obnevio.RepositoryAccess
{
    public interface IFormLogicRuleInfo
    {
        int FieldId { get; }
        int[] ParentFields { get; }
        bool IsValueRequired { get; }
    }
}
