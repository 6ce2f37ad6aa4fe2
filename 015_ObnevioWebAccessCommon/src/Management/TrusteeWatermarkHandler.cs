using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using System.Security.Principal;

namespace Obnevio.WebAccess.Common.Management
{
    using Trustee = Obnevio.RepositoryAccess.Trustee;
    using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
    /// <summary>
    /// This is a trustee watermark handler control.
    /// </summary>
    public class TrusteeWatermarkHandler
    {
        private WARepository m_repo = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="repo">a repository instance</param>
        public TrusteeWatermarkHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// Modify watermarks info
        /// </summary>
        /// <param name="id"> the sid of trustee</param>
        /// <param name="info">the new trustee info</param>
        public void SetWatermarksInfo(string id, WebTrustee info)
        {
            if (m_repo.HasWatermarks)
            {
                SecurityIdentifier sid = new SecurityIdentifier(id);
                TrusteeInfo _TrusteeInfo = Trustee.GetInfo(sid, m_repo.Session);

                string[] oldAssignedWatermarks = _TrusteeInfo.GetWatermarks().ToArray();
                foreach (string newWatermarkName in info.AssignedWatermarks)
                {
                    if (!oldAssignedWatermarks.Contains(newWatermarkName))
                        _TrusteeInfo.AddWatermark(newWatermarkName);
                }

                foreach (string deleteWatermarkName in oldAssignedWatermarks)
                {
                    if (!info.AssignedWatermarks.Contains(deleteWatermarkName))
                        _TrusteeInfo.RemoveWatermark(deleteWatermarkName);
                }
                _TrusteeInfo.Save();
            }
        }

        /// <summary>
        /// Helper function for inserting trustee watermarks xml.
        /// </summary>
        /// <param name="xmldoc">the xml document instance</param>
        /// <param name="ele">the parent node to insert the xml node</param>
        /// <param name="repo">the repository instance</param>
        /// <param name="trusteeinfo">the trusteeinfo instance</param>
        /// <param name="server">the server instance</param>
        public static void InsertXml(System.Xml.XmlDocument xmldoc, System.Xml.XmlElement ele, WARepository repo, TrusteeInfo trusteeinfo, RepositoryAccess.Server server)
        {
            if(!server.Features.Contains(FEATURE.FEATURE_WATERMARK))
                return;

            if(!repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.TamperResistanceSettings))
                return;

            if(!RAExtension.IsGroup(repo.GetAccountReference(trusteeinfo.Sid)))
                return;

            System.Xml.XmlElement watermarks = xmldoc.CreateElement("watermarks");
            string[] trusteeWatermarkNames = trusteeinfo.GetWatermarks().ToArray();
            foreach (string watermarkName in trusteeWatermarkNames)
            {
                System.Xml.XmlElement watermark = xmldoc.CreateElement("watermark");
                watermark.InnerText = watermarkName;
                watermarks.AppendChild(watermark);
            }
            ele.AppendChild(watermarks);
        }
        /// <summary>
        /// Helper function for parsing trustee watermarks xml.
        /// </summary>
        /// <param name="node">the parent node to parse the xml</param>
        /// <param name="nsMgr">the xml name space</param>
        /// <param name="trusteeinfo">the trusteeinfo instance</param>
        /// <param name="server">the server instance</param>
        /// <param name="repo">the repository instance</param>
        public static void ParseXml(XmlElement node, XmlNamespaceManager nsMgr, TrusteeInfo trusteeinfo, RepositoryAccess.Server server, WARepository repo)
        {
            if(!server.Features.Contains(FEATURE.FEATURE_WATERMARK))
                return;

            if(!repo.SessionAdapter.HasAnyPrivileges(RepositoryAccess.Privileges.TamperResistanceSettings))
                return;

            if(!RAExtension.IsGroup(repo.GetAccountReference(trusteeinfo.Sid)))
                return;

            // Iterates a copy because RemoveWatermark changes the trustee's watermark list.
            foreach(string assignedWaterMarkName in trusteeinfo.GetWatermarks().ToArray())
            {
                trusteeinfo.RemoveWatermark(assignedWaterMarkName);
            }

            XmlNodeList watermarkNodes = node.SelectNodes("child::ns:watermarks/ns:watermark", nsMgr);
            foreach(XmlElement watermark in watermarkNodes)
            {
                trusteeinfo.AddWatermark(watermark.InnerText);
            }

            trusteeinfo.Save();
        }
    }
}
