/*
 * Provides a dialog in which the user picks supplemental fields from all template fields of one
 * repository. On the server, CreateChildControls loads the field definitions once per instance. At
 * pre-render they are serialized into a startup script that builds a client object named after
 * ClientID. Client code calls set_selected to initialise the field selector inside the scrolling
 * panel and get_selected to read back the stored result.
 */
using System;
using System.Collections.Generic;

using System.Web.UI.WebControls;
using System.Web.Script.Serialization;


using Obnevio.WebAccess.Common;

using Obnevio.WebAccess.Resources;

using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    class SupplementalFieldsDialog : DialogControl
    {
        public SupplementalFieldsDialog()
        {
            this.Width = 200;
            this.OKFunc = "SFD_OK";
            this.CancelFunc = "SFD_Close";
            this.CloseFunc = "SFD_Close";

            Content = (Panel)CreateServerControl(
                @"<asp:Panel ID=""p"" style=""height: 300px; overflow: scroll;"" runat=""server"" />");

            this.Controls.Add(Content);
        }

        protected override bool ShowHelp
        {
            get { return false; }
        }

        Panel Content;

        string m_repositoryName;
        public string RepositoryName
        {
            get { return m_repositoryName; }
            set { m_repositoryName = value;}
        }

        List<FieldDefinition> m_fieldDefs;

        /// <summary>
        /// Any failure, such as a missing session connection or an unknown repository, is
        /// swallowed. The list keeps whatever fields were added before the error, possibly none,
        /// and the client still receives a valid array.
        /// </summary>
        private void BuildList()
        {
            m_fieldDefs = new List<FieldDefinition>();
            try
            {
                ConnectionManager cmgr = ConnectionManager.GetConnectionManager(this.Page.Session);
                LFDatabase db = cmgr.GetRepositoryByName(RepositoryName, false);
                foreach (LFTemplateField f in db.GetAllTemplateFields())
                {
                    FieldDefinition fieldDef = new FieldDefinition(f);
                    m_fieldDefs.Add(fieldDef);
                }
            }
            catch (System.Exception )
            {
            }
        }

        protected override void CreateDialogControls(System.Web.UI.Control dialogContent)
        {
            base.CreateDialogControls(dialogContent);
            dialogContent.Controls.Add(Content);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // The null check makes loading happen once. After a failed load the list is empty
            // rather than null, so the load is not retried.
            if(m_fieldDefs == null)
                BuildList();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registration is keyed by this type and "js". A second registration with the same
            // type and key on one page is ignored.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(),"js",BuildJavascript(),true);
        }

        private string BuildJavascript()
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            // RepositoryName is JSON-serialized, with null sent as an empty string. The callback
            // closes over the object, so the selector's result lands in _result, which
            // get_selected returns; it stays undefined until the callback runs. The global holds
            // null until dojo's load handler runs _Init. SFD_OK calls buttonOKClicked before
            // closing the dialog.
            return @"

var " + ClientID + @" = null;

function " + ClientID + @"_Init(){

" + ClientID + @" = 
{
    supplementalFieldSelector: new Obnevio.FieldSelector(),

    set_selected: function(templateFields, supplementalFields)
    {
        var initObj = {repositoryName: " + jss.Serialize(RepositoryName ?? string.Empty) + @",
            containerId: '" + Content.ClientID + @"',
            templateFieldIDArray: templateFields,
            supplementalFieldIDArray: supplementalFields,
            fieldDefinitionArray: " + jss.Serialize(m_fieldDefs.ToArray()) + @",
            resultCallback: this._makeResultCallback()
        };
        this.supplementalFieldSelector.init(initObj);
        this.supplementalFieldSelector.renderSupplementalFields();
        this.supplementalFieldSelector.setFieldStatus();
    },

    get_selected: function()
    {
        return this._result;
    },

    _makeResultCallback: function()
    {
        var thisObj = this;
        function callback(result) {
            thisObj._result = result;
        }
        return callback;
    }
};

}

dojo.addOnLoad(" + ClientID + @"_Init);

function SFD_Close()
{
    " + DialogID + @".close();
}

function SFD_OK()
{
    " + ClientID + @".supplementalFieldSelector.buttonOKClicked({}, {});
    SFD_Close();
}

";
        }
    }
}
