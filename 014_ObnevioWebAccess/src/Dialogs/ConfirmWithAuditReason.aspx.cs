/*
 * Builds the data for a confirmation dialog that lists the audit reasons a repository defines for
 * one kind of audited action, and picks the confirmation text to show above them. OnLoad reads the
 * repository name and action type from the request and turns each audit reason into a reason/id
 * pair inside a ConfirmWithAuditReasonData. It then takes the message from one of three sources: a
 * string-table key, a literal message, or a message format filled with an entry's name. Any
 * exception is logged and rethrown.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// A confirm dialog that asks the user for an audit reason for their operation
    /// </summary>
    public partial class ConfirmWithAuditReason : AngularDialog
    {
        //Confirm message that was found in either fm param or looked up via d and set with resourceid param from resource db
        private String m_confirmMessageHtml;

        /// <summary>
        /// Maximum characters for the comments textarea.
        /// </summary>
        public const int TEXTAREA_LIMIT = 800;

        protected LocalizedButton DeleteButton;
        protected LocalizedButton CancelButton;

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = Request.QueryString["t"];

                // The Request indexer looks in the query string, form, cookies and server
                // variables in turn, so r and a may come from a posted form as well as from the
                // URL.
                String rep = Request["r"];
                String actionType = Request["a"];

                var repo = ConnectionManager.GetConnectionManager(this.Page.Session).GetRepositoryByName(rep);
                var dialogData = new ConfirmWithAuditReasonData();

                // Enum.Parse is case-sensitive here and throws when the a parameter is missing or
                // names no AuditEventType member; that exception is logged and rethrown by the
                // catch below.
                var auditReasons = repo.GetAuditReasons((AuditEventType)(Enum.Parse(typeof(AuditEventType), actionType)));
                foreach (var reason in auditReasons)
                {
                    // Each reason becomes a two-key dictionary, for example {"reason": "Routine
                    // review", "id": "7"} for a reason with Id 7; the id is sent as a string.
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d["reason"] = reason.ReasonText;
                    d["id"] = reason.Id.ToString();
                    dialogData.auditReasons.Add(d);
                }

                // The data object is handed to the master before its description is filled in;
                // because it is the same object, the description set further down still reaches
                // the master.
                this.Master.DialogData = dialogData;
                // Priority of the message sources: no fm uses the string-table key d; fm without
                // resolveIdForMessage is used verbatim; fm with resolveIdForMessage is treated as
                // a format string.
                if (String.IsNullOrEmpty(Request.QueryString["fm"]))
                {
                    m_confirmMessageHtml = StringTable.GetString(Request.QueryString["d"]);
                }
                else if (String.IsNullOrEmpty(Request.QueryString["resolveIdForMessage"]))
                {
                    m_confirmMessageHtml = Request.QueryString["fm"];
                }
                else
                {
                    // Int32.Parse throws FormatException for a non-numeric id, which ends up in
                    // the catch.
                    int entryIdResolveMessage = Int32.Parse(Request.QueryString["resolveIdForMessage"]);
                    EntryInfo entryInfo = Entry.GetEntryInfo(entryIdResolveMessage, repo.Session);
                    // For a shortcut, the name put into the message is the target's name, not the
                    // shortcut's own.
                    if (entryInfo.EntryType == EntryType.Shortcut)
                    {
                        entryInfo = Entry.GetShortcutTarget(entryIdResolveMessage, repo.Session);
                    }
                    // The entry name fills placeholder {0}: fm "Delete {0}?" with name "Report"
                    // gives "Delete Report?". Stray braces in fm make string.Format throw.
                    string formattedMessage = string.Format(Request.QueryString["fm"], entryInfo.Name);
                    m_confirmMessageHtml = formattedMessage;
                }
                dialogData.description = m_confirmMessageHtml;
                // The base load runs only after the dialog data and message are ready.
                base.OnLoad(e);
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
