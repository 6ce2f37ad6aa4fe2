using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.Tests.Management
{
    /// <summary>The management page's repository options, read and set through the library's handlers.</summary>
    public sealed class ManagementDomain : WebAccessDomain
    {
        public string SetPolicyAndLockout(int minimumLength, int maximumAgeDays, int lockoutThreshold)
        {
            try
            {
                PasswordPolicyInfo policy = new TrusteePasswordPolicyHandler(Repository("Repo")).GetPasswordPolicyInfo();
                policy.MinimumPasswordLength = minimumLength;
                policy.MaximumPasswordAgeDays = maximumAgeDays;
                policy.CheckForNameInPassword = true;
                new TrusteePasswordPolicyHandler(Repository("Repo")).SetPasswordPolicyInfo(policy);
                new TrusteeLockoutHandler(Repository("Repo")).SetAccountLockoutInfo(new AccountLockoutInfo { AccountLockoutThreshold = lockoutThreshold, UnusedAccountLockoutDays = 0 });
                return Describe();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        public string Describe()
        {
            PasswordPolicyInfo policy = new TrusteePasswordPolicyHandler(Repository("Repo")).GetPasswordPolicyInfo();
            AccountLockoutInfo lockout = new TrusteeLockoutHandler(Repository("Repo")).GetAccountLockoutInfo();
            return "length " + policy.MinimumPasswordLength + ", age " + policy.MaximumPasswordAgeDays + ", name check " + policy.CheckForNameInPassword
                + ", lockout after " + lockout.AccountLockoutThreshold;
        }

        /// <summary>
        /// Adds a repository user and a repository group with the user as member, as the management
        /// page's dialogs do, and reads back the group's members and the user's groups.
        /// </summary>
        public string CreateUserAndGroup(string user, string password, string group)
        {
            try
            {
                WARepository repo = Repository("Repo");
                string userSid = MetadataManagementHelper.GetUser(repo).AddAccount(new WebLfUser { Name = user, Password = password, Description = "clerk" });
                string groupSid = MetadataManagementHelper.GetLFGroup(repo).AddAccount(new WebLFGroup { Name = group, Description = "clerks", Members = new[] { userSid } });
                GroupMembers members = MetadataManagementHelper.GetGroup(repo).GetGroupMembers(groupSid, "", 0, false);
                WebTrustee info = MetadataManagementHelper.GetUser(repo).GetGeneralInfo(userSid);
                return "members " + string.Join(",", members.MemberList.Select(m => m.Name + ":" + m.Type))
                    + "; " + info.Name + " (" + info.Type + ", " + ((WebLfUser)info).Description + ") in " + string.Join(",", info.AssignedGroups);
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>Signs a browser session in as the login page does: "refused", or the exception (the licence check after a right password).</summary>
        public string LogIn(string user, string password)
        {
            try
            {
                ConnectionManager cm = ConnectionManager.GetConnectionManager(Session);
                return cm.LoginCredentials(cm.GetNewRepositoryByName("Repo"), user, password, null, null) ? "signed in" : "refused";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name;
            }
        }

        /// <summary>Creates a secure tag through the management page's tag handler and lists the tags.</summary>
        public string CreateTag(string name)
        {
            try
            {
                ITag tags = MetadataManagementHelper.GetTag(Repository("Repo"));
                string id = tags.CreateTag(new WebTag { Name = name, Description = "for the board", IsSecure = true });
                WebTag tag = tags.GetTagById(int.Parse(id));
                return tag.Name + " secure " + tag.IsSecure + "; all: " + string.Join(",", tags.GetAllTagDefinitions().Select(t => t.id + "=" + t.name));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>Creates two fields and a template holding them through the management page's handlers, and lists the templates.</summary>
        public string CreateTemplate(string template, params string[] fields)
        {
            try
            {
                WARepository repo = Repository("Repo");
                WebField[] created = fields.Select(f => MetadataManagementHelper.GetField(repo).CreateField(new WebField { Name = f, Type = FieldType.String, Length = 40 })).ToArray();
                MetadataManagementHelper.GetTemplate(repo).CreateTemplate(new WebTemplate { Name = template, Description = "invoices", Fields = created });
                return string.Join("; ", MetadataManagementHelper.GetTemplate(repo).GetAllTemplates()
                    .Select(t => t.Name + ": " + string.Join(",", MetadataManagementHelper.GetField(repo).GetTemplateFields(int.Parse(t.ID)).Select(f => f.Name))));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>
        /// A request of the management page to its JSON service (MetadataManagementService, the
        /// handler web.config registers at /svc/MetadataManagementService.ashx) with the session's
        /// XSRF token: "status body".
        /// </summary>
        public string CallService(string method, string jsonBody)
        {
            return PostJson("MetadataManagementService", method, jsonBody);
        }

        /// <summary>A request of the tab configuration dialogs to AdminService (/svc/AdminService.ashx): "status body".</summary>
        public string CallAdminService(string method, string jsonBody)
        {
            return PostJson("AdminService", method, jsonBody);
        }

        /// <summary>Deletes a user through the users node and lists the members of a group: "members a,b".</summary>
        public string DeleteUserAndListGroup(string user, string group)
        {
            try
            {
                WARepository repo = Repository("Repo");
                WebTrustee[] users = MetadataManagementHelper.GetUser(repo).GetList();
                MetadataManagementHelper.GetUser(repo).DeleteAccounts(users.Where(u => u.Name == user).Select(u => u.ID).ToArray());
                WebTrustee target = MetadataManagementHelper.GetGroup(repo).GetList().Single(g => g.Name == group);
                GroupMembers members = MetadataManagementHelper.GetGroup(repo).GetGroupMembers(target.ID, "", 0, false);
                return "members " + string.Join(",", members.MemberList.Select(m => m.Name)) + "; users " + string.Join(",", MetadataManagementHelper.GetUser(repo).GetList().Select(u => u.Name));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>
        /// Gives the user's account the attribute Color=red, then uploads an attributes file with
        /// Color and Size in the given conflict mode as the management page does: "Color=..., Size=...".
        /// </summary>
        public string ImportAttributes(string user, AttrConflictReolution conflict)
        {
            try
            {
                WARepository repo = Repository("Repo");
                string sid = MetadataManagementHelper.GetUser(repo).GetList().Single(u => u.Name == user).ID;
                MetadataManagementHelper.GetUser(repo).ModifyAccountAttributes(sid, new WebAttributes { Name = "Color", Data = "red" });
                MetadataManagementHelper.GetUser(repo).AddAttributeXMLItems("<Attributes><Attribute><Name>Color</Name><Data>blue</Data></Attribute>"
                    + "<Attribute><Name>Size</Name><Data>L</Data></Attribute></Attributes>", sid, conflict);
                TrusteeAttributeCollection stored = Obnevio.RepositoryAccess.Trustee.GetInfo(new System.Security.Principal.SecurityIdentifier(sid), repo.Session).GetAttributes();
                return "Color=" + stored["Color"] + ", Size=" + stored["Size"];
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }
    }
}
