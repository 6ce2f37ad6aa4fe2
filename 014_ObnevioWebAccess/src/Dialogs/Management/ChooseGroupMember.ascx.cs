/*
 * Prepares the group-member picker on load. It turns the comma-separated SIDs in the members
 * request value into WebTypeTrustee entries with resolved names and trustee types. It also gathers
 * the repository's available members, capped at 1000, and passes both lists with a truncation flag
 * to the master page as DialogData. Errors, including a malformed SID, are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class ChooseGroupMember : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        #endregion

        #region event handlers
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                // Starts empty so an absent or empty members value yields an empty member list
                // instead of splitting null.
                string[] memberSids = new string[0];
                if (!string.IsNullOrEmpty(Request["members"]))
                {
                    memberSids = Request["members"].Split(',');
                }

                ChooseGroupMember.DialogData dialogData = new ChooseGroupMember.DialogData();

                List<WebTypeTrustee> members = new List<WebTypeTrustee>();

                foreach (string strSId in memberSids)
                {
                    // Each piece must be a valid SID string; the SecurityIdentifier constructor
                    // throws otherwise, which aborts the whole load.
                    System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(strSId);
                    IAccountReference trustee = new AccountReference(sid, m_repo.Session);
                    members.Add(new WebTypeTrustee
                    {
                        Name = sid.GetRealName(m_repo),
                        Sid = strSId,
                        Type = trustee.GetTrusteeType()
                    });
                }

                dialogData.GroupMembers = new GroupMembers();
                dialogData.GroupMembers.MemberList = members.ToArray();

                List<WebTypeTrustee> availableList = TrusteeGroupMemberHandler.GetAvailableMembers(m_repo);

                // Caps the available list: with 1500 entries, truncated is true and
                // RemoveRange(1000, 500) keeps the first 1000; with exactly 1000 nothing is
                // removed and truncated stays false.
                int limit = 1000;
                bool truncated = availableList.Count > limit;
                if (truncated)
                {
                    availableList.RemoveRange(limit, availableList.Count - limit);
                }
                dialogData.GroupMembers.AvailableList = availableList.ToArray();
                // Records whether entries were dropped, since the array alone cannot show it.
                dialogData.GroupMembers.Truncated = truncated;

                Master.TitleKey = "MANAGEMENT_ADD_REPOSITORY_GROUP";
                Master.DialogData = dialogData;
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
                throw;
            }
        }

        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
        #endregion

        [Serializable]
        public class DialogData
        {
            public Obnevio.WebAccess.Common.Management.GroupMembers GroupMembers;
        }
    }
}
