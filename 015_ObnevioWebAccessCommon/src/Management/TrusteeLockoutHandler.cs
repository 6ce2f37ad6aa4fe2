/*
 * Reads and writes the repository's account lockout options, namely the failed-attempt threshold
 * and the number of unused days before lockout, through the repository options object of the
 * current session.
 */
namespace Obnevio.WebAccess.Common.Management
{
    public class TrusteeLockoutHandler
    {
        private WARepository m_repo;

        public TrusteeLockoutHandler(WARepository repo)
        {
            m_repo = repo;
        }

        public AccountLockoutInfo GetAccountLockoutInfo()
        {
            Obnevio.RepositoryAccess.RepositoryOptions ro = Obnevio.RepositoryAccess.Repository.GetOptions(m_repo.Session);
            return new AccountLockoutInfo()
            {
                AccountLockoutThreshold = ro.AccountLockoutThreshold,
                UnusedAccountLockoutDays = ro.UnusedAccountLockoutDays
            };
        }

        /// <summary>
        /// Copies both values onto freshly read options and saves them; each call reloads the
        /// options from the session rather than keeping them.
        /// </summary>
        public AccountLockoutInfo SetAccountLockoutInfo(AccountLockoutInfo info)
        {
            Obnevio.RepositoryAccess.RepositoryOptions ro = Obnevio.RepositoryAccess.Repository.GetOptions(m_repo.Session);

            ro.AccountLockoutThreshold = info.AccountLockoutThreshold;
            ro.UnusedAccountLockoutDays = info.UnusedAccountLockoutDays;
            ro.Save();

            // Reads the options again after saving, so the caller gets the values as the
            // repository now reports them.
            return GetAccountLockoutInfo();
        }
    }
}
