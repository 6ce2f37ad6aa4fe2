using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// The management page's tags: listing, creating, changing, duplicating and deleting tag
    /// definitions, the trustees a tag is assigned to, and tag definitions as XML (the
    /// <c>tags/tag</c> elements that the trustee exports write).
    /// </summary>
    public class TagHandler : ITag
    {
        private readonly WARepository m_repo;

        public TagHandler(WARepository repo)
        {
            m_repo = repo;
        }

        public TagDefinition[] GetAllTagDefinitions()
        {
            using (TagInfoReader reader = Tag.EnumAll(m_repo.Session))
            {
                return reader.Select(tag => new TagDefinition(tag)).ToArray();
            }
        }

        public WebTag GetTagById(int id)
        {
            TagInfo tag = Tag.GetInfo(id, m_repo.Session);
            return new WebTag
            {
                ID = tag.Id,
                Name = tag.Name,
                Description = tag.Description,
                IsSecure = tag.IsSecure,
                WatermarkText = tag.WatermarkText,
                CanChange = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TagAdmin),
                Watermark = new WebWatermark
                {
                    Text = tag.WatermarkText,
                    XPosition = (int)tag.WatermarkPosition % 3,
                    YPosition = (int)tag.WatermarkPosition / 3,
                    RotationAngle = tag.WatermarkRotationAngle,
                    PercentSize = tag.WatermarkTextSize,
                }
            };
        }

        public string CreateTag(WebTag tag)
        {
            TagInfo info = new TagInfo();
            Fill(info, tag);
            return Tag.Create(info, true, m_repo.Session).Id.ToString();
        }

        public void EditTag(WebTag tag)
        {
            TagInfo info = Tag.GetInfo(tag.ID, m_repo.Session);
            Fill(info, tag);
            info.Save(m_repo.Session);
        }

        private static void Fill(TagInfo info, WebTag tag)
        {
            info.Name = (tag.Name ?? "").Trim();
            info.Description = tag.Description ?? "";
            info.IsSecure = tag.IsSecure;
            if (tag.Watermark != null)
            {
                info.WatermarkText = tag.Watermark.Text ?? "";
                info.WatermarkPosition = (WatermarkPosition)(tag.Watermark.YPosition * 3 + tag.Watermark.XPosition);
                info.WatermarkRotationAngle = tag.Watermark.RotationAngle;
                if (tag.Watermark.PercentSize > 0)
                {
                    info.WatermarkTextSize = tag.Watermark.PercentSize;
                }
            }
            else if (tag.WatermarkText != null)
            {
                info.WatermarkText = tag.WatermarkText;
            }
        }

        /// <summary>
        /// Each copy is named "Copy of NAME", or "Copy (n) of NAME" when that name is taken.
        /// </summary>
        public void DuplicateTags(int[] ids)
        {
            HashSet<string> names = new HashSet<string>(GetAllTagDefinitions().Select(t => t.name), StringComparer.OrdinalIgnoreCase);
            foreach (int id in ids)
            {
                TagInfo tag = Tag.GetInfo(id, m_repo.Session);
                string name = "Copy of " + tag.Name;
                for (int n = 2; names.Contains(name); n++)
                {
                    name = "Copy (" + n + ") of " + tag.Name;
                }
                names.Add(name);
                tag.Name = name;
                Tag.Create(tag, true, m_repo.Session);
            }
        }

        public void DeleteTags(string[] ids)
        {
            foreach (string id in ids)
            {
                Tag.Delete(int.Parse(id), m_repo.Session);
            }
        }

        /// <summary>
        /// The repository users and groups that hold the tag.
        /// </summary>
        public AccessControlTrusee[] GetAssignedTrustees(string tagId)
        {
            int id = int.Parse(tagId);
            List<AccessControlTrusee> result = new List<AccessControlTrusee>();
            foreach (IAccountInfo account in ((Session)m_repo.Session).EnumAllLFAccounts())
            {
                AccountReference reference = new AccountReference(account);
                TrusteeInfo info = RepositoryAccess.Trustee.GetInfo(reference, m_repo.Session);
                if (info.Tags.Any(t => t.TagId == id))
                {
                    result.Add(new AccessControlTrusee
                    {
                        ID = reference.ToSecurityIdentifier().Value,
                        Name = reference.AccountName,
                        SamAccountName = reference.AccountName,
                        Type = reference.GetTrusteeType()
                    });
                }
            }
            return result.ToArray();
        }

        public string BuildTagXMLString(string[] ids)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            XmlElement root = xmlDoc.CreateElement("repository", Namespace);
            root.SetAttribute("version", "1.1");
            root.SetAttribute("app", version);
            xmlDoc.AppendChild(root);
            XmlElement tags = xmlDoc.CreateElement("tags", Namespace);
            tags.SetAttribute("version", "1.1");
            tags.SetAttribute("app", version);
            root.AppendChild(tags);
            foreach (string id in ids)
            {
                TagInfo tag = Tag.GetInfo(int.Parse(id), m_repo.Session);
                XmlElement node = xmlDoc.CreateElement("tag", Namespace);
                node.SetAttribute("tag_id", tag.Id.ToString());
                node.SetAttribute("tag_name", tag.Name);
                node.SetAttribute("tag_descrip", tag.Description);
                node.SetAttribute("is_secure", tag.IsSecure ? "1" : "0");
                node.SetAttribute("wm_text", tag.WatermarkText);
                node.SetAttribute("wm_x", ((int)tag.WatermarkPosition % 3).ToString());
                node.SetAttribute("wm_y", ((int)tag.WatermarkPosition / 3).ToString());
                node.SetAttribute("wm_angle", tag.WatermarkRotationAngle.ToString());
                node.SetAttribute("wm_size", tag.WatermarkTextSize.ToString());
                node.SetAttribute("wm_required", tag.IsWatermarkMandatory ? "1" : "0");
                tags.AppendChild(node);
            }
            return xmlDoc.OuterXml;
        }

        private const string Namespace = "http://obnevio.com/namespaces/cr/";

        /// <summary>
        /// Adds the tags of <c>tag</c> elements. A tag of an existing name is updated under
        /// Update/UpdateCreate (unless justCompareName), else left: tag names are unique. inputedTags collects the names read. Returns the names added or changed,
        /// comma separated.
        /// </summary>
        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputedTags, bool justCompareName)
        {
            List<string> done = new List<string>();
            foreach (XmlNode node in nodeList)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.LocalName != "tag")
                {
                    continue;
                }
                string name = element.GetAttribute("tag_name");
                if (name.Length == 0)
                {
                    continue;
                }
                if (inputedTags != null)
                {
                    inputedTags[name] = element.GetAttribute("tag_id");
                }
                TagInfo existing = null;
                try
                {
                    existing = Tag.GetInfo(name, m_repo.Session);
                }
                catch (ObjectNotFoundException)
                {
                }

                TagInfo info;
                bool create;
                if (existing == null && conflict != ConflictResolution.Update)
                {
                    info = new TagInfo();
                    create = true;
                }
                else if (existing != null && (conflict == ConflictResolution.Update || conflict == ConflictResolution.UpdateCreate))
                {
                    info = existing;
                    create = false;
                }
                else
                {
                    continue;
                }
                if (justCompareName && !create)
                {
                    continue;
                }
                info.Name = name;
                info.Description = element.GetAttribute("tag_descrip");
                info.IsSecure = element.GetAttribute("is_secure") == "1";
                info.WatermarkText = element.GetAttribute("wm_text");
                int x, y, angle, size;
                if (int.TryParse(element.GetAttribute("wm_x"), out x) && int.TryParse(element.GetAttribute("wm_y"), out y))
                {
                    info.WatermarkPosition = (WatermarkPosition)(y * 3 + x);
                }
                if (int.TryParse(element.GetAttribute("wm_angle"), out angle))
                {
                    info.WatermarkRotationAngle = angle;
                }
                if (int.TryParse(element.GetAttribute("wm_size"), out size))
                {
                    info.WatermarkTextSize = size;
                }
                if (create)
                {
                    Tag.Create(info, true, m_repo.Session);
                }
                else
                {
                    info.Save(m_repo.Session);
                }
                done.Add(name);
            }
            return string.Join(", ", done);
        }
    }
}
