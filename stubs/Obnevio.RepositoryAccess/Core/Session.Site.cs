// Stand-in for the repository client SDK: the time zone a session gives dates in; whether its connection is encrypted; the server's version; the user's password change.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        TimeZoneInfo m_timeZone;

        /// <summary>The session's time zone; this machine's until it is set.</summary>
        public TimeZoneInfo TimeZone
        {
            get { return m_timeZone ?? TimeZoneInfo.Local; }
            set { m_timeZone = value; }
        }

        /// <summary>False: the stand-in's sessions read the store on this machine, over no network connection.</summary>
        public bool IsSecure
        {
            get { return false; }
        }

        /// <summary>The version of the server the session is connected to.</summary>
        public string ServerVersion
        {
            get { return new Server(this).Version; }
        }

        string m_oldPassword, m_newPassword;

        /// <summary>Asks to change the user's password; Save makes the change.</summary>
        public void ChangePassword(string oldPassword, string newPassword)
        {
            m_oldPassword = oldPassword;
            m_newPassword = newPassword;
        }

        /// <summary>Makes the asked password change: the old password must be the user's, the new one not empty.</summary>
        public void Save()
        {
            if (m_newPassword == null)
                return;
            if (m_newPassword.Length == 0)
                throw new AccessDeniedException("The new password is empty.");
            Store.Write(data =>
            {
                AccountRecord account = data.Accounts.First(a => a.Sid == UserSidString);
                if (!RepositoryStore.CheckPassword(account, m_oldPassword))
                    throw new AccessDeniedException("The user name or password is incorrect.");
                RepositoryStore.SetPassword(account, m_newPassword);
            });
            m_oldPassword = m_newPassword = null;
        }
    }
}
