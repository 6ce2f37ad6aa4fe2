// Stand-in for the audit service's import queue: the import engine is not rebuilt (see AuditService.GetLoadedFiles), so there is no queue to reorder.
namespace AuditRemoting
{
    public class LoadPriority
    {
        public void PrioritizeLoad(string repository)
        {
            AuditStore.Load().Find(repository);
        }
    }
}
