/*
 * Back end of the check-out dialog for the one document given by the id query value. After making
 * sure the session is connected to the repository, it reads the document's effective rights and
 * lock column. It then writes a JSON object into the dialog-data attribute of the controller
 * element, reporting whether the document is already checked out and whether the user may check it
 * out. Any exception is logged and rethrown.
 */
using System;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using LfIcon = Obnevio.WebAccess.Common.EntryHelper;

namespace Obnevio.WebAccess
{
    public class ElectricalFileCheckOut : ConnectedPage
    {
        protected HtmlGenericControl ElectronicFileCheckOutController;
        protected HtmlGenericControl MsgOpWarning;

        protected override void OnLoad(EventArgs e)
        {
            try {
                base.OnLoad(e);
                // int.Parse throws on a missing or non-numeric id; the catch below logs it and
                // rethrows.
                int entryId = int.Parse(Request.QueryString["id"]);
                string repoName = RepositoryName;

                // Returns to this page after login, keeping the original query.
                string dest = $"Login.aspx?destURL={Server.UrlEncode("ElectricalFileCheckOut.aspx"+Request.Url.Query)}";
                // When the check fails the page stops here and no dialog data is injected.
                if (!ConnectionManager.CheckConnected(Context, repoName, dest))
                    return;

                var repo = ConnectionManager.GetRepositoryHelper(Page.Session, repoName);

                // PostBack for resubmitting edoc document
                MsgOpWarning.Visible = !string.IsNullOrEmpty(Request.QueryString["msgwarning"]);

                using (var documentInfo = Document.GetDocumentInfo(entryId, repo.Session)) {
                    //check rights 0000 0110
                    var effectiveRights = documentInfo.GetEffectiveRights();
                    // True only if both Read and Write are granted.
                    var checkOutRights = (effectiveRights & (AccessRequest.Read | AccessRequest.Write)) == (AccessRequest.Read | AccessRequest.Write);
                    var els = new EntryListingSettings();
                    els.AddColumn(SystemColumn.Name);
                    els.AddColumn(SystemColumn.EntryInfoEntryLocked);
                    using (var listing = new SingleEntryListing(entryId, els, repo.Session)) {
                        // A non-empty lock value withdraws the right even when Read and Write are
                        // granted. A null value does the same, since a null string is not equal to
                        // "".
                        if ((string) listing.GetDatum(1, SystemColumn.EntryInfoEntryLocked) != "") { checkOutRights = false; }
                        InjectData(new PageData {
                            id = entryId,
                            repository = repoName,
                            checkedOut = documentInfo.IsPersistentlyLocked,
                            checkOutRight = checkOutRights,
                            entryName = documentInfo.Name,
                            entryPath = documentInfo.Path,
                            iconPath = LfIcon.GetIconPathFromEntry(repo, documentInfo.Id),
                        });
                    }
                }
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
            // A null object leaves the attribute unset; otherwise the JSON is run through
            // AngularEscape before it goes into the attribute.
            if (o != null) {
                ElectronicFileCheckOutController.Attributes["dialog-data"] =
                    StringUtil.AngularEscape((new System.Web.Script.Serialization.JavaScriptSerializer()).Serialize(o));
            }
        }
        /// <summary>
        /// Property names are serialized as written, so these lower-case names are the keys the
        /// dialog script receives.
        /// </summary>
        private class PageData
        {
            public int id { get; set; }
            public string repository { get; set; }
            public bool checkedOut { get; set; }
            public bool checkOutRight { get; set; }
            public string entryName { get; set; }
            public string entryPath { get; set; }
            public string iconPath { get; set; }
        }
    }
}
