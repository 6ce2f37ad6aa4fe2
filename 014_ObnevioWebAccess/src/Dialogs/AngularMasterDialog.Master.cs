/*
 * Master page shared by the Angular dialogs. Content pages set the title, help file, header and
 * footer flags and DialogData during their own Load. ASP.NET runs this page's OnLoad after the
 * content page's Load, so it sees those values and turns them into markup.
 */
using System;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AngularMasterDialog : System.Web.UI.MasterPage
    {
        public bool HideHeader;
        public bool HideFooter;

        /// <summary>
        /// Stored on the TitleString control rather than in a field.
        /// </summary>
        public string TitleKey
        {
            get { return TitleString.Key; }
            set { TitleString.Key = value; }
        }
        public string TitleArguments
        {
            get { return TitleString.Arguments; }
            set { TitleString.Arguments = value; }
        }
        public String HelpFile { get; set; }
        /// <summary>
        /// Any object; it is serialized to JSON only when not null.
        /// </summary>
        public object DialogData { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Note JavaScriptSerializer is MS AjaxExtension's serialization method.  It should serialize the same as Angular's
            // So we should be using the same method as the Angular-Web-Access to be consistent in serialization.
            if (DialogData != null)
                bodyDiv.Attributes["dialog-data"] = Common.StringUtil.AngularEscape(new JavaScriptSerializer().Serialize(DialogData));

            // With no help file the help button is hidden; otherwise its onclick opens the URL,
            // with single quotes escaped so they don't end the script string.
            if (string.IsNullOrEmpty(HelpFile))
            {
                helpButton.Visible = false;
            }
            else
            {
                helpButton.Attributes["onclick"] = string.Format("window.open('{0}')", HelpFile.Replace(@"'", @"\'"));
            }

            // Hiding the header or footer also replaces the body's class.
            if (HideHeader == true)
            {
                headerDiv.Visible = false;
                bodyDiv.Attributes["class"] = "modal-body hideHeader";
            }

            if (HideFooter == true)
            {
                footerDiv.Visible = false;
                bodyDiv.Attributes["class"] = "modal-body hideFooter";
            }
        }
    }
}
