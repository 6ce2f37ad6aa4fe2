// Stand-in for the repository client SDK: the password policy and account lockout options, changed and saved by an administrator.
using System.Collections.Generic;
using System.Globalization;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        private readonly Dictionary<string, string> m_changes = new Dictionary<string, string>();
        private Session m_session;

        internal RepositoryOptions(Session session, bool forChange) : this(session)
        {
            m_session = session;
        }

        private int Get(string key, int fallback)
        {
            string v;
            return m_changes.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : Number(key, fallback);
        }

        private void Set(string key, int value)
        {
            m_changes[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Failed sign-ins in a row that lock an account; 0 never locks.</summary>
        public int AccountLockoutThreshold { get { return Get("AccountLockoutThreshold", 0); } set { Set("AccountLockoutThreshold", value); } }
        /// <summary>Days without a sign-in that lock an account; 0 never locks.</summary>
        public int UnusedAccountLockoutDays { get { return Get("UnusedAccountLockoutDays", 0); } set { Set("UnusedAccountLockoutDays", value); } }
        public int MaximumPasswordAgeDays { get { return Get("MaximumPasswordAgeDays", 0); } set { Set("MaximumPasswordAgeDays", value); } }
        public bool CheckForNameInPassword { get { return Get("CheckForNameInPassword", 0) != 0; } set { Set("CheckForNameInPassword", value ? 1 : 0); } }
        public int MinimumPasswordLength { get { return Get("MinimumPasswordLength", 0); } set { Set("MinimumPasswordLength", value); } }
        public int PasswordMinimumCharacterSets { get { return Get("PasswordMinimumCharacterSets", 0); } set { Set("PasswordMinimumCharacterSets", value); } }
        public int PasswordReuseCheckDays { get { return Get("PasswordReuseCheckDays", 0); } set { Set("PasswordReuseCheckDays", value); } }
        public int PasswordExpirationWarningDays { get { return Get("PasswordExpirationWarningDays", 0); } set { Set("PasswordExpirationWarningDays", value); } }

        /// <summary>Writes the changed options; needs the trustee, watermark or administrator privilege.</summary>
        public void Save()
        {
            if (m_changes.Count == 0)
                return;
            if (m_session == null || !m_session.HasAnyPrivileges(Privileges.TrusteeAdmin | Privileges.ConfigurationAdmin | Privileges.ManageWatermarks | Privileges.Administrator))
                throw new AccessDeniedException("Changing the repository options needs the trustee, watermark or administrator privilege.");
            m_store.WriteSettings(m_changes);
            m_changes.Clear();
        }
    }
}
