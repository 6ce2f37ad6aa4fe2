/*
 * Result and configuration transfer types. TestResult carries success, a ResultType and a message,
 * and its subclasses attach a WAConfigObj or a RepoConfigObj. RepoConfigObj.GetRepoConfig copies
 * an IRepositoryConfiguration into serializable form, using AutoLogonObj.GetObj and
 * TrusteeObj.GetObj for nested parts and deriving ConnOpt. UpdateRepository writes an edited copy
 * back in a fixed order: scalar settings and auto-logon fields first, then both trustee lists
 * reconciled by name, then the ConnOpt switch last, so the connection choice settles the final
 * auto-logon state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class TestResult
    {
        public bool Success { get; set; }
        public ResultType ResultType { get; set; }
        public string Message { get; set; }
    }

    [Serializable()]
    public class OperationResult : TestResult
    {
        public WAConfigObj WAConfig { get; set; }
    }

    [Serializable()]
    public class RepoOperationResult : TestResult
    {
        public RepoConfigObj RepoConfig { get; set; }
    }

    [Serializable()]
    public class RepoConfigObj
    {
        public static RepoConfigObj GetRepoConfig(IRepositoryConfiguration rep)
        {
            // Both trustee lists are stored as deferred Select queries, so each enumeration calls
            // GetTrustees on the source again; a missing auto-logon becomes a null AutoLogon.
            RepoConfigObj repositoryConfigObj = new RepoConfigObj
            {
                RepositoryName = rep.RepositoryName,
                ServerName = rep.ServerName,
                Guid = rep.Guid,
                Default = rep.Default,
                UseSSL = rep.UseSSL,
                AllowConnectionSharing = rep.AllowConnectionSharing,
                AutoLogon = AutoLogonObj.GetObj(rep.AutoLogon),
                LoginDomain = rep.LoginDomain,
                AllowObnevioAccounts = rep.AllowObnevioAccounts,
                AllowWindowsAccounts = rep.AllowWindowsAccounts,
                UseWX = rep.UseWX,
                RepositoryTrusteeList = rep.RepositoryTrusteeList.GetTrustees().Select((trustee) => { return TrusteeObj.GetObj(trustee); }),
                ManagementTrusteeList = rep.ManagementTrusteeList.GetTrustees().Select((trustee) => { return TrusteeObj.GetObj(trustee); }),
                TrusteesVerified = rep.RepositoryTrusteeList.Verified,
                IsVisible = rep.IsVisible
            };

            // ConnOpt is derived, not stored: no auto-logon means Obnevio or domain login
            // depending on LoginDomain; an auto-logon with an empty user name means the Windows
            // account, otherwise a named user.
            if (rep.AutoLogon == null)
            {
                if (String.IsNullOrEmpty(rep.LoginDomain))
                {
                    repositoryConfigObj.ConnOpt = ConnectChoice.ObnevioLogin;
                }
                else
                {
                    repositoryConfigObj.ConnOpt = ConnectChoice.DomainLogin;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(rep.AutoLogon.UserName))
                {
                    repositoryConfigObj.ConnOpt = ConnectChoice.WindowsAccount;
                }
                else
                {
                    repositoryConfigObj.ConnOpt = ConnectChoice.User;
                }
            }
            return repositoryConfigObj;
        }

        /// <summary>
        /// Writes this object's settings onto rep in place. Guid and TrusteesVerified are never
        /// written back, and a null AutoLogon leaves rep's auto-logon alone until the ConnOpt
        /// switch at the end.
        /// </summary>
        public void UpdateRepository(IRepositoryConfiguration rep)
        {
            rep.RepositoryName = RepositoryName;
            rep.ServerName = ServerName;
            rep.Default = Default;
            rep.UseSSL = UseSSL;
            rep.AllowConnectionSharing = AllowConnectionSharing;
            // If rep has no auto-logon, one is created first so Update has a target; all three
            // fields, PromptForLogin included, are then copied.
            if (AutoLogon != null)
            {
                if (rep.AutoLogon == null)
                {
                    rep.AddAutoLogon();
                }
                AutoLogon.Update(rep.AutoLogon);
            }
            rep.LoginDomain = LoginDomain;
            rep.AllowObnevioAccounts = AllowObnevioAccounts;
            rep.AllowWindowsAccounts = AllowWindowsAccounts;
            rep.UseWX = UseWX;
            rep.IsVisible = IsVisible;
            // oldTrustee is a deferred query, so every Any call below re-reads rep's current list
            // rather than a snapshot taken here.
            var oldTrustee = rep.RepositoryTrusteeList.GetTrustees().Select((item) => { return TrusteeObj.GetObj(item); });

            // Names are trimmed in place before comparing. " user1 " then matches an existing
            // "user1", so nothing changes for it. The == match is case-sensitive, so "User1"
            // against "user1" counts as a different name and leads to one add and one remove.
            foreach (TrusteeObj trustee in RepositoryTrusteeList)
            {
                trustee.TrusteeName = trustee.TrusteeName.Trim();
            }

            foreach (TrusteeObj newItem in RepositoryTrusteeList.Where((newItem) => { return !oldTrustee.Any((oldItem) => { return newItem.TrusteeName == oldItem.TrusteeName; }); }))
            {
                var trusteeSource = (newItem.TrusteeName.Split('\\').Length < 2) ? TrusteeSource.ObnevioTrustee : TrusteeSource.WindowsTrustee;
                rep.RepositoryTrusteeList.AddTrustee(newItem.TrusteeName, trusteeSource);
            }

            // ToList fixes the names to remove before any RemoveTrustee call, so the loop does not
            // enumerate a query over the list it is changing.
            var removedTrustees = oldTrustee.Where((oldItem) => { return !RepositoryTrusteeList.Any((newItem) => { return newItem.TrusteeName == oldItem.TrusteeName; }); }).ToList();
            foreach (TrusteeObj item in removedTrustees)
            {
                rep.RepositoryTrusteeList.RemoveTrustee(item.TrusteeName);
            }

            // The same trim, add and remove reconciliation is repeated for the management trustee
            // list.
            oldTrustee = rep.ManagementTrusteeList.GetTrustees().Select((item) => { return TrusteeObj.GetObj(item); });

            foreach (TrusteeObj trustee in ManagementTrusteeList)
            {
                trustee.TrusteeName = trustee.TrusteeName.Trim();
            }

            foreach (TrusteeObj newItem in ManagementTrusteeList.Where((newItem) => { return !oldTrustee.Any((oldItem) => { return newItem.TrusteeName == oldItem.TrusteeName; }); }))
            {
                var trusteeSource = (newItem.TrusteeName.Split('\\').Length < 2) ? TrusteeSource.ObnevioTrustee : TrusteeSource.WindowsTrustee;
                rep.ManagementTrusteeList.AddTrustee(newItem.TrusteeName, trusteeSource);
            }

            removedTrustees = oldTrustee.Where((oldItem) => { return !ManagementTrusteeList.Any((newItem) => { return newItem.TrusteeName == oldItem.TrusteeName; }); }).ToList();
            foreach (TrusteeObj item in removedTrustees)
            {
                rep.ManagementTrusteeList.RemoveTrustee(item.TrusteeName);
            }


            // Applied last, this switch overrides the auto-logon handling above: each named case
            // first removes rep's auto-logon, then rebuilds only what its choice needs.
            switch (ConnOpt)
            {
                // AutoLogon must be non-null here. The fresh entry gets only UserName and
                // Password, so the PromptForLogin copied earlier is lost with the removed entry.
                case ConnectChoice.User:
                    rep.RemoveAutoLogon();
                    rep.AddAutoLogon();
                    rep.AutoLogon.UserName = AutoLogon.UserName;
                    rep.AutoLogon.Password = AutoLogon.Password;
                    break;
                // Domain login means no auto-logon, with the domain taken from LoginDomain.
                case ConnectChoice.DomainLogin:
                    rep.RemoveAutoLogon();
                    rep.LoginDomain = LoginDomain;
                    break;
                // Adds an auto-logon without setting a user name, matching how GetRepoConfig reads
                // an auto-logon with an empty UserName as WindowsAccount.
                case ConnectChoice.WindowsAccount:
                    rep.RemoveAutoLogon();
                    rep.AddAutoLogon();
                    break;
                case ConnectChoice.ObnevioLogin:
                    rep.RemoveAutoLogon();
                    break;
                // Any other ConnOpt value leaves rep's auto-logon as the earlier steps left it.
                default:
                    break;

            }
        }

        public ConnectChoice ConnOpt { get; set; }
        public string RepositoryName { get; set; }

        public string ServerName { get; set; }

        public string Guid { get; set; }

        public bool Default { get; set; }

        public bool UseSSL { get; set; }

        public bool AllowConnectionSharing { get; set; }

        public AutoLogonObj AutoLogon { get; set; }

        public string LoginDomain { get; set; }

        public bool AllowObnevioAccounts { get; set; }

        public bool AllowWindowsAccounts { get; set; }

        public bool UseWX { get; set; }

        public IEnumerable<TrusteeObj> RepositoryTrusteeList { get; set; }

        public IEnumerable<TrusteeObj> ManagementTrusteeList { get; set; }
        
        public bool TrusteesVerified { get; set; }

        public bool IsVisible { get; set; }
    }

    [Serializable()]
    public class AutoLogonObj
    {
        /// <summary>
        /// Returns null for a missing auto-logon, which is how RepoConfigObj records that none is
        /// configured.
        /// </summary>
        public static AutoLogonObj GetObj(IAutoLogon autoLogin)
        {
            if (autoLogin == null)
            {
                return null;
            }
            return new AutoLogonObj { UserName = autoLogin.UserName, Password = autoLogin.Password, PromptForLogin = autoLogin.PromptForLogin };
        }

        /// <summary>
        /// Copies all three fields onto an existing auto-logon, so autoLogin must be non-null;
        /// UpdateRepository ensures this with AddAutoLogon.
        /// </summary>
        public void Update(IAutoLogon autoLogin)
        {
            autoLogin.UserName = UserName;
            autoLogin.Password = Password;
            autoLogin.PromptForLogin = PromptForLogin;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool PromptForLogin { get; set; }

    }

    [Serializable()]
    public class TrusteeObj
    {
        public static TrusteeObj GetObj(WATrustee trustee)
        {
            if (trustee == null)
            { return null; }
            // TrusteeType is kept as the string form of the trustee's type.
            return new TrusteeObj { TrusteeName = trustee.TrusteeName, TrusteeType = trustee.TrusteeType.ToString() };
        }


        public string TrusteeName { get; set; }

        public string TrusteeType { get; set; }
    }

    [Serializable()]
    public class SocialBPMIDObj
    {
        public static SocialBPMIDObj GetSocialBPMID(ISocialBPMID id)
        {
            // id must be non-null; RepositoryName is stored as Name.
            return new SocialBPMIDObj { Name = id.RepositoryName, ID = id.ID };
        }
        public string Name { get; set; }

        public string ID { get; set; }
    }
}
