/*
 * Serializable types that carry trustees and the features and privileges that apply to them. For
 * each right, WebEffectiveRights records whether it is selected or inherited and which
 * WebTypeTrustee entries hold it. WebTypeTrustee can be built from an AccountReference, sorted by
 * cleaned name and then by SID, and copied.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Management
{

    [Serializable()]
    public class AccessControlTrusee
    {
        public string ID;
        public string Name;
        public string SamAccountName;
        public WebTrusteeType Type;
        /// <summary>
        /// if type is LDAPUserOrGroup, Distinguishedname will be included
        /// </summary>
        public string DistingushedName;
    }

    //for Set Rights
    [Serializable()]
    public class SetEffectiveRightsResult
    {
        public WebEffectiveRightsList RightsList;
        public bool AffectCurrentUser;
    }

    [Serializable()]
    public class WebEffectiveRightsList
    {
        public String ID;
        public WebEffectiveRights[] Features;
        public WebEffectiveRights[] Privileges;
    }

    [Serializable()]
    public class WebEffectiveRights
    {
        public String RightsName;
        public bool Selected;
        public bool Inherited;
        /// <summary>
        /// Starts as an empty list, so callers can add trustees without a null check.
        /// </summary>
        public List<WebTypeTrustee> Trustees = new List<WebTypeTrustee>();
    }

    [Serializable()]
    public class WebTypeTrustee : IComparable<WebTypeTrustee>, ICloneable
    {
        public String Name;
        public String Sid;
        public WebTrusteeType Type;

        public int CompareTo(WebTypeTrustee other)
        {
            WebTypeTrustee webTrustee = other;
            // Only ASCII letters and digits take part in the comparison, so 'Team-A' and 'TeamA'
            // both become 'TeamA' and tie. A null Name makes Regex.Replace throw.
            String name1 = System.Text.RegularExpressions.Regex.Replace(Name, "[^A-Za-z0-9]", "");
            String name2 = System.Text.RegularExpressions.Regex.Replace(webTrustee.Name, "[^A-Za-z0-9]", "");

            //First, order by Name
            int comparezero = name1.CompareTo(name2);
            if (comparezero != 0)
            {
                return comparezero;
            }
            else
            {
                //If the name is the same, order by SID, this is necessary in case there is Windows User in different domains have the same names
                String id1 = "";
                // A null or empty Sid becomes an empty string, so the tie break never dereferences
                // null, and an empty Sid sorts before any non-empty one.
                if (String.IsNullOrEmpty(Sid) == false)
                {
                    id1 = Sid;
                }
                String id2 = "";
                if (String.IsNullOrEmpty(webTrustee.Sid) == false)
                {
                    id2 = webTrustee.Sid;
                }
                return id1.CompareTo(id2);
            }
        }

        /// <summary>
        /// A constructor with no arguments, which serializers such as XmlSerializer need, alongside
        /// the account constructor.
        /// </summary>
        public WebTypeTrustee()
        {
        }

        /// <summary>
        /// Copies the display name, the SID as text and the trustee type from the account once,
        /// when the object is constructed.
        /// </summary>
        public WebTypeTrustee(AccountReference acct)
        {
            Name = acct.GetDisplayName();
            Sid = acct.ToSecurityIdentifier().ToString();
            Type = acct.GetTrusteeType();
        }

        public object Clone()
        {
            // Makes a shallow copy: the new object gets the same Name, Sid and Type values as this
            // one.
            return this.MemberwiseClone();
        }
    }


    [Serializable()]
    public class WebAuthInheritList
    {
        public WebTypeTrustee[] Accounts;
        public WebAuthenticationType Type;
    }
}
