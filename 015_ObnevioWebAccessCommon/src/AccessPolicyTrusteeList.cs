using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A repository's list of accounts in the settings file, as an element with a Verified
    /// attribute and &lt;Trustee TrusteeName="…" TrusteeType="ObnevioTrustee|WindowsTrustee"/&gt;
    /// children.
    /// </summary>
    public class AccessPolicyTrusteeList : ConfigNode, ITrusteeList
    {
        public AccessPolicyTrusteeList(XPathNavigator node)
            : base(node)
        {
        }

        public bool Verified
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("Verified"), false); }
            set { SetAttribute("Verified", value.ToString()); }
        }

        public IEnumerable<WATrustee> GetTrustees()
        {
            List<WATrustee> trustees = new List<WATrustee>();
            XPathNodeIterator nodes = m_node.SelectChildren("Trustee", "");
            while (nodes.MoveNext())
            {
                trustees.Add(new WATrustee(nodes.Current.Clone()));
            }
            return trustees;
        }

        /// <summary>The trustee of that name (case ignored) and type, added when the list lacks it.</summary>
        public WATrustee AddTrustee(string trusteeName, TrusteeSource type)
        {
            WATrustee existing = GetTrustees().FirstOrDefault(t => Matches(t, trusteeName) && t.TrusteeType == type);
            if (existing != null)
            {
                return existing;
            }
            m_node.AppendChildElement("", "Trustee", "", null);
            XPathNavigator added = m_node.Clone();
            added.MoveToChild("Trustee", "");
            while (added.MoveToNext("Trustee", ""))
            {
            }
            WATrustee trustee = new WATrustee(added);
            trustee.TrusteeName = trusteeName;
            trustee.TrusteeType = type;
            return trustee;
        }

        /// <summary>Removes every trustee of that name (case ignored).</summary>
        public void RemoveTrustee(string trusteeName)
        {
            XPathNavigator node = m_node.Clone();
            bool more = node.MoveToChild("Trustee", "");
            while (more)
            {
                XPathNavigator current = node.Clone();
                more = node.MoveToNext("Trustee", "");
                if (Matches(new WATrustee(current), trusteeName))
                {
                    current.DeleteSelf();
                }
            }
        }

        public bool IsTrusteeInTheList(string trusteeName, TrusteeSource type)
        {
            return GetTrustees().Any(t => Matches(t, trusteeName) && t.TrusteeType == type);
        }

        /// <summary>
        /// inUsers: the account itself is listed; inGroups: one of the repository groups that the
        /// account (by its SID) belongs to is listed.
        /// </summary>
        public void IsTrusteeInTheList(string trusteeName, string trusteeID, WARepository repo, out bool inGroups, out bool inUsers)
        {
            List<WATrustee> trustees = GetTrustees().ToList();
            inUsers = trustees.Any(t => Matches(t, trusteeName));
            inGroups = false;
            if (repo != null && !string.IsNullOrEmpty(trusteeID))
            {
                string[] groups = Management.MetadataManagementHelper.GetUser(repo).GetGeneralInfo(trusteeID).AssignedGroups ?? new string[0];
                inGroups = trustees.Any(t => groups.Any(g => Matches(t, g)));
            }
        }

        private static bool Matches(WATrustee trustee, string trusteeName)
        {
            return string.Equals(trustee.TrusteeName, trusteeName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
