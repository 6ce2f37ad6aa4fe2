// Stand-in for the repository client SDK: an instance of a business process started on an entry.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class BusinessProcessEntityInfo
    {
        internal BusinessProcessEntityInfo(BusinessProcessInstanceRecord r, Session session)
        {
            Id = r.Id;
            Name = r.Name;
            BusinessProcessId = r.BusinessProcessId;
            Status = r.Status;
            StartTimeUtc = r.StartTimeUtc;
            EndTimeUtc = r.EndTimeUtc;
            UserInstructions = r.UserInstructions;
            Session = session;
        }

        internal Session Session { get; private set; }
        public long Id { get; private set; }
        public string Name { get; private set; }
        public int BusinessProcessId { get; private set; }
        public string Status { get; private set; }
        public DateTime StartTimeUtc { get; private set; }
        /// <summary>default(DateTime) while the instance runs.</summary>
        public DateTime EndTimeUtc { get; private set; }
        public DateTime StartTime { get { return StartTimeUtc.ToLocalTime(); } }
        public DateTime EndTime { get { return EndTimeUtc == default(DateTime) ? default(DateTime) : EndTimeUtc.ToLocalTime(); } }
        public string UserInstructions { get; private set; }
    }
}
