// Stand-in for the repository client SDK: how a form logic rule relates to other fields.
namespace Obnevio.RepositoryAccess
{
    public enum FormLogicRuleRelationship
    {
        Parent = 0,
        Required = 1,
    }
}
