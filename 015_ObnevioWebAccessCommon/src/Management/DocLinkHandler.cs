using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Document Link Handler that lives in the management services.
    /// </summary>
    internal class DocLinkHandler : IDocLink
    {
        /// <summary>
        /// Generated source names are cut short so that the name plus its "(n)" suffix fits within
        /// 63 characters.
        /// </summary>
        private const int MAX_LINKNAME_LENGTH = 63;

        private WARepository m_repo;

        /// <summary>
        /// Initializes a new instance of the DocLinkHandler.
        /// </summary>
        /// <param name="repo">Repository to retrieve the links from.</param>
        internal DocLinkHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Gets all the available anonymous document links within the repository.
        /// </summary>
        /// <returns>All the anonymous document links within the repository.</returns>
        public WebDocLink[] GetAllDocLinks()
        {
            List<WebDocLink> links = new List<WebDocLink>();
            foreach (EntryLinkTypeInfo linkInfo in EntryLinkType.EnumAll(m_repo.Session))
            {
                WebDocLink link = new WebDocLink();
                link.ID = linkInfo.Id;
                link.SourceLabel = linkInfo.SourceLabel;
                link.TargetLabel = linkInfo.TargetLabel;
                link.Description = linkInfo.Description;
                links.Add(link);
            }
            return links.ToArray();
        }

        /// <summary>
        /// Gets the specific anonymous document link from the repository using the specified criteria
        /// </summary>
        /// <param name="id">The ID to search for.</param>
        /// <returns>The anonymous document link with the given criteria.</returns>
        public WebDocLink GetDocLinkById(string id)
        {
            // The id comes in as a string. A value that is not an integer throws a FormatException
            // from int.Parse.
            EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(int.Parse(id), m_repo.Session);
            return GetDocLink(linkInfo);
        }

        /// <summary>
        /// Gets the corresponding WebDocLink for the passed in EntryLinkTypeInfo
        /// </summary>
        /// <param name="linkInfo">Repository object the represents the anonymous doc link.</param>
        /// <returns>WebDocLink that is the corresponding web object for the repository object.</returns>
        private WebDocLink GetDocLink(EntryLinkTypeInfo linkInfo)
        {
            return new WebDocLink() { ID = linkInfo.Id, SourceLabel = linkInfo.SourceLabel, TargetLabel = linkInfo.TargetLabel, Description = linkInfo.Description };
        }

        /// <summary>
        /// Deletes the anonymous doc links that corresponds to the given ids.
        /// </summary>
        /// <param name="ids">The ids that corresponds to the anonymous doc links to be deleted.</param>
        public void DeleteDocLinks(string[] ids)
        {
            foreach (string id in ids)
            {
                try
                {
                    // If one id fails partway through the loop, the ids processed before it stay
                    // deleted.
                    EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(int.Parse(id), m_repo.Session);
                    linkInfo.Delete();
                    // The deletion is committed only when Save is called.
                    linkInfo.Save();
                }
                catch (ObnevioRepositoryException ex)
                {
                    // Server send SysadminRightRequied exception so convert it to generic admin rights required. 
                    if (ex.ErrorCode == 9213)
                    {
                        throw new ObnevioRepositoryException(ex.Message, ex);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Edits the given anonymous doc link.
        /// </summary>
        /// <param name="link">The link that has the information to be edited.</param>
        public void EditDocLink(WebDocLink link)
        {
            EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(link.ID, m_repo.Session);
            linkInfo.SourceLabel = link.SourceLabel;
            linkInfo.TargetLabel = link.TargetLabel;
            // A null description is stored as an empty string. AddXMLItems also uses empty for a
            // missing description, and its comparisons rely on that.
            linkInfo.Description = link.Description == null ? "" : link.Description;
            linkInfo.Save();
        }

        /// <summary>
        /// Creates a new anonymous document link with the given information.
        /// </summary>
        /// <param name="link">The link that has the information needed to add a new doc link.</param>
        public string CreateDocLink(WebDocLink link)
        {
            EntryLinkTypeInfo linkInfo = new EntryLinkTypeInfo();
            linkInfo.SourceLabel = link.SourceLabel;
            linkInfo.TargetLabel = link.TargetLabel;
            linkInfo.Description = link.Description == null ? "" : link.Description;
            // The session must be set before Save, so the new link type has a repository to be
            // written to.
            linkInfo.Session = m_repo.Session;
            linkInfo.Save();
            // The Id is read after Save, so it is the one the repository assigned.
            return linkInfo.Id.ToString();
        }

        /// <summary>
        /// Duplicates a given anonymous doc link.
        /// </summary>
        /// <param name="linkIds">The string array containing the anonymous doc link id to duplicate.</param>
        public void DuplicateDocLinks(string[] linkIds)
        {
            foreach (string id in linkIds)
            {
                EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(int.Parse(id), m_repo.Session);
                // The session is detached from the source info before it is passed to Create, so
                // the copy is built from a detached object and the source stays unchanged.
                linkInfo.Session = null;
                EntryLinkTypeInfo newLinkInfo = (EntryLinkTypeInfo)EntryLinkType.Create(linkInfo, true, m_repo.Session);
                newLinkInfo.Save();
            }
        }

        /// <summary>
        /// Gets whether the name specified can be used for an anonymous doc link.
        /// </summary>
        /// <param name="strSourceName">The source name to check against.</param>
        /// <param name="strTargetName">The target name to check against.</param>
        /// <returns>Returns true or false whether or not the give name can be used.</returns>
        private bool IsValidItemName(string strSourceName, string strTargetName)
        {
            bool valid = true;
            foreach (EntryLinkTypeInfo linkInfo in EntryLinkType.EnumAll(m_repo.Session))
            {
                // A name pair is taken only when both the source label and the target label match,
                // compared without regard to case. If only one of them matches, the pair is still
                // valid.
                if (strSourceName.Equals(linkInfo.SourceLabel, StringComparison.InvariantCultureIgnoreCase)
                    && strTargetName.Equals(linkInfo.TargetLabel, StringComparison.InvariantCultureIgnoreCase))
                {
                    valid = false;
                    break;
                }
            }
            return valid;
        }

        /// <summary>
        /// Gets a available name for the pasted link.
        /// </summary>
        /// <param name="strSourceName">The preferred source name to use.</param>
        /// <param name="strTargetName">The preferred target name to use.</param>
        /// <returns>A link name that does not exist in the repository.</returns>
        private string GetValidName(string strSourceName, string strTargetName)
        {
            // Each pass changes only the source name, and the loop keeps going until the pair no
            // longer collides.
            while (!IsValidItemName(strSourceName, strTargetName))
            {
                bool nameFixed = false;
                // check for instance of (number) at the end of Site Name
                if (strSourceName.EndsWith(")"))
                {
                    int startIndex = strSourceName.LastIndexOf('(');

                    if (startIndex > -1) // found '(' for our ')'
                    {
                        // This parses the text between the last "(" and the final ")". If that
                        // text is not an integer, for example "(abc)", num is 0 and a new suffix is appended.
                        int num;
                        int.TryParse(strSourceName.Substring(startIndex + 1, strSourceName.Length - startIndex - 2), out num);
                        // A "(1)" suffix is not incremented. Only numbers above 1 go up, for
                        // example "Link (2)" becomes "Link (3)".
                        if (num > 1)
                        {
                            num++;
                            string newChars = "(" + num.ToString() + ")";
                            // The name is cut at the "(" or at 63 minus the suffix length,
                            // whichever comes first. For example, "(10)" is 4 characters, so the
                            // base is cut at 59 at most.
                            strSourceName = strSourceName.Substring(0, ((MAX_LINKNAME_LENGTH - newChars.Length) > startIndex ? startIndex : (MAX_LINKNAME_LENGTH - newChars.Length))) + newChars;
                            nameFixed = true;
                        }
                    }
                }
                if (!nameFixed)
                {
                    // A name with no usable "(n)" suffix gets " (2)" appended. The base is cut to
                    // 59 characters so the result is at most 63.
                    string suffix = " (2)";
                    strSourceName = strSourceName.Substring(0, ((MAX_LINKNAME_LENGTH - suffix.Length) > strSourceName.Length) ? strSourceName.Length : (MAX_LINKNAME_LENGTH - suffix.Length)) + suffix;
                }
            }
            return strSourceName;
        }

        /// <summary>
        /// Adds the new items to the list given an XMLNodeList.
        /// </summary>
        /// <param name="nodeList">List containing all the new items to be added.</param>
        /// <param name="conflict">The conflict resolution setting used when the item to add exists.</param>
        /// <param name="inputedDocLinks">The input doc links that already exists, for mapping between input and new doc links.</param>
        /// <returns>The first ID of the Doc link added or edited.</returns>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict,
            Dictionary<string, object> inputedDocLinks)
        {
            string docLinkId = "";
            foreach (XmlElement element in nodeList)
            {
                // Elements that lack either a source or a target attribute are skipped completely.
                if (!element.GetAttribute("source").Equals(string.Empty) && !element.GetAttribute("target").Equals(string.Empty))
                {
                    string sourceLabel = string.Empty;
                    string targetLabel = string.Empty;
                    string description = string.Empty;

                    // retrieving all attributes of the XmlElement
                    sourceLabel = element.GetAttribute("source");
                    targetLabel = element.GetAttribute("target");
                    XmlAttribute attr = null;

                    if ((attr = element.GetAttributeNode("description")) != null && attr.Value.Length > 0)
                    {
                        description = attr.Value;
                    }

                    // Check for conflict
                    EntryLinkTypeInfo existingLink = null;
                    bool sameDescription = false;
                    try
                    {
                        // The search stops only when both labels and the description match
                        // exactly. A label match with a different description is remembered but
                        // the search goes on, so the last such match is the one kept.
                        foreach (EntryLinkTypeInfo linkInfo in EntryLinkType.EnumAll(m_repo.Session))
                        {
                            // The name of the current field being add matches the source or target of an existing link, retrieve the link.
                            if (sourceLabel.CompareTo(linkInfo.SourceLabel) == 0 && targetLabel.CompareTo(linkInfo.TargetLabel) == 0)
                            {
                                existingLink = linkInfo;
                                // The field being add's description is the same as the the description of an existing link then no action will need to be taken.
                                if (description.CompareTo(linkInfo.Description) == 0)
                                {
                                    sameDescription = true;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception) { }

                    // Add new link
                    if (!sameDescription && (conflict == ConflictResolution.AlwaysCreate || conflict == default(ConflictResolution)) ||
                        (conflict == ConflictResolution.AlwaysCreate || (conflict == ConflictResolution.UpdateCreate && existingLink == null)))
                    {
                        // get a valid link name
                        string validLinkName = GetValidName(sourceLabel, targetLabel);

                        // create the new link to be added and add to repository
                        existingLink = new EntryLinkTypeInfo();
                        existingLink.SourceLabel = validLinkName;
                        existingLink.TargetLabel = targetLabel;
                        existingLink.Description = description;
                        // Create returns the stored info, and that replaces the local object, so
                        // the Id used below is the one the repository assigned.
                        existingLink = EntryLinkType.Create(existingLink, true, m_repo.Session);  // save and update the field
                    }
                    // Update the match
                    else
                    {
                        if ((conflict == ConflictResolution.UpdateCreate || conflict == ConflictResolution.Update) && existingLink != null)
                        {
                            // Set the description
                            if (!description.Equals(existingLink.Description, StringComparison.InvariantCultureIgnoreCase))
                            {
                                existingLink.Description = description;
                                existingLink.Save();
                            }
                        }
                        else
                        {
                            // creating new doc link takes this route since we are storing the ids of the doc link to replace in the xml.
                            // if not, input the found doc link to the xml.
                            if ((attr = element.GetAttributeNode("id")) != null && existingLink != null)
                            {
                                // Under Update, this path leaves the mapping of imported ids
                                // unchanged.
                                if (conflict == ConflictResolution.Update)
                                {
                                    continue;
                                }
                                // This maps the imported id to the existing link so that later
                                // references can be resolved. Nothing is created or saved on this
                                // path.
                                inputedDocLinks[attr.Value] = existingLink;
                            }
                            continue;
                        }
                    }

                    if ((attr = element.GetAttributeNode("id")) != null && existingLink != null)
                    {
                        inputedDocLinks[attr.Value] = existingLink;
                    }

                    // Only the first link created or updated is reported. An empty string means
                    // that no element reached this point.
                    if (docLinkId.Length == 0)
                    {
                        docLinkId = existingLink.Id.ToString();
                    }
                }
            }
            return docLinkId;
        }

        /// <summary>
        /// Takes an array of anonymous doc link IDs and converts them into an XML string.
        /// </summary>
        /// <param name="ids">The IDs of anonymous doc links to build an XML string out of.</param>
        /// <returns>An XML string representing the anonymous doc links.</returns>
        public string BuildDocLinkXMLString(string[] ids)
        {
            XmlDocument linksDocument = new XmlDocument();
            XmlNode node = linksDocument.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
            linksDocument.AppendChild(node);

            // The exported file records the file version of this running assembly in its "app"
            // attribute.
            string sAppVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            XmlElement root = linksDocument.CreateElement("repository");
            root.SetAttribute("xmlns", "http://repository.example/namespaces/cr/");
            root.SetAttribute("version", "1.1");
            root.SetAttribute("app", sAppVersion);

            linksDocument.AppendChild(root);

            XmlElement docLinksElement = linksDocument.CreateElement("docrels");
            docLinksElement.SetAttribute("xmlns", "http://repository.example/namespaces/cr/");
            docLinksElement.SetAttribute("version", "1.1");
            docLinksElement.SetAttribute("app", sAppVersion);

            root.AppendChild(docLinksElement);

            // The exported ids are renumbered from 1 in order. They are not the repository ids,
            // and AddXMLItems uses them as keys for mapping.
            int intLinkCount = 1;
            foreach (string id in ids)
            {
                EntryLinkTypeInfo linkInfo = EntryLinkType.GetInfo(int.Parse(id), m_repo.Session);
                XmlElement docLinkElement = linksDocument.CreateElement("docrel");
                docLinkElement.SetAttribute("id", (intLinkCount++).ToString());
                docLinkElement.SetAttribute("source", linkInfo.SourceLabel);
                docLinkElement.SetAttribute("target", linkInfo.TargetLabel);
                docLinkElement.SetAttribute("description", linkInfo.Description);
                docLinksElement.AppendChild(docLinkElement);
            }

            return linksDocument.OuterXml;
        }
    }
}
