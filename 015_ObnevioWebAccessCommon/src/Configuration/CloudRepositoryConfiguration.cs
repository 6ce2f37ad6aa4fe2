/*
 * Gives cloud mode a repository configuration built from the repository name alone, plus the
 * trustee list and auto-logon types it hands out. The server name is derived from the name, e.g.
 * "sales" becomes "sales.lfs.service.consul", and every other setting gets a fixed value in the
 * constructor. Methods that would add or remove trustee lists, auto-logons or the repository do
 * nothing or return null. Both trustee list properties return an EmptyTrusteeList that contains no
 * one.
 */
using Obnevio.WebAccess.Common.Cloud;
using System;

namespace Obnevio.WebAccess.Common.Configurations
{
    internal class CloudRepositoryConfiguration : IRepositoryConfiguration
    {
        public CloudRepositoryConfiguration(string repoName)
        {
            RepositoryName = repoName;
            ServerName = repoName + ".lfs.service.consul";
            Guid = "";
            Default = true;
            UseSSL = false;
            AllowConnectionSharing = false;
            LoginDomain = "";
            // Only Obnevio accounts may sign in; Windows accounts are turned off.
            AllowObnevioAccounts = true;
            AllowWindowsAccounts = false;
            UseWX = false;
            AutoLogon = new CloudAutoLogon();
            IsVisible = true;
        }

        public string LoginDomain { get; set; }
        public string RepositoryName { get; set; }
        public string ServerName { get; set; }
        public string Guid { get; set; }
        public bool Default { get; set; }
        public bool AllowObnevioAccounts { get; set; }
        public bool AllowWindowsAccounts { get; set; }
        public bool UseSSL { get; set; }
        public bool UseWX { get; set; }
        public bool AllowConnectionSharing { get; set; }
        public IAutoLogon AutoLogon { get; set; }
        public IAutoLogon AddAutoLogon()
        {
            // Returns null instead of creating an entry; the CloudAutoLogon set in the constructor
            // stays in place.
            return null;
        }
        public void RemoveAutoLogon()
        {
        }
        /// <summary>
        /// A new list is built on every read, so a change to Verified on one instance is not seen
        /// on the next read.
        /// </summary>
        public ITrusteeList RepositoryTrusteeList { get { return new EmptyTrusteeList(); } }
        public ITrusteeList AddNewRepositoryTrusteeList()
        {
            return null;
        }
        public ITrusteeList AddRepositoryTrusteeList()
        {
            return null;
        }
        public void RemoveRepositoryTrusteeList()
        {
        }
        public ITrusteeList ManagementTrusteeList { get { return new EmptyTrusteeList(); } }
        public ITrusteeList AddManagementTrusteeList()
        {
            return null;
        }
        public void RemoveManagementTrusteeList()
        {
        }
        public void RemoveRepository()
        {
        }

        public bool IsVisible { get; set; }
    }

    class EmptyTrusteeList : ITrusteeList
    {
        /// <summary>
        /// Verified starts true; both membership checks report not found and GetTrustees yields an
        /// empty array.
        /// </summary>
        public EmptyTrusteeList() { Verified = true; }

        public bool IsTrusteeInTheList(string trusteeName, TrusteeSource type) { return false; }
        public void IsTrusteeInTheList(string trusteeName, string trusteeID, WARepository repo, out bool inGroups, out bool inUsers)
        {
            inGroups = false; inUsers = false;
        }

        public bool Verified { get; set; }

        public System.Collections.Generic.IEnumerable<WATrustee> GetTrustees()
        {
            return new WATrustee[0];
        }

        public WATrustee AddTrustee(string trusteeName, TrusteeSource type)
        {
            return null;
        }

        public void RemoveTrustee(string trusteeName)
        {
        }
    }
    internal class CloudAutoLogon : IAutoLogon
    {
        /// <summary>
        /// UserName starts as an empty string, while ProfileName and Password start null.
        /// </summary>
        private string username = "";
        public string ProfileName { get; set; }

        public string UserName
        {
            get { return username; }
            set
            {
                username = value;
            }
        }
        public string Password { get; set; }
        public bool PromptForLogin { get; set; }
    }
}
