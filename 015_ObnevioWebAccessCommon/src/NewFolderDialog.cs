/*
 * Provides a modal dialog that asks for a folder name and hands it back to client script. The
 * constructor wires the dialog's buttons to fixed client function names, and OnInit creates the
 * text box prefilled with a localized default name. CreateDialogControls places the prompt and the
 * text box, and OnPreRender adds the script that defines those functions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess.Common
{
    internal class NewFolderDialog : DialogControl
    {
        public NewFolderDialog()
        {
            // These names must match the functions that WriteScript defines. The close box uses
            // the same handler as Cancel.
            this.OKFunc = "OKNewFolder";
            this.CancelFunc = "CancelNewFolder";
            this.CloseFunc = "CancelNewFolder";
            this.Title = Obnevio.WebAccess.Resources.StringTable.GetString("NEW_FOLDER");
            this.Width = 421;
            this.Height = 150;
            this.ShowButtons = true;
            this.ShowCancel = true;
        }

        protected override void OnInit(EventArgs e)
        {
            CreateMembers();
        }

        protected override bool ShowHelp
        {
            get { return false; }
        }

        /// <summary>
        /// This default name is used both as the text box's initial text and as the value the
        /// script restores after OK or Cancel.
        /// </summary>
        TextBox NewFolderTextBox;
        private string defaultFolderName = Obnevio.WebAccess.Resources.StringTable.GetString("NEW_FOLDER");
        private void CreateMembers()
        {
            // The default name is written into the Text attribute of the markup, so the box opens
            // already filled in.
            NewFolderTextBox = (TextBox)CreateServerControl(
                            @"<asp:TextBox runat=""server"" id=""NewFolderTextBox"" style=""width:240px;margin-left:10px;"" Text=""" + defaultFolderName + @""" />");
        }

        protected override void CreateDialogControls(Control Container)
        {
            AppendHtml(
                Container,
    
            @"<div style=""margin:5px;left:0px;top:25px;"" >
            " + Obnevio.WebAccess.Resources.StringTable.GetString("FOLDER_NAME_PROMPT"));

            Container.Controls.Add(NewFolderTextBox);

            AppendHtml(Container,"</div>");
        }
        private void WriteScript()
        {
            // OK passes the typed text as the dialog result, then resets the box to the default so
            // the next opening starts fresh. Cancel only closes and resets. On show, the text is
            // focused and selected, so typing replaces it. Enter (key code 13, or 10) is
            // intercepted and turned into a click on the OK button, whose id is ClientID plus
            // _OKButton.
            this.Controls.Add(new LiteralControl(@"
    <script type=""text/javascript"">

        function OKNewFolder()
        {
            var DialogCur = " + this.CADialog.ClientObjectId + @";
            DialogCur.set_result($get('" + this.NewFolderTextBox.ClientID + @"').value);
            DialogCur.close();
            $get('" + this.NewFolderTextBox.ClientID + @"').value = '" + this.defaultFolderName + @"';
        }

        function CancelNewFolder()
        {
            " + this.CADialog.ClientObjectId + @".close();
            $get('" + this.NewFolderTextBox.ClientID + @"').value = '" + this.defaultFolderName + @"';
        }

        function " + this.ClientID + @"_onShow()
        {
            var input = $get('" + NewFolderTextBox.ClientID + @"');
            input.focus();
            input.select();
            return true;
        }

        function SubmitOnEnter(ev)
        {
            var code = ev.charCode || ev.keyCode;
            if (code == 13 || code == 10)
            {
                ev.stopPropagation();
                ev.preventDefault();
                var okButton = $get('" + this.ClientID + @"_OKButton');
                okButton.click();
                return false;
            }
            return true;
        }

        function " + this.ClientID + @"_SetEnterHandler()
        {
            var input = $get('" + NewFolderTextBox.ClientID + @"');
            $addHandler(input,'keypress',SubmitOnEnter);
        }

        Sys.Application.add_init(" + this.ClientID + @"_SetEnterHandler);

    </script>"));
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WriteScript();
        }
    }
}
