using System;
using System.Runtime.Serialization.Json;

using LF = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents an AD Groups Sync Rule.
    /// </summary>
    public class ADGSRule
    {
        /// <summary>
        /// Records which fields have changed since the last Register or Update, so that Update
        /// sends only those fields.
        /// </summary>
        [Flags]
        private enum ChangeFlags
        {
            Ordinal = 0x01,
            Action = 0x02,
            LicenseType = 0x04,
            ContainerID = 0x08,
            DistinguishedName = 0x010,
            DisplayName = 0x020,
            Flags = 0x040
        }

        /// <summary>
        /// Register, Unregister and Update all use this to build URIs. A null database makes them
        /// throw.
        /// </summary>
        private Database m_Database;
        /// <summary>
        /// Underlying Data Contract
        /// </summary>
        protected LF.ADGSRule m_Rule;

        private ChangeFlags m_Dirty;

        /// <summary>
        /// Gets the ID of this rule.
        /// </summary>
        public int ID
        {
            get
            {
                return m_Rule.ID;
            }
        }

        /// <summary>
        /// Gets the Database of this rule.
        /// </summary>
        public Database Database
        {
            get
            {
                return m_Database;
            }
        }

        /// <summary>
        /// Gets or sets the ordinal of this rule.
        /// </summary>
        public int Ordinal
        {
            get
            {
                return m_Rule.Ordinal;
            }
            set
            {
                m_Rule.Ordinal = value;
                m_Dirty |= ChangeFlags.Ordinal;
            }
        }

        /// <summary>
        /// Gets or sets the Action to take when a Distinguished name matches this rule.
        /// </summary>
        public ADGSActionType Action
        {
            get
            {
                return (ADGSActionType)m_Rule.Action;
            }
            set
            {
                m_Rule.Action = (int)value;
                m_Dirty |= ChangeFlags.Action;
            }
        }

        /// <summary>
        /// Gets or sets the License Type that should be applied if the action chosen is By License Type.
        /// </summary>
        public Guid[] LicenseTypes
        {
            get
            {
                return m_Rule.LicenseTypes;
            }
            set
            {
                m_Rule.LicenseTypes = value;
                m_Dirty |= ChangeFlags.LicenseType;
            }
        }

        /// <summary>
        /// Gets or sets the container ID when adding new users 
        /// </summary>
        public int ContainerID
        {
            get
            {
                return m_Rule.ContainerID;
            }
            set
            {
                m_Rule.ContainerID = value;
                m_Dirty |= ChangeFlags.ContainerID;
            }
        }

        /// <summary>
        /// Gets the Provider this rule applies to.
        /// </summary>
        public int ProviderID
        {
            get
            {
                return m_Rule.ProviderID;
            }
        }

        /// <summary>
        /// Gets or sets the Distinguishd Name that this rule applies to.
        /// </summary>
        public string DistinguishedName
        {
            get
            {
                return m_Rule.DistinguishedName;
            }
            set
            {
                m_Rule.DistinguishedName = value;
                m_Dirty |= ChangeFlags.DistinguishedName;
            }
        }
        
        /// <summary>
        /// Gets or sets the display name of this rule.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_Rule.DisplayName;
            }
            set
            {
                m_Rule.DisplayName = value;
                m_Dirty |= ChangeFlags.DisplayName;
            }
        }

        /// <summary>
        /// Gets or sets the flags that control rule behavior.
        /// </summary>
        public int Flags
        {
            get
            {
                return m_Rule.Flags;
            }
            set
            {
                m_Rule.Flags = value;
                m_Dirty |= ChangeFlags.Flags;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule is enabled for evaluation.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return GetFlag(ADGSRuleFlags.Enabled);
            }
            set
            {
                // This goes through the Flags setter, so changing Enabled also marks Flags as
                // changed.
                SetFlag(value, ADGSRuleFlags.Enabled);
            }
        }

        internal ADGSRule(Database database, int providerID)
        {
            m_Database = database;
            m_Rule = new LF.ADGSRule();
            m_Rule.ProviderID = providerID;
        }

        internal ADGSRule(Database database, LF.ADGSRule rule)
        {
            m_Database = database;
            m_Rule = rule;
        }

        /// <summary>
        /// Instantiate a New rule
        /// </summary>
        /// <param name="database">A Database Object to associate this rule with</param>
        /// <param name="providerID">The Provider this rule applies to</param>
        /// <returns>An empty ADGSRule object</returns>
        public static ADGSRule Create(Database database, int providerID)
        {
            return new ADGSRule(database, providerID);
        }

        private bool GetFlag(ADGSRuleFlags flag)
        {
            return (this.Flags & (int)flag) != 0;
        }

        private void SetFlag(bool bSet, ADGSRuleFlags flag)
        {
            // Uses read-modify-write on Flags, so any other flag bits already set are kept.
            if (bSet)
                this.Flags |= (int)flag;
            else
                this.Flags &= ~(int)flag;
        }

        /// <summary>
        /// Register an ADGSRule.
        /// </summary>
        public int Register()
        {
            try
            {
                var builder = m_Database.GetUriBuilder("/lflicmgr/adgs/registerRule", null, true);
                using (var response = WebUtils.SendRequest("POST", builder.Uri, m_Rule, null))
                {
                    // The server sends back the new rule ID. Clearing the changed-field flags
                    // after this stops the next Update from sending the fields again.
                    m_Rule.ID = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    m_Dirty = 0;
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Every failure, including transport errors and errors while reading the response,
                // is rethrown in the converted form.
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Revokes a rules registration.
        /// </summary>
        public int Unregister()
        {
            try
            {
                var parameters = new System.Collections.Specialized.NameValueCollection();
                // Uses the current ID, which is still 0 if Register has never succeeded.
                parameters["ruleid"] = m_Rule.ID.ToString();
                var builder = m_Database.GetUriBuilder("/lflicmgr/adgs/unregisterrule", parameters, true);
                using (var response = WebUtils.SendRequest("DELETE", builder.Uri, null, null))
                    if (WebUtils.IsSuccessStatusCode(response.StatusCode))
                        return 0;
                    else
                        return -1;
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Sends the changed fields of this rule to the server.
        /// </summary>
        /// <returns>The value returned by the server.</returns>
        public int Update()
        {
            try
            {
                // Fields that have not changed stay at their default in the helper.
                var updateHelper = new LF.ADGSRuleUpdateHelper();
                updateHelper.ID = m_Rule.ID;

                if ((m_Dirty & ChangeFlags.Action) != 0)
                    updateHelper.Action = m_Rule.Action;

                if ((m_Dirty & ChangeFlags.ContainerID) != 0)
                    updateHelper.ContainerID = m_Rule.ContainerID;

                if ((m_Dirty & ChangeFlags.DisplayName) != 0)
                    updateHelper.DisplayName = m_Rule.DisplayName;

                if ((m_Dirty & ChangeFlags.DistinguishedName) != 0)
                    updateHelper.DistinguishedName = m_Rule.DistinguishedName;

                if ((m_Dirty & ChangeFlags.Flags) != 0)
                    updateHelper.Flags = m_Rule.Flags;

                if ((m_Dirty & ChangeFlags.LicenseType) != 0)
                    updateHelper.LicenseTypes = m_Rule.LicenseTypes;

                if ((m_Dirty & ChangeFlags.Ordinal) != 0)
                    updateHelper.Ordinal = m_Rule.Ordinal;

                var parameters = new System.Collections.Specialized.NameValueCollection();
                parameters["ruleid"] = updateHelper.ID.ToString();
                var builder = m_Database.GetUriBuilder("/lflicmgr/adgs/updateRule", parameters, true);
                using (var response = WebUtils.SendRequest("PUT", builder.Uri, updateHelper, null))
                {
                    var id = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    // The flags are cleared only after the response has been read. If the request
                    // fails they stay set, so the next Update sends the same fields again.
                    m_Dirty = 0;
                    return id;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
    }
}
