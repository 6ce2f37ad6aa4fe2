// Stand-in for the repository client SDK: what callers use of a template.
namespace Obnevio.RepositoryAccess
{
    public interface ITemplateInfo
    {
        int Id { get; }
        string Name { get; }
    }
}
