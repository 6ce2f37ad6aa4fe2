/*
 * Builds the pieces of a DocuSign sending page from repository entries and template data.
 * BuildListItemFromEntry resolves a shortcut, then combines GetThumbnailImageElement, which fits a
 * thumbnail into a 50 by 65 pixel box, with GetDocumentListItem to make one sortable list item per
 * document. GetDSTemplateInfoById turns either a sentinel ID or a template fetched through the
 * proxy into a dictionary of name, texts and roles. It marks each role optional or not using the
 * two static role-type arrays. The remaining methods check a stored DocuSign account against its
 * hash, check whether an entry can be sent, and render a datalist.
 */
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.HtmlControls;
using LFDocument = LFSO91Lib.LFDocument;


namespace Obnevio.WebAccess.Common.Util
{
    public class DocuSignIntegrationUtil
    {

        /// <summary>
        /// Role types that keep a role required: in GetDSTemplateInfoById a role whose type appears
        /// here is never marked optional, whatever its routing order.
        /// </summary>
        private static DocusignIntegration.DocuSignAPI.RecipientTypeCode[] requiredRoles = { (DocusignIntegration.DocuSignAPI.RecipientTypeCode)1, (DocusignIntegration.DocuSignAPI.RecipientTypeCode)2, (DocusignIntegration.DocuSignAPI.RecipientTypeCode)6 };
        /// <summary>
        /// Role types whose lowest routing order sets the threshold from which other roles count as
        /// optional; every value here is also in requiredRoles, so roles of these types stay
        /// required themselves.
        /// </summary>
        private static DocusignIntegration.DocuSignAPI.RecipientTypeCode[] discretionaryRoles = { (DocusignIntegration.DocuSignAPI.RecipientTypeCode)1, (DocusignIntegration.DocuSignAPI.RecipientTypeCode)2 };

        /// <summary>
        /// Creates the HTML element for each document.
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="en"></param>
        /// <param name="docuIconPath"></param>
        /// <returns></returns>
        public static HtmlGenericControl BuildListItemFromEntry(LFDatabase repo, ILFEntry en, string docuIconPath)
        {
            // A shortcut is replaced by the entry it points to, so the list item's ID, name and
            // thumbnail all belong to the target.
            if (en.EntryType == LFEntryType.LFSHORTCUTTYPE)
            {
                en = ((ILFShortcut)en).EntryReferenced;
            }

            // The entry's Name becomes the read-only text shown in the list item.
            string documentFullPath = en.Name;
            string documentIconPath = docuIconPath;

            // Throws when the resolved entry is not a document, so no list item is built for any
            // other entry type.
            HtmlGenericControl thumbniallImgGenCtrl = GetThumbnailImageElement(en,repo.Name);
            HtmlGenericControl docuListItem = GetDocumentListItem(en.ID, thumbniallImgGenCtrl, documentFullPath, documentIconPath);
            return docuListItem;
        }

        /// <summary>
        /// Get the current timestamp. This is used for the browser to get a fresh copy of the thumbnail image each time.
        /// </summary>
        /// <returns></returns>
        public static long GetCurMilliSecondTimestamp()
        {
            // The Kind of this DateTime is unspecified, but only its ticks are used, so
            // subtracting them from the UTC ticks gives milliseconds since the Unix epoch; 1.5
            // seconds past that instant yields 1500. The changing value makes each thumbnail URL
            // distinct, which keeps the browser from reusing a cached image.
            DateTime Jan1st1970 = new DateTime(1970, 1, 1);
            DateTime curTime = DateTime.UtcNow;
            TimeSpan ts = new TimeSpan(curTime.Ticks - Jan1st1970.Ticks);
            return (long)ts.TotalMilliseconds;
        }

        /// <summary>
        /// Gets the thumbnail image element for each Document. 
        /// </summary>
        /// <param name="en"></param>
        /// <returns></returns>
        public static HtmlGenericControl GetThumbnailImageElement(ILFEntry en, string RepositoryName)
        {
            // The image starts with display none and the ThumbnailImage class; the branches below
            // only add sizing styles and pick the source.
            HtmlGenericControl thumbniallImgGenCtrl = new HtmlGenericControl("img");

            thumbniallImgGenCtrl.Attributes["class"] = "ThumbnailImage";
            thumbniallImgGenCtrl.Style["display"] = "none";

            string extension;
            LFDocument doc = en as LFDocument;
            // Only plain documents get a thumbnail; any other entry type throws with a localized
            // message taken from the string table with no format arguments.
            if (en.EntryType == LFEntryType.LFDOCUMENTTYPE)
            {
                doc = en as LFDocument;
            }
            else
            {
                extension = string.Format(StringTable.GetString("NOT_A_OBNEVIO_DOCUMENT"), new string[] { });
                throw new Exception(extension);
            }

            LFDocumentPageStats pageStats = doc.PageStats;
            // Fallback source, kept when the document has no image pages, no text pages and no
            // electronic file.
            string imgSrc = "../../transparent.gif";
            if (pageStats.ImageCount > 0)
            {
                // Page 1 is requested, and the count parameter carries the millisecond timestamp
                // so that each request URL differs.
                imgSrc = String.Format("../../Thumbnail.aspx?repoName={0}&documentId={1}&pageNum={2}&count={3}", RepositoryName, doc.ID, 1, GetCurMilliSecondTimestamp());
                LFDocumentPages pages = doc.Pages;
                LFPage firstpage = pages[1];
                LFImage image = firstpage.Image;
                // For 90 and 270 degree rotations the stored width and height are swapped so
                // layout uses the dimensions as displayed; an 850 by 1100 image rotated 90 degrees
                // is treated as 1100 wide and 850 tall.
                int width = (((image.Rotation == Rotation_Amount.LFROT_ROTATED_0) || (image.Rotation == Rotation_Amount.LFROT_ROTATED_180)) ? image.Width : image.Height);
                int height = (((image.Rotation == Rotation_Amount.LFROT_ROTATED_0) || (image.Rotation == Rotation_Amount.LFROT_ROTATED_180)) ? image.Height : image.Width);
                // Landscape images are fitted to the 50 pixel width and centred vertically in 65
                // pixels; square and portrait images take the else branch.
                if (width > height)
                {
                    thumbniallImgGenCtrl.Style["width"] = "50px !important";
                    thumbniallImgGenCtrl.Style["height"] = "auto !important";
                    double resizingFactor = (double)50 / width;
                    double newImgHeight = resizingFactor * height;
                    // Example: 1100 wide by 850 tall gives a factor of 50/1100 and a scaled height
                    // of about 38.6, so the top and bottom margins are (int)13.2 = 13 px; a
                    // negative result is clamped to 0.
                    int marginTop = (int)((65 - newImgHeight) / 2);
                    thumbniallImgGenCtrl.Style["margin-top"] = Math.Max(marginTop, 0) + "px";
                    thumbniallImgGenCtrl.Style["margin-bottom"] = Math.Max(marginTop, 0) + "px";
                }
                else
                {
                    // Portrait and square images are fitted to 65 pixels high and centred
                    // horizontally in 50 pixels.
                    thumbniallImgGenCtrl.Style["height"] = "65px !important";
                    thumbniallImgGenCtrl.Style["width"] = "auto !important";
                    double resizingFactor = (double)65 / height;
                    double newImgWidth = resizingFactor * width;
                    // Example: 850 by 1100 scales to about 50.2 wide, so (50 - 50.2)/2 truncates
                    // to 0; a square page scales to 65 wide, and its margin of -7 is clamped to 0
                    // by Math.Max.
                    int marginLeft = (int)((50 - newImgWidth) / 2);
                    thumbniallImgGenCtrl.Style["margin-left"] = Math.Max(marginLeft, 0) + "px";
                    thumbniallImgGenCtrl.Style["margin-right"] = Math.Max(marginLeft, 0) + "px";
                }

            }
            else if (pageStats.TextCount > 0)
            {
                // Text-only documents still use the thumbnail page, but get no size or margin
                // styles.
                imgSrc = String.Format("../../Thumbnail.aspx?repoName={0}&documentId={1}&pageNum={2}&count={3}", RepositoryName, doc.ID, 1, GetCurMilliSecondTimestamp());
            }
            else if (doc.ElectFileSize > 0)
            {
                // Documents with only an electronic file show a generic icon chosen by the file's
                // extension.
                imgSrc = string.Format("../../Assets/images/icons/thumbnails/edocs/{0}.gif", doc.ElectFile.Extension);
                var nprops = thumbniallImgGenCtrl.Attributes;
                var props = nprops;
                // Both variables refer to the same attribute collection, so this appends to the
                // class set earlier, giving "ThumbnailImage Edoc".
                nprops["class"] = props["class"] + " Edoc";
            }
            // The source is set last, so whichever branch ran decides it.
            thumbniallImgGenCtrl.Attributes["src"] = imgSrc;
            return thumbniallImgGenCtrl;
        }

        /// <summary>
        /// Creates the HTML element for each document.
        /// </summary>
        /// <param name="thumbImgGenCtrl"></param>
        /// <param name="documentFullPath"></param>
        /// <param name="documentIconPath"></param>
        /// <returns></returns>
        public static HtmlGenericControl GetDocumentListItem(int entryID, HtmlGenericControl thumbImgGenCtrl, string documentFullPath, string documentIconPath)
        {
            HtmlGenericControl docuListItem = new HtmlGenericControl("li");
            // The list item ID and the delete icon's id both embed the entry ID, which ties each
            // row and its delete control to one document.
            docuListItem.ID = string.Format("docID_{0}", entryID);

            //image for sorting
            HtmlGenericControl sortableImgGenCtrl = new HtmlGenericControl("img");
            sortableImgGenCtrl.Attributes["class"] = "handle";
            sortableImgGenCtrl.Style["display"] = "inline";
            sortableImgGenCtrl.Attributes["src"] = "../../Assets/images/docuSign/Sortable.png";
            docuListItem.Controls.Add(sortableImgGenCtrl);

            // The order of the Controls.Add calls fixes the rendered order: sort handle,
            // thumbnail, then the icon-and-text div.
            docuListItem.Controls.Add(thumbImgGenCtrl);

            HtmlGenericControl smallIconAndTextDiv = new HtmlGenericControl("div");
            smallIconAndTextDiv.Attributes["class"] = "IconTextDiv";
            docuListItem.Controls.Add(smallIconAndTextDiv);

            HtmlGenericControl smallIconImgGenCtrl = new HtmlGenericControl("img");
            smallIconImgGenCtrl.Attributes["class"] = "SmallIconImage";
            smallIconImgGenCtrl.Attributes["src"] = documentIconPath;
            smallIconAndTextDiv.Controls.Add(smallIconImgGenCtrl);

            HtmlGenericControl textInputCtrl = new HtmlGenericControl("input");
            textInputCtrl.Attributes["type"] = "text";
            // The name is rendered readonly, so it is shown but cannot be typed over.
            textInputCtrl.Attributes["readonly"] = "readonly";
            textInputCtrl.Attributes["value"] = documentFullPath;
            textInputCtrl.Attributes["class"] = "TextInput NoEditCursor";
            textInputCtrl.Style["width"] = "480px";
            textInputCtrl.Style["display"] = "block";
            smallIconAndTextDiv.Controls.Add(textInputCtrl);

            HtmlGenericControl deleteImgCtrl = new HtmlGenericControl("img");
            deleteImgCtrl.Attributes["class"] = "DeleteDocument";
            deleteImgCtrl.Attributes["src"] = "../../Assets/images/docuSign/delete_gray.png";
            // Set as a plain attribute rather than through ID, so the id is rendered as written.
            deleteImgCtrl.Attributes["id"] = string.Format("delete_{0}", entryID);
            smallIconAndTextDiv.Controls.Add(deleteImgCtrl);
            return docuListItem;
        }

        /// <summary>
        /// Placeholder definition with ID "-2" for when no templates exist; it has the same keys as
        /// a real template but an empty Roles list.
        /// </summary>
        public static Dictionary<string, object> getNoTemplatesFoundDefinition()
        {
            Dictionary<string, object> sendTemplate = new Dictionary<string, object>();
            sendTemplate["Name"] = StringTable.GetString("DS_NO_TEMPLATES_FOUND_NAME");
            sendTemplate["Description"] = StringTable.GetString("DS_NO_TEMPLATES_FOUND_DESC");
            sendTemplate["EnvelopePageInfo"] = "";
            sendTemplate["ID"] = "-2";
            sendTemplate["DefaultSubject"] = "";
            sendTemplate["DefaultText"] = "";
            List<Dictionary<string, object>> sendTemplateRoles = new List<Dictionary<string, object>>();
            sendTemplate["Roles"] = sendTemplateRoles;
            return sendTemplate;
        }

        /// <summary>
        /// Placeholder with ID "-3" for when no template is chosen; unlike the other two
        /// placeholders it sets no Name key, and all of its texts are empty.
        /// </summary>
        public static Dictionary<string, object> getNotSelectTemplateDefinition()
        {
            Dictionary<string, object> sendTemplate = new Dictionary<string, object>();
            sendTemplate["Description"] = "";
            sendTemplate["EnvelopePageInfo"] = "";
            sendTemplate["ID"] = "-3";
            sendTemplate["DefaultSubject"] = "";
            sendTemplate["DefaultText"] = "";
            List<Dictionary<string, object>> sendTemplateRoles = new List<Dictionary<string, object>>();
            sendTemplate["Roles"] = sendTemplateRoles;
            return sendTemplate;
        }

        /// <summary>
        /// Placeholder with ID "-1" for free-form sending, with localized default subject and text
        /// and a single role whose name, email and order are empty.
        /// </summary>
        public static Dictionary<string, object> getNoTemplateDefinition()
        {
            Dictionary<string, object> sendTemplate = new Dictionary<string, object>();
            sendTemplate["Name"] = StringTable.GetString("DS_NO_TEMPLATE_FREE_FORM");
            sendTemplate["Description"] = StringTable.GetString("DS_NO_TEMPLATE_FREE_FORM_DESC");
            sendTemplate["EnvelopePageInfo"] = "";
            sendTemplate["ID"] = "-1";

            sendTemplate["DefaultSubject"] = StringTable.GetString("DS_NO_TEMPLATE_FREE_FORM_DEFAULT_SUBJECT");
            sendTemplate["DefaultText"] = StringTable.GetString("DS_NO_TEMPLATE_FREE_FORM_DEFAULT_TEXT");
            List<Dictionary<string, object>> sendTemplateRoles = new List<Dictionary<string, object>>();
            sendTemplate["Roles"] = sendTemplateRoles;

            Dictionary<string, object> role = new Dictionary<string, object>();
            role["RoleName"] = StringTable.GetString("DS_RECIPIENT");
            role["UserName"] = "";
            role["SignerName"] = "";
            role["Email"] = "";
            role["Order"] = "";
            // Type is stored as the enum name string, the same form real template roles use;
            // unlike those roles, this one gets no Optional key.
            role["Type"] = Enum.GetName(typeof(DocusignIntegration.DocuSignAPI.RecipientTypeCode), DocusignIntegration.DocuSignAPI.RecipientTypeCode.Signer);
            sendTemplateRoles.Add(role);

            return sendTemplate;
        }


        public static Dictionary<string, object> GetDSTemplateInfoById(DocusignIntegration.DSProxy proxy, string templateID)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // The three sentinel IDs return before any proxy call, so they never reach DocuSign;
            // any other value is treated as a template GUID.
            if (templateID.Equals("-1"))
            {
                return getNoTemplateDefinition();
            }
            else if (templateID.Equals("-2"))
            {
                return getNoTemplatesFoundDefinition();
            }
            else if (templateID.Equals("-3"))
            {
                return getNotSelectTemplateDefinition();
            }

            try
            {
                DocusignIntegration.DocuSignAPI.EnvelopeTemplate retrievedTemplate = proxy.GetDocuSignTemplateByGUID(templateID.ToString());
                DocusignIntegration.DocuSignAPI.EnvelopeTemplateDefinition retrievedTemplateDef = retrievedTemplate.EnvelopeTemplateDefinition;
                data["Name"] = retrievedTemplateDef.Name;
                data["Description"] = retrievedTemplateDef.TemplateDescription;
                data["EnvelopePageInfo"] = DocusignIntegration.DSProxyInfo.GetEnvelopePageInfoString(retrievedTemplate);
                data["ID"] = retrievedTemplateDef.TemplateID;
                data["DefaultSubject"] = retrievedTemplate.Envelope.Subject;
                data["DefaultText"] = retrievedTemplate.Envelope.EmailBlurb;

                List<Dictionary<string, object>> roles = new List<Dictionary<string, object>>();
                data["Roles"] = roles;
                DocusignIntegration.DocuSignAPI.Recipient[] retrievedRoles = retrievedTemplate.Envelope.Recipients;
                // Starts at int.MaxValue so that, when no role has a discretionary type, no
                // routing order can reach the threshold and no role is marked optional.
                int firstDiscretionaryRoleOrder = int.MaxValue;
                // A template with no recipients yields an empty Roles list with no Optional flags.
                if (retrievedRoles != null)
                {
                    foreach (DocusignIntegration.DocuSignAPI.Recipient retrievedRole in retrievedRoles)
                    {
                        Dictionary<string, object> role = new Dictionary<string, object>();
                        role["RoleName"] = retrievedRole.RoleName;
                        role["UserName"] = retrievedRole.UserName;
                        role["SignerName"] = retrievedRole.SignerName;
                        role["Email"] = retrievedRole.Email;
                        role["Order"] = retrievedRole.RoutingOrder;
                        role["Type"] = Enum.GetName(typeof(DocusignIntegration.DocuSignAPI.RecipientTypeCode), retrievedRole.Type);
                        roles.Add(role);

                        // Tracks the smallest routing order among roles of a discretionary type;
                        // the whole first pass must finish before any role can be judged.
                        if (discretionaryRoles.Contains(retrievedRole.Type) && firstDiscretionaryRoleOrder > retrievedRole.RoutingOrder)
                        {
                            firstDiscretionaryRoleOrder = retrievedRole.RoutingOrder;
                        }
                    }

                    // Example: discretionary-type roles at orders 3 and 5 set the threshold to 3;
                    // a role whose type is not in requiredRoles is optional at order 3 or 4 but
                    // not at order 2, and roles of required types are never optional.
                    foreach (Dictionary<string, object> role in roles)
                    {
                        // Order is unboxed as ushort, so the stored RoutingOrder must be a ushort;
                        // Type is parsed back from the enum name stored above.
                        role["Optional"] = ((ushort) role["Order"] >= firstDiscretionaryRoleOrder &&
                                            !requiredRoles.Contains((DocusignIntegration.DocuSignAPI.RecipientTypeCode)Enum.Parse(typeof(DocusignIntegration.DocuSignAPI.RecipientTypeCode), (string) role["Type"])));
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            // For a real template, the ID comes from the template definition, not from the string
            // that was passed in.
            return data;
        }

        /// <summary>
        /// Reads the stored account e-mail, username and hash; when the hash does not match them
        /// together with the session's trustee SID, all three settings are removed and false is
        /// returned.
        /// </summary>
        public static bool CheckUserAttribute(UserSettings.UserSettings settings, WebAccess.Common.Util.WebAccessSession session)
        {
            string DSEmail = settings["[SETTINGS]DocuSignEmail"];
            string DSUsername = settings["[SETTINGS]DocuSignUsername"];
            string DSHash = settings["[SETTINGS]DocuSignEmailHash"];
            string strTrusteeSID = session.CurrentTrusteeSID;
            if (!HasValidEmailHash(DSEmail, DSUsername, strTrusteeSID, DSHash))
            {
                settings.RemoveAttribute("[SETTINGS]DocuSignEmail");
                settings.RemoveAttribute("[SETTINGS]DocuSignUsername");
                settings.RemoveAttribute("[SETTINGS]DocuSignEmailHash");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The DocuSign account stored in the user's settings is kept only when its hash shows this
        /// server stored it for that user; otherwise it is removed and false returned.
        /// </summary>
        public static bool CheckDSUserAttributes(UserSettings.WAUserSettings settings, string trusteeSID)
        {
            // Update runs only after a removal, so a valid account leaves the settings unchanged
            // here.
            if (!HasValidEmailHash(settings.DocuSignEmail, settings.DocuSignUserName, trusteeSID, settings.DocuSignEmailHash))
            {
                settings.RemoveAttribute("[SETTINGS]DocuSignEmail");
                settings.RemoveAttribute("[SETTINGS]DocuSignUserName");
                settings.RemoveAttribute("[SETTINGS]DocuSignEmailHash");
                settings.Update();
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function validates a DocuSign email hash and returns true if the hash is valid (was generated by the web access server itself).
        /// </summary>
        /// <param name="email"></param>
        /// <param name="username"></param>
        /// <param name="trusteeSID"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static bool HasValidEmailHash(string email, string username, string trusteeSID, string hash)
        {
            string concat = email + username + trusteeSID;
            return StringUtil.VerifyMD5(concat, hash);
        }

        public static bool IsValidForDocuSign(ILFEntry entry, bool shouldThrow = true)
        {
            LFDocument doc = null;
            // A shortcut is judged as the entry it points to.
            if (entry.EntryType == LFEntryType.LFSHORTCUTTYPE)
                entry = ((ILFShortcut)entry).EntryReferenced;
            if (entry.EntryType != LFEntryType.LFDOCUMENTTYPE)
            {
                // shouldThrow chooses between a localized exception naming the entry and a plain
                // false return.
                if (shouldThrow)
                {
                    throw new Exception(String.Format(StringTable.GetString("DS_ONLY_DOCUMENTS_ERROR_MESSAGE"), entry.Name));
                }
                else
                {
                    return false;
                }
            }
            doc = entry as LFDocument;
            string extension = doc.ElectFile.Extension;

            IConfiguration config = Configuration.GetConfiguration();
            // Contains uses default string equality, so the extension must match a configured
            // value exactly, including case.
            string[] validExtensions = (string[])config.DocuSignConversionSettings.SupportedExtensions.Clone();
            if (!validExtensions.Contains(extension))
            {
                // An unsupported extension is still accepted when the document has image pages.
                // For example, an unknown extension with 3 image pages returns true, but with 0
                // image pages it fails.
                if (doc.PageStats.ImageCount == 0)
                {
                    if (shouldThrow)
                    {
                        string errMsg = "";
                        // An empty or whitespace extension selects the no-pages message; otherwise
                        // the message names the unsupported extension.
                        if (string.IsNullOrWhiteSpace(extension))
                        {
                            // document has no pages, but no file type could be figured out
                            errMsg = String.Format(StringTable.GetString("DS_NO_PAGES_ERROR_FORMATTER"), entry.Name);
                        }
                        else
                        {
                            // document has no pages, but is a file type that we don't accept
                            errMsg = String.Format(StringTable.GetString("DS_EXT_NOT_SUPPORTED_FORMATTER"), entry.Name, extension);
                        }
                        throw new Exception(errMsg);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static string BuildDataListHTML(List<string> sourceList, string id)
        {
            // The option elements are placed inside a select within the datalist.
            string template = "<datalist id=\"{0}\"><select>{1}</select></datalist>";
            string optionTemplate = "<option value=\"{0}\" />";
            List<string> optionHTMLs = new List<string>();
            foreach (var source in sourceList)
            {
                // Each value is HTML-encoded before it goes into the value attribute; an empty
                // list gives an empty select, and duplicate values stay as separate options.
                optionHTMLs.Add(string.Format(optionTemplate, HttpUtility.HtmlEncode(source)));
            }
            // The id is encoded as well, because it is inserted into an attribute.
            string finalHTML = string.Format(template, HttpUtility.HtmlEncode(id), string.Join("", optionHTMLs.ToArray()));
            return finalHTML;
        }
    }
}
