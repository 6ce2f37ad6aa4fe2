using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Management;
using System.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
   /// <summary>
    /// The trustee tag handler control.
    /// </summary>
    public class TrusteeTagHandler
    {
        private WARepository m_repo = null;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="repo">a repository instance</param>
        public TrusteeTagHandler(WARepository repo)
        {
            m_repo = repo;
        }
        /// <summary>
        /// Get all the secure tag information
        /// </summary>
        /// <returns> array of secure tags </returns>
        public WebSecueTag[] GetSecureTagsList()
        {
            // The reader is disposed by the using block, so the array must be built with ToArray
            // before returning.
            using (TagInfoReader tagReader = Tag.EnumAll(m_repo.Session))
            {
                WebSecueTag [] list = tagReader.Where(tag => tag.IsSecure).Select(tag => new WebSecueTag(){ Name = tag.Name, ID = tag.Id,Description = tag.Description}).ToArray();
                return list;
            }
        }

        /// <summary>
        /// Set assigned tag sign to some rank
        /// </summary>
        /// <param name="id"> the sid of trustee </param>
        /// <param name="info"> the new trustee info</param>
        public void SetAssignedTag(string id,WebTrustee info)
        {
            SecurityIdentifier sid = new SecurityIdentifier(id);
            AccountReference account = m_repo.GetAccountReference(sid);
            TrusteeInfo _TrusteeInfo = Trustee.GetInfo(sid, m_repo.Session);
            LinkedAccounts _LocalLinkedAccounts = Trustee.GetLinkedAccounts(account, m_repo.Session);            

            // The old names are captured before any change, so tags assigned in the first loop are
            // not unassigned by the second.
            string[] oldAssignedTags = _TrusteeInfo.Tags.Select(tag => tag.TagName).ToArray();
            
            //insert those add-new tag names
            foreach (string newTagName in info.AssignedTags)
            {
                if (!oldAssignedTags.Contains(newTagName))
                    _TrusteeInfo.AssignTag(Tag.GetInfo(newTagName,  m_repo.Session));
            }
            //unassign removed tags
            foreach (string deleteTagName in oldAssignedTags)
            {
                if (!info.AssignedTags.Contains(deleteTagName))
                    _TrusteeInfo.UnassignTag(Tag.GetInfo(deleteTagName, m_repo.Session));
            }
            _TrusteeInfo.Save();
        }

        /// <summary>
        /// Helper function for parsing trustee tags xml.
        /// </summary>
        /// <param name="node">the parent node to parse the xml</param>
        /// <param name="nsMgr"> the xml name space </param>
        /// <param name="trusteeinfo"> the trusteeinfo instance </param>
        /// <param name="repo"> a repository instance </param>
        public static void parseXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo, WARepository repo)
        {            
            if (repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.Tags))
            {
                XmlElement tags = (XmlElement)node.SelectSingleNode("child::ns:tags", nsMgr);

                // ToList takes a copy so the collection is not changed while it is being
                // enumerated.
                foreach (AssignedTag tag in trusteeinfo.Tags.ToList())
                {
                    trusteeinfo.UnassignTag(tag);
                }

                if (tags != null)
                {
                    foreach (XmlElement tag in tags)
                    {
                        TagInfo tagInfo = RepositoryAccess.Tag.GetInfo(tag.InnerText, repo.Session);
                        trusteeinfo.AssignTag(tagInfo);
                    }
                }
                trusteeinfo.Save();
            }
        }

        /// <summary>
        /// Helper function for inserting xml.
        /// </summary>
        /// <param name="xmldoc">the xml document instance</param>
        /// <param name="repos"> the parent node to insert the xml node </param>
        /// <param name="ele"> another parent node to insert the xml node </param>
        /// <param name="_tagList"> a list contains the assigned tags </param>
        /// <param name="repo"> a repository instance </param>
        /// <param name="trusteeinfo"> the trusteeinfo instance </param>
        public static void InsertXml(XmlDocument xmldoc, ref XmlElement repos, ref XmlElement ele, ref List<AssignedTag> _tagList, WARepository repo,TrusteeInfo trusteeinfo)
        {
            if ((trusteeinfo.Tags.Count > 0) && (repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.Tags)))
            {
                bool isExist = false;
                foreach (AssignedTag tag in trusteeinfo.Tags)
                {
                    if (!_tagList.Contains(tag))
                    {
                        isExist = true;
                        break;
                    }
                }
                //create tags node
                if (isExist == true)
                {
                    string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                    System.Xml.XmlElement tags = xmldoc.CreateElement("tags");
                    tags.SetAttribute("version", "1.1");
                    tags.SetAttribute("app", version);
                    tags.SetAttribute("onconflict", "CC");//Check For Consistency
                    repos.AppendChild(tags);
                    foreach (AssignedTag tag in trusteeinfo.Tags)
                    {
                        if (!_tagList.Contains(tag))
                        {
                            _tagList.Add(tag);
                            System.Xml.XmlElement insertedTag = xmldoc.CreateElement("tag");
                            TagInfo infoTag = RepositoryAccess.Tag.GetInfo(tag.TagId, repo.Session);
                            //Fill missing information
                            if ((int)infoTag.WatermarkPosition == 6 || (int)infoTag.WatermarkPosition == 3 || (int)infoTag.WatermarkPosition == 0) insertedTag.SetAttribute("wm_x", "0"); //top
                            else if ((int)infoTag.WatermarkPosition == 7 || (int)infoTag.WatermarkPosition == 4 || (int)infoTag.WatermarkPosition == 1) insertedTag.SetAttribute("wm_x", "1"); //middle
                            else insertedTag.SetAttribute("wm_x", "2");  //bottom

                            // Positions 0, 1 and 2 map to wm_y 0, positions 3, 4 and 5 map to 1,
                            // and anything else maps to 2; e.g. position 5 gives wm_x 2 and wm_y
                            // 1.
                            if ((int)infoTag.WatermarkPosition == 1 || (int)infoTag.WatermarkPosition == 0 || (int)infoTag.WatermarkPosition == 2) insertedTag.SetAttribute("wm_y", "0"); //left
                            else if ((int)infoTag.WatermarkPosition == 4 || (int)infoTag.WatermarkPosition == 3 || (int)infoTag.WatermarkPosition == 5) insertedTag.SetAttribute("wm_y", "1"); //center
                            else insertedTag.SetAttribute("wm_y", "2");  //right

                            insertedTag.SetAttribute("tag_id", tag.TagId.ToString());
                            insertedTag.SetAttribute("tag_name", tag.TagName);
                            insertedTag.SetAttribute("tag_descrip", infoTag.Description);
                            insertedTag.SetAttribute("is_secure", "1");
                            insertedTag.SetAttribute("wm_text", infoTag.WatermarkText);
                            insertedTag.SetAttribute("wm_angle", infoTag.WatermarkRotationAngle.ToString());
                            insertedTag.SetAttribute("wm_size", infoTag.WatermarkTextSize.ToString());
                            insertedTag.SetAttribute("wm_required", infoTag.IsWatermarkMandatory ? "1" : "0");                           
                            tags.AppendChild(insertedTag);
                        }
                    }
                }

                //assigned tags
                XmlElement assignedTags = xmldoc.CreateElement("tags");
                // Unlike the definitions above, every assigned tag is listed here, including those
                // already in _tagList.
                ele.AppendChild(assignedTags);
                foreach (AssignedTag tag in trusteeinfo.Tags)
                {
                    System.Xml.XmlElement taginsert = xmldoc.CreateElement("tag");
                    taginsert.SetAttribute("tagid", tag.TagId.ToString());
                    taginsert.InnerText = tag.TagName;
                    assignedTags.AppendChild(taginsert);
                }
            }//end if (trusteeinfo.Tags.Count > 0) true            
        }

    }
}
