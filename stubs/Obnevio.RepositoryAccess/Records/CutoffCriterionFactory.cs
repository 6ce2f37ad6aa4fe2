// Stand-in for the repository client SDK: looks up cutoff criteria in the repository.
namespace Obnevio.RepositoryAccess.Records
{
    public class CutoffCriterionFactory : ICutoffCriterionFactory
    {
        public ICutoffCriterionInfo GetInfo(int id, ISession session)
        {
            return CutoffCriterion.GetInfo(id, session);
        }
    }
}
