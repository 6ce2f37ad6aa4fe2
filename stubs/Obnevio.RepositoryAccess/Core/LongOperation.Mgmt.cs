// Stand-in for the repository client SDK: a long operation as the administrator's list shows it.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LongOperation
    {
        public Guid Id { get; private set; } = Guid.NewGuid();
        public OperationType Type { get; private set; } = OperationType.Unknown;
        public DateTime OperationBegan { get; private set; } = DateTime.UtcNow;
        public SessionInfo Session { get; private set; }

        /// <summary>A running long operation by id; the store does the work of each at once, so none is running.</summary>
        public static LongOperation Get(Guid id, ISession session)
        {
            Entries.Of(session);
            throw new ObjectNotFoundException("Long operation " + id + " not found.");
        }
    }
}
