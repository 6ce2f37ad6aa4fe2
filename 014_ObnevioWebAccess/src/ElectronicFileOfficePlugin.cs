/*
 * Back end of the Office plug-in dialog for one electronic document. After the connection check it
 * stores the repository name and login info as JSON in ContextJson and opens the entry read-only,
 * following shortcuts. It then injects the id, repository, file extension, and the op, check-in
 * option and read-only values from the query string into the controller's dialog-data attribute.
 * Exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using System.Web.Services;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess
{
	/// <summary>
	/// Summary description for ElectronicFileOfficePlugin
	/// </summary>
	public class ElectronicFileOfficePlugin : ConnectedPage
	{
        protected ScriptIncluder ScriptIncluderPreReqs;
        protected ScriptIncluder ScriptIncluderElectronicFile;
        protected ScriptIncluder ScriptIncluder1;
        protected HtmlGenericControl ElectronicFileOfficePluginController;

        protected string ContextJson { get; set; }

        protected override void OnLoad(EventArgs e) {
            try {
                base.OnLoad(e);
                int entryId = int.Parse(Request.QueryString["id"]);

                // Login sends the user back to this page with the same query string.
                string dest = $"Login.aspx?destURL={Server.UrlEncode("ElectronicFileOfficePlugin.aspx"+Request.Url.Query)}";
                if (!ConnectionManager.CheckConnected(Context, RepositoryName, dest))
                    return;
                
                var repo = ConnectionManager.GetRepositoryHelper(Page.Session, RepositoryName);
                Dictionary<string, LoginInfo> _loginInfos = ConnectionData.GetLoginInfo(new WARepository[] { repo }, false);

                ContextJson = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(new BrowseContext
                {
                    repository = RepositoryName,
                    loginInfos = _loginInfos,
                });

                // The cast throws InvalidCastException when the entry, after following a shortcut,
                // is not a document; the catch logs and rethrows it.
                DocumentInfo doc =
                    (DocumentInfo)repo.OpenEntries.GetEntry(entryId, Common.Util.OpenOption.ReadOnly, ShortcutOption.FollowShortcut);
                // Absent op and edoccheckinoption values become empty strings rather than null.
                // readOnly is true whenever isReadOnly is present, whatever its value, so
                // isReadOnly=false still gives true.
                InjectData(new PageData {
                    id = entryId,
                    repository = RepositoryName,
                    op = Request.QueryString["op"] ?? string.Empty,
                    extension = doc.Extension,
                    edocCheckInOption=Request.QueryString["edoccheckinoption"] ?? string.Empty,
                    readOnly = Request.QueryString["isReadOnly"] != null
                });
            }
            catch (Exception ex) {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Injects an angular-escaped JSON representation of an Object into the dialog_data element
        /// </summary>
        void InjectData(object o)
        {
            // Nothing is written for null; otherwise the serialized JSON passes through
            // AngularEscape before going into the attribute.
            if(o!=null) {
                ElectronicFileOfficePluginController.Attributes["dialog-data"] =
                    StringUtil.AngularEscape((new System.Web.Script.Serialization.JavaScriptSerializer()).Serialize(o));
            }
        }

        private class PageData
        {
            public int id { get; set; }
            public string repository { get; set; }
            public string op { get; set; }
            public string extension { get; set; }
            public string edocCheckInOption { get; set; }
            public bool readOnly { get; set; }
        }

        private class BrowseContext
        {
            public string repository;
            public Dictionary<string, LoginInfo> loginInfos;
        }
    }
}
