/*
 * Embeds a document viewer served by a separate WebAccess site. On load the control writes two
 * script elements into its only child. The first includes EmbeddableViewer.aspx from
 * WebAccessPath, and the second calls a function on LF.EmbedViewController chosen by which
 * properties are set. DocId takes precedence over AdvancedSearchQuery, which takes precedence over
 * LFQLQuery. All properties are kept in ViewState, so they persist across postbacks.
 */
using System;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using LFSO91Lib;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;
using System.Web.Script.Serialization;
using System.Web.UI.Design;

namespace Obnevio.WebAccess.Controls.EDVControl
{
    #region public class EmbeddableViewer : System.Web.UI.WebControls.WebControl

    /// <summary>
    /// To embed viewer you need to:
    /// 1. Include EmbeddableViewer.dll to web site bin folder
    /// 2. Register the controller, <%@ Register tagPrefix="edv" Namespace="Obnevio.WebAccess.Controls.EDVControl" Assembly="EmbeddableViewer" %>
    /// 3. Add <edv:EmbeddableViewer runat="server" ID="viewer" "..."/>to your page
    /// In advanced search result page, to use search result against embeddable viewer, set AdvancedSearchQuery="sresults"
    /// </summary>
    [DefaultProperty("Text")]
    [Designer(typeof(Obnevio.WebAccess.Controls.EDVControl.EmbeddableViewerDesigner), typeof(IDesigner))]

    [System.Web.UI.ToolboxData("<{0}:EmbeddableViewer runat=server></{0}:EmbeddableViewer>")]
    public class EmbeddableViewer : WebControl
    {
        #region LFCode

        ///<summary>
        /// Script loader
        ///</summary>
        protected LiteralControl m_scriptLoader;
        #endregion

        #region public string RepositoryName {get;set;}

        /// <summary>
        /// The repository where the document(s) is (are) from
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [DefaultValue("")]
        [Category("Data")]
        [Description("The repository where the document(s) is (are) from")]
        public string RepositoryName
        {
            // Empty when unset, in which case an empty repository string is passed to the viewer.
            get
            {
                string value = (string)ViewState["RepositoryName"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["RepositoryName"] = value;
            }
        }
		#endregion

        #region public string DocId {get;set;}

        /// <summary>
        /// The ID number of the desired document
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Data")]
        [Description("The ID number of the desired document")]
        public string DocId
        {
            get
            {
                string value = (string)ViewState["DocId"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["DocId"] = value;
            }
        }
		#endregion

		#region public string WebAccessPath { get;set;}

		/// <summary>
		/// The URL where WebAccess is hosted
		/// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Data")]
        [Description("The URL where WebAccess is hosted")]
		public string WebAccessPath
		{
			// The include path appends "/EmbeddableViewer/EmbeddableViewer.aspx" to this value, so
			// "/wa" gives "/wa/EmbeddableViewer/EmbeddableViewer.aspx".
			get
			{
				string value = (string)ViewState["WebAccessPath"];
				if (value != null)
					return value;
				else
					return string.Empty;
			}

			set
			{
				ViewState["WebAccessPath"] = value;
			}
		}
		#endregion

        #region public string LFQLQuery {get;set;}

        /// <summary>
        /// The search query in LFQL format.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Data")]
        [Description("The search query in LFQL format.")]
        public string LFQLQuery
        {
            get
            {
                string value = (string)ViewState["LFQLQuery"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["LFQLQuery"] = value;
            }
        }
        #endregion

        #region public string AdvancedSearchQuery {get;set;}

        /// <summary>
        /// The search query using Advanced Search syntax
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Data")]
        [Description("The search query using Advanced Search syntax")]
        public string AdvancedSearchQuery
        {
            get
            {
                string value = (string)ViewState["AdvancedSearchQuery"];
                if (value != null)
                    return value;
                else
                    return string.Empty;
            }

            set
            {
                ViewState["AdvancedSearchQuery"] = value;
            }
		}
		#endregion

        /// <summary>
        /// Public constructor
        /// </summary>
        public EmbeddableViewer()
        {
            // script loader
            m_scriptLoader = new LiteralControl();
            // The literal is the only child, and OnLoad fills its text, so it is the whole output
            // inside the control's own tag.
            this.Controls.Add(m_scriptLoader);
        }


        protected override void OnLoad(EventArgs e)
        {
            // Stays empty when none of the three selectors is set.
            string functionCall = string.Empty;
            // Encoding escapes quotes and backslashes, so a value cannot end the double-quoted
            // JavaScript string it is placed in.
            string repositoryArg = HttpUtility.JavaScriptStringEncode(RepositoryName);
            // Width and Height are passed as their Unit text, for example "400px".
            string widthArg = HttpUtility.JavaScriptStringEncode(Width.ToString());
            string heightArg = HttpUtility.JavaScriptStringEncode(Height.ToString());
            // DocId is checked first; the searches are considered only when it is empty.
            if (!string.IsNullOrEmpty(DocId))
            {
                // once a document id is defined, will only launch document
                int docIdNumber;
                string docIdArg;
                // An invariant-culture integer goes into the call as a bare number, as in
                // runViewer("Repo",42,"400px","300px"). Anything else, such as x1, is encoded and
                // quoted as "x1".
                if (int.TryParse(DocId, NumberStyles.Integer, CultureInfo.InvariantCulture, out docIdNumber))
                    docIdArg = DocId;
                else
                    docIdArg = "\"" + HttpUtility.JavaScriptStringEncode(DocId) + "\"";
                functionCall = string.Format("runViewer(\"{0}\",{1},\"{2}\",\"{3}\");", repositoryArg, docIdArg, widthArg, heightArg);
            }
            else if (!string.IsNullOrEmpty(AdvancedSearchQuery))
            {
                // if document id not defined, will launch advanced search result
                functionCall = string.Format("runSearch(\"{0}\",\"{1}\",\"{2}\",\"{3}\");", repositoryArg, HttpUtility.JavaScriptStringEncode(AdvancedSearchQuery), widthArg, heightArg);
            }
			else if (!string.IsNullOrEmpty(LFQLQuery))
			{
				// The same function as the advanced search; the only difference in the call is the
				// extra "lfql" argument.
				functionCall = string.Format("runSearch(\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"lfql\");", repositoryArg, HttpUtility.JavaScriptStringEncode(LFQLQuery), widthArg, heightArg);
			}
			
			// The path is HTML-attribute encoded because it sits inside the src attribute, not
			// inside script.
			string scriptInclude = string.Format(@"<script type=""text/javascript"" src=""{0}/EmbeddableViewer/EmbeddableViewer.aspx""></script>",
				HttpUtility.HtmlAttributeEncode(WebAccessPath));
            // The include comes first, so the included script is loaded before the call to
            // LF.EmbedViewController runs.
            string scriptToLoad = scriptInclude
                + string.Format(@"<script type=""text/javascript"">LF.EmbedViewController.{0}</script>",
                functionCall);

			// Replaces any text from an earlier load, so the output always matches the current
			// property values.
			m_scriptLoader.Text = scriptToLoad;
        }
    }

    #endregion

}
