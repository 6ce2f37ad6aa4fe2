using Obnevio.RepositoryAccess;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The interface to provide wrappers for some methods that aren't provided
    /// due to the lack of Repository on the client.
    /// </summary>
    public interface IWARepositoryServices
    {
        /// <summary>
        /// The account can be looked up by SID or by name, always within a session.
        /// </summary>
        IAccountReference GetAccountReference(LFSecurityIdentifier accountSid, ISession session);
        IAccountReference GetAccountReference(string accountName, ISession session);
        IAccountFactory GetAccountFactory();
        ITrusteeFactory GetTrusteeFactory();
    }
}
