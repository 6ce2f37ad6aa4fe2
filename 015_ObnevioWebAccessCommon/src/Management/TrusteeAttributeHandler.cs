using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    public class TrusteeAttributeHandler
    {
        private WARepository m_repo;

        public TrusteeAttributeHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Generates a list of account attributes for a given account ID.
        /// </summary>
        /// <returns>ArrayList of WebAttributes</returns>
        /// <param name="id">Acount to retreive attributes from</param>
        /// <param name="showSysAttr">Whether to return system attributes</param>
        public WebAttributes[] GetAccountAttributesList(string id, bool showSysAttr)
        {
            string attributeKey;
            var ListOfAttributes = new List<WebAttributes>();
            // The id must be a valid SID string, otherwise the SecurityIdentifier constructor
            // throws before the repository is touched.
            TrusteeInfo info = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session);
            int i = 0;
            int keyStartIndex;
            int keyEndIndex;
            var attrKeys = new List<string>();
            foreach (KeyValuePair<string, string> pair in info.GetAttributes().ToArray())
            {
                // Names ending in "$" are treated as system attributes and are hidden unless
                // showSysAttr is set.
                if (!pair.Key.EndsWith("$") || showSysAttr)
                {
                    keyStartIndex = pair.Key.IndexOf('[');
                    keyEndIndex = pair.Key.IndexOf(']');
                    attributeKey = "";
                    // Key is the text between the first "[" and the first "]", e.g. "Addr[home]"
                    // gives "home"; empty brackets or a missing bracket leave Key empty.
                    if (keyStartIndex != -1 && keyEndIndex != -1 && keyEndIndex > keyStartIndex + 1)
                    {
                        keyStartIndex += 1;
                        attributeKey = pair.Key.Substring(keyStartIndex, keyEndIndex - keyStartIndex);
                        // attrKeys gathers distinct keys ignoring case, but it is never returned
                        // or read after this loop.
                        if (!attrKeys.Exists(delegate (string key) { return (string.Compare(key, attributeKey, true) == 0); }))
                        {
                            attrKeys.Add(attributeKey);
                        }
                    }
                    ListOfAttributes.Add(new WebAttributes
                    {
                        ID = i++,
                        Key = attributeKey,
                        Name = pair.Key,
                        Data = HttpUtility.HtmlEncode(pair.Value),
                    });
                }
            }

            return ListOfAttributes.ToArray();
        }

        /// <summary>
        /// Retreives a certain account attribute from an account.
        /// </summary>
        /// <returns>Desired account attribute</returns>
        /// <param name="id">Account to retreive the attribute from</param>
        /// <param name="name">Name of the attribute to retreive</param>
        public WebAttributes GetAccountAttributeByName(string id, string name)
        {
            TrusteeAttributeCollection attribCollect = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session).GetAttributes();

            // The returned data is HTML-encoded, so writing it back unchanged through
            // ModifyAccountAttributes stores the encoded form.
            return new WebAttributes { Name = name, Data = HttpUtility.HtmlEncode(attribCollect[name]) };
        }

        /// <summary>
        /// Adds attributes to an account.
        /// </summary>
        /// <param name="id">Account to add attributes to</param>
        /// <param name="attrInfo">Attributes to add (cannot be system attributes)</param> 
        public void AddAccountAttributes(string id, WebAttributes attrInfo)
        {
            TrusteeAttributeCollection attribCollect = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session).GetAttributes();

            attribCollect.Add(new KeyValuePair<string, string>(attrInfo.Name, attrInfo.Data));
            ((ObnevioObject)attribCollect).Save();
        }

        /// <summary>
        /// Removes attributes from an account.
        /// </summary>
        /// <param name="id">Account to remove attributes from</param>
        /// <param name="attrList">Names of attributes to remove (cannot remove system attributes)</param>
        public void RemoveAccountAttributes(string id, WebAttributes[] attrList)
        {
            TrusteeAttributeCollection attribCollect = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session).GetAttributes();

            foreach (WebAttributes attr in attrList)
            {
                // Names arrive HTML-encoded from the client and are decoded here before lookup.
                attribCollect.Remove(HttpUtility.HtmlDecode(attr.Name));
            }
            ((ObnevioObject)attribCollect).Save();
        }

        /// <summary>
        /// Modifies account attributes.
        /// </summary>
        /// <param name="id">Account to modify attributes from</param>
        /// <param name="attrInfo">Attribute names and their new values.</param>
        public void ModifyAccountAttributes(string id, WebAttributes attrInfo)
        {
            TrusteeAttributeCollection attribCollect = Trustee.GetInfo(new SecurityIdentifier(id), m_repo.Session).GetAttributes();
            attribCollect[attrInfo.Name] = attrInfo.Data;
            ((ObnevioObject)attribCollect).Save();
        }

        /// <summary>
        /// Adds an xml string definition as account attributes.
        /// </summary>
        /// <param name="strXml">The xml containing the attributes to add to the account attributes collection.</param>
        /// <param name="id">Account to modify attributes from</param>
        /// <param name="conflict">Options on how to resolve conflicts when adding account attribute</param>
        /// <param name="repo">Representesthe WebAccess session</param>
        public static void AddXMLItems(string strXml, string id, AttrConflictReolution conflict, WARepository repo)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the document from fetching external entities or DTDs while
            // loading.
            xmlDoc.XmlResolver = null;
            using (MemoryStream doc = new MemoryStream(Encoding.UTF8.GetBytes(strXml)))
            {
                // Position is reset to zero so Load reads from the start of the buffer.
                doc.Flush();
                doc.Position = 0;
                xmlDoc.Load(doc);
            }
            // The "//Attribute" search matches Attribute elements at any depth, not only direct
            // children of the root.
            XmlNodeList itemList = xmlDoc.DocumentElement.SelectNodes("//Attribute");
            TrusteeAttributeCollection attribCollect = Trustee.GetInfo(new SecurityIdentifier(id), repo.Session).GetAttributes();
            List<string> conflictList = new List<string>();
            foreach (XmlElement Item in itemList)
            {
                XmlNode nameNode = Item.SelectSingleNode("child::Name");
                XmlNode valueNode = Item.SelectSingleNode("child::Data");
                // Items lacking either a Name or a Data child are ignored silently.
                if (nameNode != null && valueNode != null)
                {
                    // Under the two ReturnError modes an existing name is never overwritten; it is
                    // only recorded. ReturnErrorStop ends the loop at the first clash, but
                    // attributes set before it are still saved below.
                    if ((conflict == AttrConflictReolution.ReturnErrorContinue || conflict == AttrConflictReolution.ReturnErrorStop) &&
                       attribCollect.Keys.Contains(nameNode.InnerText))
                    {
                        conflictList.Add(nameNode.InnerText);
                        if (conflict == AttrConflictReolution.ReturnErrorStop)
                        {
                            break;
                        }
                        continue;
                    }
                    else if (conflict != AttrConflictReolution.Retain || !attribCollect.Keys.Contains(nameNode.InnerText))
                    {
                        attribCollect[nameNode.InnerText] = valueNode.InnerText;
                    }
                }
            }
            ((ObnevioObject)attribCollect).Save();

            if (conflictList.Count > 0)
            {
                // The message is the clashing names joined by commas, e.g. "Color,Size" when both
                // already existed.
                throw new Exception(String.Join(",", conflictList.ToArray()));
            }

        }

        /// <summary>
        /// Generates xml string definitions of each of account attributes corresponding to its argument in the string array.
        /// </summary>
        /// <param name="sid">Account to retreive attributes from</param>
        /// <param name="ids">array consisting of name of attributes to retreive</param>
        /// <param name="repo">Representesthe WebAccess session</param>
        /// <returns>Xml doc as a string</returns>
        public static string BuildXMLString(string sid, string[] ids, WARepository repo)
        {
            XmlDocument xmldoc = new XmlDocument();
            XmlElement ParentAttributes = xmldoc.CreateElement("Properties");
            xmldoc.AppendChild(ParentAttributes);
            TrusteeAttributeCollection atList = Trustee.GetInfo(new SecurityIdentifier(sid), repo.Session).GetAttributes();
            foreach (string id in ids)
            {
                // Export names arrive URL-encoded and are decoded before lookup; the decoded name
                // is what gets written into the XML.
                string name = HttpUtility.UrlDecode(id);
                XmlElement Attribute = xmldoc.CreateElement("Attribute");
                XmlNode nameNode = xmldoc.CreateElement("Name");
                nameNode.InnerText = name;
                XmlNode valueNode = xmldoc.CreateElement("Data");
                valueNode.InnerText = atList[name];
                Attribute.AppendChild(nameNode);
                Attribute.AppendChild(valueNode);
                ParentAttributes.AppendChild(Attribute);
            }
            return xmldoc.OuterXml;
        }

        /// <summary>
        /// Inserts account attributes in xml form.
        /// </summary>
        /// <param name="xmldoc">XmlDocument</param>
        /// <param name="ele">ref to Xml elemnt to insert to</param>
        /// <param name="repo">Representesthe WebAccess session</param> 
        public static void InsertXml(XmlDocument xmldoc, ref XmlElement ele, WARepository repo, Obnevio.RepositoryAccess.TrusteeInfo trusteeinfo)
        {
            bool userHasObtainEntryDataManagePrivilege =
                trusteeinfo.Sid.Value.Equals("S-1-3-0") ?
                repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageUser) :
                repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageTrustee);

            bool userIsRequestingTheirOwnAttributes = trusteeinfo.Sid.Value == repo.SessionAdapter.UserIdentity.Value;

            // Without management rights or a match on the caller's own identity, no properties
            // element is appended at all, so readers of this XML must allow for its absence.
            if (userHasObtainEntryDataManagePrivilege || userIsRequestingTheirOwnAttributes)
            {
                XmlElement properties = xmldoc.CreateElement("properties");

                foreach (KeyValuePair<string, string> pair in trusteeinfo.GetAttributes().ToArray())
                {
                    XmlElement att = xmldoc.CreateElement("attribute");
                    att.SetAttribute("name", pair.Key);
                    // The value is escaped by the XML writer when serialised.
                    att.SetAttribute("data", pair.Value);
                    properties.AppendChild(att);
                }
                ele.AppendChild(properties);

            }
        }

        /// <summary>
        /// Takes a XmlElement that represents a XML node with child nodes named "attribute" and adds those attributes into the repository.
        /// </summary>
        /// <param name="node">A XmlElement that represents a XML node with child nodes named "attribute"</param>
        /// <param name="nsMgr">XmlNamespaceManager to resolve namespaces</param>
        /// <param name="trusteeinfo">TrusteeInfo object used to attach attributes to. </param>
        public static void ParseXml(XmlElement node, XmlNamespaceManager nsMgr, Obnevio.RepositoryAccess.TrusteeInfo trusteeinfo, WARepository repo)
        {
            bool userHasObtainEntryDataManagePrivilege =
                trusteeinfo.Sid.Value.Equals("S-1-3-0") ?
                repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageUser) :
                repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageTrustee);

            bool userIsRequestedThierOwnAttributes = trusteeinfo.Sid.Value == repo.SessionAdapter.UserIdentity.Value;

            TrusteeAttributeCollection trusteeAttributes = trusteeinfo.GetAttributes();

            // When neither right holds, nothing is cleared or saved and the call returns without
            // any error.
            if (userHasObtainEntryDataManagePrivilege || userIsRequestedThierOwnAttributes)
            {
                // Import replaces rather than merges: every existing attribute is dropped before
                // the XML is read, so an import with no attribute elements leaves the account with
                // none once saved.
                trusteeAttributes.Clear();

                if (node.SelectNodes("child::ns:properties/ns:attribute", nsMgr).Count > 0)
                {
                    string name;
                    string data;
                    foreach(XmlElement attributeNode in node.SelectNodes("child::ns:properties/ns:attribute", nsMgr))
                    {
                        name = attributeNode.GetAttribute("name");
                        data = attributeNode.GetAttribute("data");
                        // Elements with a missing or empty name are skipped; a missing data
                        // attribute is stored as an empty string, since GetAttribute returns empty
                        // rather than null.
                        if (!string.IsNullOrEmpty(name))
                        {
                            trusteeAttributes.Add(name, data);
                        }                        
                    }                   
                }
                ((ObnevioObject)trusteeAttributes).Save();
            }
        }
    }
}
