// Stand-in for the CDO messaging COM library: an e-mail message.
using System;

namespace CDO
{
    public interface Message
    {
        IDataSource DataSource { get; }
        string From { get; }
        string Subject { get; }
        DateTime ReceivedTime { get; }
        string To { get; }
        string CC { get; }
        string TextBody { get; }
    }
}
