/*
 * Represents a user held locally by the license manager, adding a password, lock state and
 * password-policy flags to the shared User record. Passwords are kept in fields outside the
 * wrapped service object. They reach the base class only through the GetPassword and
 * GetOldPassword overrides, which Register, SelfRegister and Update read. Extended attribute
 * lookup sends the stored SID string as the account name, with no directory lookup.
 */
namespace Obnevio.LicenseManager.LMO {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Net;

    public class ObnevioUser : User, IHasPasswordPolicy {
        private string m_Password;
        private string m_OldPassword;
        private bool m_Locked;
        private DateTime? m_UnlockTime;

        public new string Name {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Write-only: the value stays in m_Password and is sent when Register or SelfRegister
        /// runs, or when Update runs with the Password change bit set.
        /// </summary>
        public string Password {
            set {
                m_Password = value;
                m_Dirty |= ChangeFlags.Password;
            }
        }

        /// <summary>
        /// Held beside the new password and sent by Update only when this setter has raised the
        /// OldPassword change bit.
        /// </summary>
        public string OldPassword {
            set {
                m_OldPassword = value;
                m_Dirty |= ChangeFlags.OldPassword;
            }
        }

        /// <summary>
        /// Lock state and unlock time live only in this object; their setters raise no change flag,
        /// so Update does not send them.
        /// </summary>
        public bool Locked {
            get { return m_Locked; }
            set { m_Locked = value; }
        }

        public DateTime? UnlockTime {
            get { return m_UnlockTime; }
            set { m_UnlockTime = value; }
        }

        public bool IgnorePasswordExpiration {
            get { return GetFlag(UserFlags.IgnorePasswordExpiration); }
            set { SetFlag(value, UserFlags.IgnorePasswordExpiration); }
        }

        public bool LockPassword {
            get { return GetFlag(UserFlags.LockPassword); }
            set { SetFlag(value, UserFlags.LockPassword); }
        }

        /// <summary>
        /// Unlike the lock fields, this value is stored on the wire record and marked dirty, so the
        /// next Update carries it.
        /// </summary>
        public int PasswordUsesLeft {
            get { return m_User.PasswordUsesLeft; }
            set {
                m_User.PasswordUsesLeft = value;
                m_Dirty |= ChangeFlags.PasswordUsesLeft;
            }
        }

        internal ObnevioUser(Database database) : base(database) {
            // Setting the ObnevioUser bit makes User.Create rebuild this type from server data and
            // makes IsActiveDirectoryUser return false.
            m_User.Flags |= (int)UserFlags.ObnevioUser;
        }

        internal ObnevioUser(Database database, LicenseManagerService.User user) : base(database, user) {
            // Lock state is copied out of the server record because this class reads it from its
            // own fields.
            m_Locked = user.Locked;
            m_UnlockTime = user.UnlockTime;
        }

        internal override string GetPassword() {
            return m_Password;
        }

        internal override string GetOldPassword() {
            return m_OldPassword;
        }

        public static ObnevioUser Create(Database database) {
            return new ObnevioUser(database);
        }

        public override Dictionary<string, TrusteeAttributes> GetTrusteeAttributesEx() {
            try {
                int nameFormat = 1;
                NameValueCollection query = new NameValueCollection();
                query["nameformat"] = nameFormat.ToString();
                // Unlike the Active Directory variant, no directory lookup happens; the SID string
                // itself is sent as the account name.
                query["accountname"] = m_User.SIDString;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/trustee/lookupAttributesEx", query, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null)) {
                    Dictionary<string, TrusteeAttributes> result = new Dictionary<string, TrusteeAttributes>();
                    foreach (KeyValuePair<string, LicenseManagerService.TrusteeAttributes> pair in WebUtils.DeserializeFromStream<Dictionary<string, LicenseManagerService.TrusteeAttributes>>(response.GetResponseStream())) {
                        result[pair.Key] = new TrusteeAttributes(pair.Value);
                    }
                    return result;
                }
            } catch (Exception ex) {
                throw Utils.ConvertLMException(ex);
            }
        }
    }
}
