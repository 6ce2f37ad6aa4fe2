using Obnevio.RepositoryAccess;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Provides services for WebAccess functionality of RepositoryAccess account classes.
    /// </summary>
    public class WARepositoryServices : IWARepositoryServices
    {
        /// <summary>
        /// Gets an account reference corresponding to the identity reference provided.
        /// </summary>
        /// <param name="accountSid">The security identifier of the account for which to retrieve the account reference.</param>
        /// <param name="session">The repository session.</param>
        /// <returns>An account reference corresponding to the identity reference provided.</returns>
        public IAccountReference GetAccountReference(LFSecurityIdentifier accountSid, ISession session)
        {
            // The SID is converted to an identity reference before the account reference is built
            // from it.
            return new AccountReference((accountSid).ConvertToIdentityReference(), session);
        }

        /// <summary>
        /// Gets an account reference corresponding to the account name provided.
        /// </summary>
        /// <param name="accountName">The account name for which to retrieve the account reference.</param>
        /// <param name="session">The repository session.</param>
        /// <returns>An account reference corresponding to the account name provided.</returns>
        public IAccountReference GetAccountReference(string accountName, ISession session)
        {
            // The name is passed through unchanged, so it is looked up by name rather than by SID.
            return new AccountReference(accountName, session);
        }

        /// <summary>
        /// Gets an account factory.
        /// </summary>
        /// <returns>An account factory.</returns>
        public IAccountFactory GetAccountFactory()
        {
            // A new factory is returned on every call; nothing is cached.
            return new AccountFactory();
        }

        /// <summary>
        /// Gets a trustee factory.
        /// </summary>
        /// <returns>A trustee factory.</returns>
        public ITrusteeFactory GetTrusteeFactory()
        {
            // A new factory is returned on every call; nothing is cached.
            return new TrusteeFactory();
        }
    }
}
