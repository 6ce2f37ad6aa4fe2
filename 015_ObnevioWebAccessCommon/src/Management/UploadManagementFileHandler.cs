/*
 * Accepts an uploaded XML file, checks that it holds the kind of repository metadata named by the
 * request, and hands it to the matching metadata helper for import. ProcessRequest reads the
 * request parameters and the first posted file, decodes the file as UTF-8 and passes the text to
 * AddXMLItems. AddXMLItems parses it, requires a repository element for every kind except
 * attributes, confirms at least one element of the expected kind exists, then calls the helper.
 * The two methods share state through instance fields: AddXMLItems sets objectName, which
 * ProcessRequest reads back after the call. The reply is always a JSON object with an optional
 * name entry or an errors array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Xml;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// This is to handle the partial uploaded files from UI.
    /// </summary>
    internal class UploadManagementFileHandler : IHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>
        /// Set from the userid request parameter on each request; only the Attribute import reads
        /// it, passing it to AddAttributeXMLItems.
        /// </summary>
        private string m_userid { get; set; }
        /// <summary>
        /// Filled by the Field, Template, Tag, DocLink, Cycle, Event, Location, Cutoff and
        /// RetSchedule imports from their helper's return value; ProcessRequest reports it as
        /// "name" when non-empty, and the other kinds leave it unset.
        /// </summary>
        private string objectName { get; set; }

        /// <summary>
        /// Writes one JSON object as plain text: empty when no file or an empty file was posted,
        /// holding "name" after a named import, or holding "errors" with one message when anything
        /// inside the try throws.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;

            // Nothing is written once the client has gone, so work is skipped for a dropped
            // upload.
            if (!response.IsClientConnected)
                return;

            if (response.IsClientConnected)
            {
                context.Response.ContentType = "text/plain";
                context.Response.ContentEncoding = System.Text.Encoding.UTF8;
                JavaScriptSerializer js = new JavaScriptSerializer();
                Dictionary<string, object> result = new Dictionary<string, object>();
                string repo = context.Request["repo"];
                // The type and repo parameters are read before the try block, so a missing or
                // non-numeric type throws out of the handler instead of becoming an errors entry;
                // any integer casts to XmlType, and one with no matching case imports nothing.
                XmlType Type = (XmlType)int.Parse(context.Request["type"]);
                m_userid = context.Request["userid"];
                try
                {
                    if (context.Request.Files.Count > 0)
                    {
                        // Only the first posted file is used; any others are ignored.
                        HttpPostedFile file = context.Request.Files[0];
                        if (file.ContentLength > 0)
                        {
                            // The buffer is sized to the declared length and a single Read fills
                            // it.
                            byte[] contents = new byte[file.ContentLength];
                            file.InputStream.Read(contents, 0, file.ContentLength);
                            // The bytes are decoded as UTF-8 whatever encoding the XML declares;
                            // AddXMLItems encodes this text back to UTF-8 before parsing.
                            string xml = System.Text.Encoding.UTF8.GetString(contents);
                            // importXml is parsed only when there is a file to import, and inside
                            // the try, so a bad value turns into an errors entry.
                            ConflictResolution conflict = (ConflictResolution)int.Parse(context.Request["importXml"]);

                            // The string handed to AddXMLItems is the decoded text, not the raw
                            // bytes.
                            AddXMLItems(repo, xml, conflict, Type, context.Session);
                            if (!string.IsNullOrEmpty(objectName))
                            {
                                result["name"] = objectName;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Validation failures from AddXMLItems carry localized messages, and those
                    // messages reach the client unchanged.
                    Logger.LogInformationalException(err);
                    result["errors"] = new string[] { err.Message };
                }

                // A successful named import yields, for example, {"name":"X"}; a failure yields
                // {"errors":["message"]}.
                response.Write(js.Serialize(result));
            }
        }

        /// <summary>
        /// Add the xml file to system
        /// </summary>
        /// <param name="repoName">repository name</param>
        /// <param name="strXml">xml file content</param>
        /// <param name="conflict">override</param>
        /// <param name="_type">operation type</param>
        /// <param name="session">session</param>
        public void AddXMLItems(string repoName, string strXml, ConflictResolution conflict, XmlType _type, HttpSessionState session)
        {
            // The repository helper comes from the session for the named repository and is fetched
            // before the XML is checked.
            WARepository helper = ConnectionManager.GetRepositoryHelper(session, repoName);
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // uploaded document.
            doc.XmlResolver = null;
            XmlNamespaceManager nsMgr = null;
            XmlNode node = null;


            try
            {
                // Parsing goes through a stream built from the UTF-8 bytes of the string, read
                // from position zero.
                MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strXml));
                stream.Flush();
                stream.Position = 0;
                doc.Load(stream);

                nsMgr = new XmlNamespaceManager(doc.NameTable);
                // The "ns" prefix is what the XPath queries below use to reach namespaced
                // elements; the Attribute query uses no prefix.
                nsMgr.AddNamespace("ns", @"http://obnevio.com/namespaces/cr/");
            }
            catch (Exception err)
            {
                Logger.LogInformationalException(err);
                // Any parse failure is logged and replaced by a generic localized "invalid XML
                // file" message, so the parser's own detail never reaches the client.
                throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_INVALID_XML_FILE"));
            }

            if (doc.HasChildNodes)
            {
                try
                {
                    // The first element named repository anywhere in the document is taken; if
                    // none exists node stays null, and the empty catch keeps a failed lookup from
                    // ending the import.
                    node = doc.GetElementsByTagName(@"repository")[0];
                }
                catch
                {
                }
                // Attribute files may lack a repository element; every other kind needs one, since
                // the later cases read node's children.
                if (node == null && _type != XmlType.Attribute)
                {
                    throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_INVALID_XML_FILE"));
                }
            }
            else
            {
                throw new Exception(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_INVALID_XML_FILE"));
            }

            // Each case, except User and Group, first counts elements of the expected kind
            // anywhere in the document and throws MANAGEMENT_DOESNT_CONTAIN, filled with the
            // lowercased localized kind name, when there are none; otherwise it delegates to the
            // kind's helper.
            switch (_type)
            {
                case XmlType.User:
                    // User and Group skip the element check and pass the raw text, so their
                    // helpers do their own validation.
                    MetadataManagementHelper.GetUser(helper).AddXMLItems(strXml, conflict);
                    break;

                case XmlType.Group:
                    MetadataManagementHelper.GetGroup(helper).AddXMLItems(strXml, conflict);
                    break;

                case XmlType.ObnevioUser:
                    // For example, a file with a repository element but no ns:user element fails
                    // here without calling the helper.
                    if (doc.DocumentElement.SelectNodes(@"//ns:user", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_USER").ToLower()));
                    }
                    else
                    {
                        MetadataManagementHelper.GetLFUser(helper).AddXMLItems(strXml, conflict);
                    }
                    break;

                case XmlType.ObnevioGroup:
                    if (doc.DocumentElement.SelectNodes(@"//ns:group", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_GROUP").ToLower()));
                    }
                    else
                    {
                        MetadataManagementHelper.GetLFGroup(helper).AddXMLItems(strXml, conflict);
                    }
                    break;

                case XmlType.WindowsAccount:
                    // Accounts must sit inside their definitions container; a windowsaccount
                    // element outside windowsaccountdefs does not count.
                    if (doc.DocumentElement.SelectNodes(@"//ns:windowsaccountdefs/ns:windowsaccount", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_WINDOWS_ACCOUNT").ToLower()));
                    }
                    else
                    {
                        MetadataManagementHelper.GetWindowsUser(helper).AddXMLItems(strXml, conflict);
                    }
                    break;

                case XmlType.LfdsAccount:
                    if (doc.DocumentElement.SelectNodes(@"//ns:lfdsaccountdefs/ns:lfdsaccount", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LFDS_ACCOUNT").ToLower()));
                    }
                    else
                    {
                        MetadataManagementHelper.GetLFDSUser(helper).AddXMLItems(strXml, conflict);
                    }
                    break;

                case XmlType.LdapAccount:
                    if (doc.DocumentElement.SelectNodes(@"//ns:ldapaccountdefs/ns:ldapaccount", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LDAP_ACCOUNT").ToLower()));
                    }
                    else
                    {
                        MetadataManagementHelper.GetLDAPUser(helper).AddXMLItems(strXml, conflict);
                    }
                    break;

                case XmlType.Attribute:
                    // Without a prefix this matches only Attribute elements in no namespace, so
                    // namespaced ones do not satisfy the check.
                    if (doc.DocumentElement.SelectNodes(@"//Attribute").Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_ATTRIBUTES").ToLower()));
                    }
                    else
                    {
                        // The same integer from importXml is reinterpreted as an attribute
                        // conflict value, and the user id from the request goes with it.
                        MetadataManagementHelper.GetUser(helper).AddAttributeXMLItems(strXml, this.m_userid, (AttrConflictReolution)conflict);
                    }
                    break;

                case XmlType.Field:
                    // Either kind of element is enough; the import fails only when both counts are
                    // zero.
                    int f1 = doc.DocumentElement.SelectNodes(@"//ns:prop", nsMgr).Count;
                    int f2 = doc.DocumentElement.SelectNodes(@"//ns:pset", nsMgr).Count;

                    if (f1 == 0
                        && f2 == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("FIELD").ToLower()));
                    }
                    else
                    {
                        // A new empty dictionary is passed on each call and is not read again
                        // here.
                        Dictionary<string, object> fieldDic = new Dictionary<string, object>();
                        // The helper receives the children of the repository element's first child
                        // node, one level below repository, and returns the name stored in
                        // objectName.
                        this.objectName = MetadataManagementHelper.GetField(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict, fieldDic);
                    }
                    break;

                case XmlType.Template:
                    if (doc.DocumentElement.SelectNodes(@"//ns:pset", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_TEMPLATES").ToLower()));
                    }
                    else
                    {
                        // Template, Cutoff and RetSchedule pass the repository element's direct
                        // children instead of the level below its first child.
                        this.objectName = MetadataManagementHelper.GetTemplate(helper).AddXMLItems(node.ChildNodes, conflict);
                    }
                    break;

                case XmlType.Tag:
                    if (doc.DocumentElement.SelectNodes(@"//ns:tag", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_TAGS").ToLower()));
                    }
                    else
                    {
                        Dictionary<string, object> tagDic = new Dictionary<string, object>();
                        // Tag follows the same pattern as Field, with an extra false argument
                        // passed to its helper.
                        this.objectName = MetadataManagementHelper.GetTag(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict, tagDic, false);
                    }
                    break;

                case XmlType.DocLink:
                    if (doc.DocumentElement.SelectNodes(@"//ns:docrel", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LINKS").ToLower()));
                    }
                    else
                    {
                        Dictionary<string, object> docTypeDic = new Dictionary<string, object>();
                        this.objectName = MetadataManagementHelper.GetDocLink(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict, docTypeDic);
                    }
                    break;

                case XmlType.Cycle:
                    if (doc.DocumentElement.SelectNodes(@"//ns:cycle", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_REVIEW_CYCLE").ToLower()));
                    }
                    else
                    {
                        Dictionary<string, object> cycleDic = new Dictionary<string, object>();
                        // Cycle, DocLink and Location each pass a fresh empty dictionary alongside
                        // the nodes, as Field does.
                        this.objectName = MetadataManagementHelper.GetCycle(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict, cycleDic);
                    }
                    break;

                case XmlType.Event:
                    if (doc.DocumentElement.SelectNodes(@"//ns:event", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_EVENT").ToLower()));
                    }
                    else
                    {
                        // Event passes the same node level as Field but no dictionary.
                        this.objectName = MetadataManagementHelper.GetEvent(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict);
                    }
                    break;

                case XmlType.Location:
                    if (doc.DocumentElement.SelectNodes(@"//ns:location", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LOCATION").ToLower()));
                    }
                    else
                    {
                        Dictionary<string, object> locationDic = new Dictionary<string, object>();
                        this.objectName = MetadataManagementHelper.GetLocation(helper).AddXMLItems(node.ChildNodes[0].ChildNodes, conflict, locationDic);
                    }
                    break;

                case XmlType.Cutoff:
                    if (doc.DocumentElement.SelectNodes(@"//ns:coff", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LOCATION").ToLower()));
                    }
                    else
                    {
                        this.objectName = MetadataManagementHelper.GetCutoff(helper).AddXMLItems(node.ChildNodes, conflict);
                    }
                    break;

                case XmlType.RetSchedule:
                    if (doc.DocumentElement.SelectNodes(@"//ns:dispsched", nsMgr).Count == 0)
                    {
                        throw new Exception(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_DOESNT_CONTAIN"), Obnevio.WebAccess.Resources.StringTable.GetString("MANAGEMENT_LOCATION").ToLower()));
                    }
                    else
                    {
                        this.objectName = MetadataManagementHelper.GetRetSchedule(helper).AddXMLItems(node.ChildNodes, conflict);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returning false makes ASP.NET create a handler per request, so m_userid and objectName
        /// never carry over between requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
