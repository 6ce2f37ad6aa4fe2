// Stand-in for the repository client SDK: looks up cutoff criteria (replaceable by the callers).
namespace Obnevio.RepositoryAccess.Records
{
    public interface ICutoffCriterionFactory
    {
        ICutoffCriterionInfo GetInfo(int id, ISession session);
    }
}
