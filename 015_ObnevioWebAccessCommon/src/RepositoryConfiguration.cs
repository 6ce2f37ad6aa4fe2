using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One repository the web app offers, an element
    /// &lt;Repository Name="…" Server="…" …&gt; of the settings file's &lt;Repositories&gt;, with its
    /// optional &lt;AutoLogon&gt;, &lt;Profile&gt; and &lt;TrusteeList&gt; children.
    /// </summary>
    public partial class RepositoryConfiguration : ConfigNode, IRepositoryConfiguration
    {
        public RepositoryConfiguration(XPathNavigator node)
            : base(node)
        {
        }

        public string RepositoryName
        {
            get { return GetAttribute("Name"); }
            set { SetAttribute("Name", value); }
        }

        /// <summary>The repository server's name; "localhost" when none is given.</summary>
        public string ServerName
        {
            get { return GetAttribute("Server", "localhost"); }
            set { SetAttribute("Server", value); }
        }

        public bool IsClassicLicenseRegime
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("ClassicLicenseRegime")); }
            set { SetAttribute("ClassicLicenseRegime", value ? "true" : "false"); }
        }

        public bool HasClassicLicenseRegimeValue
        {
            get { return !string.IsNullOrEmpty(GetAttribute("ClassicLicenseRegime")); }
        }

        public bool Default
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("Default")); }
            set { SetAttribute("Default", value ? "true" : "false"); }
        }

        public bool UseSSL
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("UseSSL")); }
            set { SetAttribute("UseSSL", value ? "true" : "false"); }
        }

        public bool AllowConnectionSharing
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("AllowConnectionSharing")); }
            set { SetAttribute("AllowConnectionSharing", value ? "true" : "false"); }
        }

        public string LoginDomain
        {
            get { return GetAttribute("LoginDomain"); }
            set { SetAttribute("LoginDomain", value); }
        }

        /// <summary>Repository accounts may sign in unless this is turned off.</summary>
        public bool AllowObnevioAccounts
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("AllowObnevioAccounts"), true); }
            set { SetAttribute("AllowObnevioAccounts", value ? "true" : "false"); }
        }

        /// <summary>Windows accounts may sign in unless this is turned off.</summary>
        public bool AllowWindowsAccounts
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("AllowWindowsAccounts"), true); }
            set { SetAttribute("AllowWindowsAccounts", value ? "true" : "false"); }
        }

        public bool UseWX
        {
            get { return StringUtil.IsYesTrueOrOne(GetAttribute("UseWX")); }
            set { SetAttribute("UseWX", value ? "true" : "false"); }
        }

        public ListType TrusteeListType
        {
            get { return TrusteeList.ListType; }
            set { TrusteeList.ListType = value; }
        }

        private XPathNavigator Child(string name)
        {
            XPathNavigator child = m_node.Clone();
            return child.MoveToChild(name, "") ? child : null;
        }

        private XPathNavigator AddChild(string name)
        {
            m_node.AppendChildElement("", name, "", null);
            XPathNavigator child = m_node.Clone();
            child.MoveToChild(name, "");
            while (child.MoveToNext(name, ""))
            {
            }
            return child;
        }

        /// <summary>The automatic sign-in of this repository, if it has one.</summary>
        public IAutoLogon AutoLogon
        {
            get
            {
                XPathNavigator node = Child("AutoLogon");
                return node == null ? null : new AutoLogon(node);
            }
        }

        public IAutoLogon AddAutoLogon()
        {
            return AutoLogon ?? new AutoLogon(AddChild("AutoLogon"));
        }

        public void RemoveAutoLogon()
        {
            XPathNavigator node = Child("AutoLogon");
            if (node != null)
            {
                node.DeleteSelf();
            }
        }

        /// <summary>The named sign-in profiles (&lt;Profile ProfileName="…"&gt;).</summary>
        public ICollection<IAutoLogon> Profiles
        {
            get
            {
                List<IAutoLogon> profiles = new List<IAutoLogon>();
                XPathNodeIterator nodes = m_node.SelectChildren("Profile", "");
                while (nodes.MoveNext())
                {
                    profiles.Add(new AutoLogon(nodes.Current.Clone()));
                }
                return profiles;
            }
        }

        public IAutoLogon GetProfileByName(string profileName)
        {
            foreach (IAutoLogon profile in Profiles)
            {
                if (string.Equals(profile.ProfileName, profileName, StringComparison.OrdinalIgnoreCase))
                {
                    return profile;
                }
            }
            return null;
        }

        /// <summary>Adds an empty profile; false when one of that name exists.</summary>
        public bool AddProfile(string profileName)
        {
            if (GetProfileByName(profileName) != null)
            {
                return false;
            }
            new AutoLogon(AddChild("Profile")).ProfileName = profileName;
            return true;
        }

        public bool RemoveProfile(string profileName)
        {
            XPathNodeIterator nodes = m_node.SelectChildren("Profile", "");
            while (nodes.MoveNext())
            {
                if (string.Equals(new AutoLogon(nodes.Current.Clone()).ProfileName, profileName, StringComparison.OrdinalIgnoreCase))
                {
                    nodes.Current.DeleteSelf();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets how a profile signs in: choice 0 prompts for the user's own credentials, any other
        /// choice signs in with the given account.
        /// </summary>
        public bool SetProfileAutoLoginType(string profileName, int choice, string userName, string password)
        {
            IAutoLogon profile = GetProfileByName(profileName);
            if (profile == null)
            {
                return false;
            }
            profile.PromptForLogin = choice == 0;
            profile.UserName = choice == 0 ? "" : userName;
            profile.Password = choice == 0 ? "" : password;
            return true;
        }

        public bool ChangeProfileName(string oldProfileName, string newProfileName)
        {
            IAutoLogon profile = GetProfileByName(oldProfileName);
            if (profile == null || GetProfileByName(newProfileName) != null)
            {
                return false;
            }
            profile.ProfileName = newProfileName;
            return true;
        }

        /// <summary>The accounts allowed or denied sign-in, if a list is kept.</summary>
        /// <summary>The repository's list of accounts let in or shut out; an empty deny list is added when the file has none.</summary>
        public TrusteeList TrusteeList
        {
            get { return new TrusteeList(Child("TrusteeList") ?? AddChild("TrusteeList")); }
        }

        public TrusteeList AddTrusteeList(ListType type)
        {
            TrusteeList list = TrusteeList;
            list.ListType = type;
            return list;
        }

        public void RemoveTrusteeList()
        {
            XPathNavigator node = Child("TrusteeList");
            if (node != null)
            {
                node.DeleteSelf();
            }
        }

        /// <summary>Removes this repository from the settings.</summary>
        public void RemoveRepository()
        {
            m_node.DeleteSelf();
        }

        /// <summary>Listed on the login page unless the attribute Visible is false.</summary>
        public bool IsVisible
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("Visible"), true); }
            set { SetAttribute("Visible", value ? "true" : "false"); }
        }
    }
}
