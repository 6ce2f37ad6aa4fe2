/*
 * Builds the data for the access-rights dialog of one repository entry and hands it to the master
 * dialog for the client side. OnLoad reads the repo and entryId request values and opens that
 * entry. It gathers the entry's rights info and, for a shortcut, the rights info of its target. It
 * then adds the user's domain, a display-name-to-number map of access scopes, and, for each valid
 * right, whether it applies to documents and to shortcuts. All of this is packed into one
 * DialogData object assigned to Master.DialogData; GetCurrentDomain supplies the domain part.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AccessRightsPage : AngularDialog
    {
        #region Properties

        private string RepositoryName { get; set; }

        /// <summary>
        /// Parsed with int.Parse in OnLoad, so a missing or non-numeric entryId throws, and the
        /// outer catch logs the error and rethrows it.
        /// </summary>
        private int entryId { get; set; }

        /// <summary>
        /// Resolved by name from the session's connection manager; OnLoad uses it both to open the
        /// entry and to read the server for the valid-rights list.
        /// </summary>
        private WARepository m_repo { get; set; }

        /// <summary>
        /// Typed view of the page's master. The cast throws if the page is placed under a master of
        /// another type.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        /// <summary>
        /// Payload handed whole to Master.DialogData. otherEntryARInfo stays null unless the entry
        /// is a shortcut whose target could be read.
        /// </summary>
        [Serializable()]
        public class DialogData
        {
            public EntryARInfo curEntryARInfo;
            public EntryARInfo otherEntryARInfo;
            public string curDomain;
            /// <summary>
            /// Keys are scope display names and values the enum's numeric values, so the client
            /// shows names and sends back numbers.
            /// </summary>
            public System.Collections.Generic.Dictionary<string, int> scopeOptions;
            /// <summary>
            /// Keyed by the right's numeric value as text; a right with value 4 is stored under
            /// "4", with true when it applies to documents.
            /// </summary>
            public Dictionary<string, bool> validDocRight;
            public Dictionary<string, bool> validShortcutRight;
        }

        #endregion Properties

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Master.HelpFile = WAConfigHelper.GetHelpUrl("Security/Security.htm", "#Access_Rights.htm");

                base.OnLoad(e);
                Master.TitleKey = "ACCESS_RIGHTS";

                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(this.Session).GetRepositoryByName(RepositoryName, false);

                entryId = int.Parse(Request["entryId"]);

                //Load and get fields based on EntryID
                EntryInfo curEntry = m_repo.OpenEntries.GetEntry(entryId, OpenOption.Metadata, ShortcutOption.Link);

                DialogData dialogData;

                EntryARInfo curEntryARInfo = AccessRightsHelpers.GetEntryARInfo(m_repo, curEntry);
                EntryARInfo otherEntryARInfo = null;
                // Reading the shortcut target is best effort: a failure is only logged, and the
                // dialog is still built with otherEntryARInfo left null.
                try
                {
                    if (curEntry.EntryType == EntryType.Shortcut)
                    {
                        ShortcutInfo curEntryShortcut = (ShortcutInfo)curEntry;
                        // The target is read through the shortcut's own session rather than
                        // m_repo.
                        EntryInfo targetEntry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(curEntryShortcut.TargetId, (ISession) curEntryShortcut.Session);
                        otherEntryARInfo = AccessRightsHelpers.GetEntryARInfo(m_repo, targetEntry);
                    }
                }
                catch (Exception exp)
                {
                    Logger.LogInformationalException(exp);
                }

                //Get Current user domain
                string curDomain = GetCurrentDomain().ToLower();

                System.Collections.Generic.Dictionary<string, int> scopeOptions = new System.Collections.Generic.Dictionary<string, int>();
                // Every value of EntryAccessScope becomes one option.
                foreach (EntryAccessScope scope in Enum.GetValues(typeof(EntryAccessScope)))
                {
                    scopeOptions.Add(AccessRightsHelpers.GetScopeDisplayName(scope), (int)scope);
                }

                Dictionary<string, bool> validDocRight;
                Dictionary<string, bool> validShortcutRight;

                // A failed cache expiry check is logged but does not stop the dialog from loading.
                try
                {
                    //refresh the cache to make sure we dont have a user cached too long
                    LFDSAccountCache.CheckCacheExpiration(this.Session.SessionID);
                }
                catch (Exception exception)
                {
                    Logger.LogImportantException(exception);
                }

                IEnumerable<EntryRights> validRights = AccessRightsHelpers.GetValidEntryAccessRights(m_repo.Server);
                validDocRight = new Dictionary<string, bool>();
                validShortcutRight = new Dictionary<string, bool>();
                // Both maps get the same keys, one per right the server reports as valid, so the
                // client can look up either map by the same number.
                foreach (EntryRights right in validRights)
                {
                    string rightString = ((int)right).ToString();
                    validDocRight[rightString] = AccessRightsHelpers.ValidRightForEntryType(right, EntryType.Document);
                    validShortcutRight[rightString] = AccessRightsHelpers.ValidRightForEntryType(right, EntryType.Shortcut);
                }

                dialogData = new DialogData
                {
                    curEntryARInfo = curEntryARInfo,
                    otherEntryARInfo = otherEntryARInfo,
                    curDomain = curDomain,
                    scopeOptions = scopeOptions,
                    validDocRight = validDocRight,
                    validShortcutRight = validShortcutRight
                };

                Master.DialogData = dialogData;

            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        #endregion Event Handlers

        #region Private

        //Returns name of current domain
        private string GetCurrentDomain()
        {
            string domain = string.Empty;
            try
            {
                string[] userArray;
                userArray = this.Page.User.Identity.Name.Split('\\');
                if (userArray.Length > 0)
                {
                    domain = userArray[0];
                }

                // An empty request user name (for example an anonymous request) leaves the domain
                // empty, so the identity of the running process or thread is tried next.
                if (String.IsNullOrEmpty(domain))
                {
                    userArray = WindowsIdentity.GetCurrent().Name.Split('\\');
                    if (userArray.Length > 0)
                    {
                        domain = userArray[0];
                    }
                }
            }
            catch (Exception)
            {
                domain = string.Empty;
            }

            return domain;
        }

        #endregion Private
    }
}
