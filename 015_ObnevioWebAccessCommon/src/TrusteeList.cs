/*
 * Manages a list of Trustee elements under one configuration element, with a list type and a
 * verified flag as attributes. Lookups compare names ignoring case and types exactly; adding
 * returns an existing match instead of creating a second entry, while removal matches on the name
 * alone.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    public class TrusteeList : ConfigNode
    {
        public TrusteeList(XPathNavigator node)
            : base(node)
        {
        }

        public ListType ListType
        {
            get 
            {
                // A missing attribute falls back to Deny's name; parsing is case-sensitive and
                // throws for text naming no ListType member.
                return (ListType)Enum.Parse(typeof(ListType), GetAttribute("ListType", ListType.Deny.ToString()));
            }
            set 
            {
                SetAttribute("ListType", value.ToString());
            }
        }

        public bool Verified
        {
            get 
            {
                // Boolean.Parse accepts "true" or "false" in any case, matching the "True"/"False"
                // the setter writes, and throws FormatException on anything else.
                return Boolean.Parse(GetAttribute("Verified", "false"));
            }
            set 
            {
                SetAttribute("Verified", value.ToString());
            }
        }

        public IEnumerable<Trustee> GetTrustees()
        {
            XPathNodeIterator nodes = m_node.SelectChildren("Trustee", "");
            while (nodes.MoveNext())
            {
                // Each Trustee gets a clone, so it keeps its element after the iterator moves on;
                // the sequence is lazy and reads the document as it is enumerated.
                yield return new Trustee(nodes.Current.Clone());
            }
        }

        /// <summary>
        /// Adds the trustee to the list.
        /// </summary>
        /// <param name="trusteeName">The trustee's LDAP user</param>
        /// <returns>If the user is already in the list then the existing user is returned otherwise the newly added user</returns>
        public Trustee AddTrustee(string trusteeName, TrusteeType type)
        {
            // A blank Trustee element is appended as the last child first; the scan below walks
            // siblings from the first Trustee to it, so the navigator ends on that new element.
            m_node.AppendChildElement("", "Trustee", "", "");
            XPathNavigator checkNode = m_node.Clone();
            checkNode.MoveToChild("Trustee", "");
            bool foundDuplicate = false;
            Trustee retTrustee = null;

            do
            {
                Trustee checkTrusteeNode = new Trustee(checkNode);
                if (checkTrusteeNode.TrusteeName.Equals(trusteeName, StringComparison.InvariantCultureIgnoreCase)
                    && checkTrusteeNode.TrusteeType == type)
                {
                    foundDuplicate = true;
                    // A clone is kept for the match because checkNode keeps moving and is later
                    // used to delete the blank element.
                    retTrustee = new Trustee(checkNode.Clone());
                }

            } while (checkNode.MoveToNext());

            if (foundDuplicate)
            {
                // checkNode now sits on the blank element appended above, so a duplicate leaves
                // the list unchanged.
                checkNode.DeleteSelf();
            }
            else
            {
                retTrustee = new Trustee(checkNode);
                retTrustee.TrusteeName = trusteeName;
                retTrustee.TrusteeType = type;
            }

            return retTrustee;
        }

        public void RemoveTrustee(string trusteeName)
        {
            // Deletes only the first Trustee whose TrusteeName attribute equals
            // XmlConvert.EncodeName of the name, regardless of type; with no match nothing
            // changes.
            XPathNodeIterator nodesToDelete = m_node.Select(string.Format("./Trustee[@TrusteeName=\"{0}\"]", XmlConvert.EncodeName(trusteeName)));
            if (nodesToDelete.MoveNext())
            {
                nodesToDelete.Current.DeleteSelf();
            }
        }

        public bool IsTrusteeInTheList(string trusteeName, TrusteeType type)
        {
            XPathNavigator checkNode = m_node.Clone();

            if (checkNode.MoveToChild("Trustee", ""))
            {
                do
                {
                    Trustee checkTrusteeNode = new Trustee(checkNode);
                    if (checkTrusteeNode.TrusteeName.Equals(trusteeName, StringComparison.InvariantCultureIgnoreCase)
                        && checkTrusteeNode.TrusteeType == type)
                    {
                        return true;
                    }

                } while (checkNode.MoveToNext());
                return false;
            }

            return false; 
        }
    }
}
