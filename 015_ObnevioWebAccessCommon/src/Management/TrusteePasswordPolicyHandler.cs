/*
 * Reads and writes the repository's password policy options through the session held by a
 * WARepository. GetPasswordPolicyInfo copies six option values into a PasswordPolicyInfo.
 * SetPasswordPolicyInfo writes those six values onto freshly fetched options, saves them, then
 * reads them back through GetPasswordPolicyInfo.
 */
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    public class TrusteePasswordPolicyHandler
    {
        /// <summary>
        /// Repository whose Session is used for every options read and write; it is set once in the
        /// constructor.
        /// </summary>
        private WARepository m_repo;
        public TrusteePasswordPolicyHandler(WARepository repo)
        {
            m_repo = repo;
        }
        public PasswordPolicyInfo GetPasswordPolicyInfo()
        {
            RepositoryOptions _RepoOptions = RepositoryAccess.Repository.GetOptions(m_repo.Session);
            return new PasswordPolicyInfo() {
                MaximumPasswordAgeDays = _RepoOptions.MaximumPasswordAgeDays,
                CheckForNameInPassword = _RepoOptions.CheckForNameInPassword,
                MinimumPasswordLength = _RepoOptions.MinimumPasswordLength,
                PasswordMinimumCharacterSets = _RepoOptions.PasswordMinimumCharacterSets,
                PasswordReuseCheckDays = _RepoOptions.PasswordReuseCheckDays,
                PasswordExpirationWarningDays = _RepoOptions.PasswordExpirationWarningDays
            };
      
        }
        public PasswordPolicyInfo SetPasswordPolicyInfo(PasswordPolicyInfo info)
        {
            // Only the six policy fields are assigned here, so other properties of the fetched
            // options are left as they were read.
            RepositoryOptions _RepoOptions = RepositoryAccess.Repository.GetOptions(m_repo.Session);
            _RepoOptions.MaximumPasswordAgeDays = info.MaximumPasswordAgeDays;
            _RepoOptions.CheckForNameInPassword = info.CheckForNameInPassword;
            _RepoOptions.MinimumPasswordLength = info.MinimumPasswordLength;
            _RepoOptions.PasswordMinimumCharacterSets = info.PasswordMinimumCharacterSets;
            _RepoOptions.PasswordReuseCheckDays = info.PasswordReuseCheckDays;
            _RepoOptions.PasswordExpirationWarningDays = info.PasswordExpirationWarningDays;
            // Save runs before the re-read below, so the returned policy comes from a new
            // GetOptions call made after the write rather than from the input.
            _RepoOptions.Save();
            return this.GetPasswordPolicyInfo();
        }
    }
}
