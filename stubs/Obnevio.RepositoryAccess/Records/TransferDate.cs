// Stand-in for the repository client SDK: when a transfer of a record folder or record is due, or was made.
using System;

namespace Obnevio.RepositoryAccess.Records
{
    public class TransferDate
    {
        internal TransferDate(int transferId, DateTime date, bool transferred)
        {
            TransferId = transferId;
            Date = date;
            Transferred = transferred;
        }

        public int TransferId { get; private set; }
        public DateTime Date { get; private set; }
        public bool Transferred { get; private set; }
    }
}
