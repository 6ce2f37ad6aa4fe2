/*
 * Supplies the title key and the description text for a simple confirmation dialog. Both come from
 * query-string parameters: t is used directly as the title key, and d is a string-table key whose
 * text is HTML-encoded and exposed through Description.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System.Web.UI.HtmlControls;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common.UtilControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class SimpleConfirm : AngularDialog
    {
        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string title = Request.QueryString["t"];
                string escapedDescriptionKey = Request.QueryString["d"];

                // A missing or empty t becomes an empty title key.
                Master.TitleKey = string.IsNullOrEmpty(title) ? string.Empty : title;
                // A missing d is looked up as an empty key. Encoding turns characters such as <
                // and & into entities, so "a < b" is sent as "a &lt; b" and renders as plain text.
                m_description = Server.HtmlEncode(StringTable.GetString(
                            string.IsNullOrEmpty(escapedDescriptionKey) ? string.Empty : escapedDescriptionKey));
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        /// <summary>
        /// Description returns an empty string until OnLoad assigns the encoded text.
        /// </summary>
        private string m_description = "";
        public string Description { get { return m_description; } }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
