/*
 * Sends a chosen set of management objects, such as users, groups, accounts, fields, templates,
 * tags and other definitions, to the browser as an XML download. Render is overridden to call
 * StreamFile, so the response is written directly instead of through the page's controls.
 * StreamFile reads the repository, user id, comma-separated ids and a numeric type from the query
 * string, and gets the XML text and a file name from BuildXMLString. It parses the text into an
 * XmlDocument and writes it out. WroteData is set only after parsing succeeds, and from then on
 * OnError standardizes errors instead of passing them to the base handler.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Security;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Management;
using System.Xml;
using System.Web.SessionState;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// Streams exported management data to the client as an XML file.
    /// </summary>	
    public class GetExportManagementFile : WebAccessPage
    {
        /// <summary>
        /// Stays false until the XML has parsed and the response is about to be cleared and
        /// written.
        /// </summary>
        private bool WroteData = false;

        /// <summary>
        /// Set from the "userid" query value in StreamFile and read by BuildXMLString for the
        /// selected-metadata export, so StreamFile must set it before calling BuildXMLString.
        /// </summary>
        private string m_userid { get; set; }

        /// <summary>
        /// The exception handler in HttpApplication cannot handler exception after we wrote data into the response.
        /// This method will check to see if we did that. If we did, we call Standardize() to handle the exception.
        /// Otherwise, we call the base version of this method.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            if (WroteData)
            {
                ErrorHandler.Standardize(Server.GetLastError());
                return;
            }

            base.OnError(e);
        }

        /// <summary>
        /// For exceptions handling purpose.
        /// Currently we bypass the normal mechanisim of writing to the response and just use Response.Write.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            StreamFile();
        }

        /// <summary>
        /// Stream the requested file into the response.
        /// </summary>
        protected void StreamFile()
        {
            try
            {
                string repoName = Request["repo"];
                m_userid = Request["userid"];
                // A missing "ids" value makes Split throw on null, and the generic catch writes
                // the error prompt.
                string[] ids = Request["ids"].Split(',');
                // Any integer casts to XmlType without error. A value with no matching case
                // reaches the default branch.
                XmlType _type = (XmlType)int.Parse(Request["type"]);

                string filename = "";
                // The file name starts empty and is filled in through the ref parameter.
                string xmlString = BuildXMLString(repoName, ids, _type, ref filename, Session);

                XmlDocument doc = new XmlDocument();
                // LoadXml throws on text that is not well formed, including the empty string from
                // the default branch. This happens before WroteData is set, so the catch writes an
                // error prompt instead of a file.
                doc.LoadXml(xmlString);

                // we need this flag to stop the error handler from aborting our response.
                // the error handler will set the flag and then will mostly get out of the way.
                WroteData = true;

                // Clearing drops anything already buffered, so the XML is the only body content.
                Response.Clear();
                // The name is placed inside double quotes in the header and ".xml" is appended, so
                // a user-list export downloads as "<localized user list name>.xml".
                Response.AddHeader("Content-disposition", "attachment; filename=\"" + filename + ".xml\"");
                Response.ContentType = "text/xml";
                using (XmlWriter writer = XmlWriter.Create(Response.Output))
                {
                    doc.WriteTo(writer);
                    // Flush pushes the serialized document into Response.Output before the writer
                    // is disposed.
                    writer.Flush();
                }
            }
            catch (ObnevioRepositoryException lre)
            {
                // Repository errors pass through ErrorHandler.Standardize and its message is
                // shown. Other exceptions show their raw message.
                string m = ErrorHandler.Standardize(lre).Message;
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + m);
            }
            catch (Exception e)
            {
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + e.Message);
            }
        }

        /// <summary>
        /// Picks the management helper that builds XML for the given type from the ids, and sets
        /// fileName to a localized list name. An unmatched type returns the empty string with the
        /// generic list name. The session is used only to resolve the repository.
        /// </summary>
        public string BuildXMLString(string repoName, string[] ids, XmlType _type, ref string fileName, HttpSessionState session)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(session, repoName);

            string xmlString = "";

            switch (_type)
            {
                case XmlType.USER_ATTRIBUTES:
                    {
                        // Several types share a file name: user attributes and both user-account
                        // exports use the user-list name, and the two group exports use the
                        // group-list name.
                        fileName = StringTable.GetString("MANAGEMENT_USER_LIST");
                        xmlString = MetadataManagementHelper.GetUser(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.GROUP_ATTRIBUTES:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_GROUP_LIST");
                        xmlString = MetadataManagementHelper.GetGroup(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.LF_USER_ACCOUNT:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_USER_LIST");
                        xmlString = MetadataManagementHelper.GetLFUser(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.LF_GROUP_ACCOUNT:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_GROUP_LIST");
                        xmlString = MetadataManagementHelper.GetLFGroup(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.NT_USER_ACCOUNT:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_WINDOWS_ACCOUNT_LIST");
                        xmlString = MetadataManagementHelper.GetWindowsUser(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.LFDS_USER_ACCOUNT:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_LFDS_ACCOUNT_LIST");
                        xmlString = MetadataManagementHelper.GetLFDSUser(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.LDAP_USER_ACCOUNT:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_LDAP_ACCOUNT_LIST");
                        xmlString = MetadataManagementHelper.GetLDAPUser(repo).BuildXMLString(ids);
                        break;
                    }
                case XmlType.USER_SELECTEDMETADATA:
                    {
                        // The name found for the SID in m_userid is added in parentheses, with
                        // double quotes changed to underscores because the file name ends up
                        // inside a quoted header value. The XML covers only the given attribute
                        // ids for that user.
                        fileName = StringTable.GetString("MANAGEMENT_SELECTED_ATTRIBUTES") + " (" + MetadataManagementHelper.GetUser(repo).GetNameFromSid(m_userid).Replace("\"","_") + ")";
                        xmlString = MetadataManagementHelper.GetUser(repo).BuildAttributeXMLString(m_userid, ids);
                        break;
                    }
                case XmlType.FIELD_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_FIELD_LIST");
                        xmlString = MetadataManagementHelper.GetField(repo).BuildFieldXMLString(ids);
                        break;
                    }
                case XmlType.TEMPLATE_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_TEMPLATE_LIST");
                        xmlString = MetadataManagementHelper.GetTemplate(repo).BuildTemplateXMLString(ids);
                        break;
                    }
                case XmlType.TAG_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_TAG_LIST");
                        xmlString = MetadataManagementHelper.GetTag(repo).BuildTagXMLString(ids);
                        break;
                    }
                case XmlType.LINK_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_LINK_LIST");
                        xmlString = MetadataManagementHelper.GetDocLink(repo).BuildDocLinkXMLString(ids);
                        break;
                    }
                case XmlType.CYCLE_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_CYCLE_LIST");
                        xmlString = MetadataManagementHelper.GetCycle(repo).BuildCycleXMLString(ids);
                        break;
                    }
                case XmlType.EVENT_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_EVENT_LIST");
                        xmlString = MetadataManagementHelper.GetEvent(repo).BuildEventXMLString(ids);
                        break;
                    }
                case XmlType.LOCATION_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_LOCATION_LIST");
                        xmlString = MetadataManagementHelper.GetLocation(repo).BuildLocationXMLString(ids);
                        break;
                    }
                case XmlType.CUTOFF_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_CUTOFF_LIST");
                        xmlString = MetadataManagementHelper.GetCutoff(repo).BuildCutoffXMLString(ids);
                        break;
                    }
                case XmlType.RETSCHEDULE_DEFINITION:
                    {
                        fileName = StringTable.GetString("MANAGEMENT_RETENTION_SCHEDULE_LIST");
                        xmlString = MetadataManagementHelper.GetRetSchedule(repo).BuildRetScheduleXMLString(ids);
                        break;
                    }
                default:
                    {
                        // No XML is built here, so the empty string returned makes LoadXml in
                        // StreamFile throw and the error prompt is written instead.
                        fileName = StringTable.GetString("MANAGEMENT_LIST");
                        break;
                    }
            }

            return xmlString;
        }
    }
}
