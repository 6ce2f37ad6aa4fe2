/*
 * Prepares the Add Tag dialog, which also serves as the tag properties editor. OnLoad resolves the
 * repository from "repo" and reads "edit" and "tagId". It either loads an existing tag with its
 * assigned trustees or builds a new tag with default watermark settings and an empty language
 * list. The result goes to the master dialog as DialogData, and any error is logged and rethrown.
 */
using System;
using System.Security;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// The code-behind class for the Add Tag dialog.
    /// </summary>
    public class AddTag : Obnevio.WebAccess.AngularDialog
    {
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                this.RepositoryName = Request["repo"];
                this.m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(this.RepositoryName, false);
                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                // -1 is the fallback when "tagId" is absent and stands for no existing tag.
                int intTagId = StringUtil.GetIntValue(Request["tagId"], -1);

                // Title for a new tag; it is replaced with the properties title when an existing
                // tag is loaded.
                Master.TitleKey = "MANAGEMENT_ADD_TAG";

                DialogData dialogData = new DialogData();

                // Editing needs both the edit flag and a tag id; edit=true alone falls through to
                // building a new tag.
                if (edit && intTagId != -1)
                {
                    ITag t = WebAccess.Common.Management.MetadataManagementHelper.GetTag(this.m_repo);
                    dialogData.Tag = t.GetTagById(intTagId);
                    // Trustees are looked up by the id as a string, and stay null for a new tag.
                    dialogData.Trustees = t.GetAssignedTrustees(intTagId.ToString());
                    // A loaded tag may have a null language list. It is replaced with an empty
                    // array so the client always receives an array.
                    if (dialogData.Tag.property.languages == null)
                    {
                        dialogData.Tag.property.languages = new WebFieldPropertyPair[0];
                    }

                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    dialogData.Tag = new WebTag();
                    // A new tag's watermark starts at XPosition 1 and YPosition 1, rotated 45,
                    // with PercentSize 50 and Intensity 50.
                    dialogData.Tag.Watermark = new WebWatermark();
                    dialogData.Tag.Watermark.XPosition = 1;
                    dialogData.Tag.Watermark.YPosition = 1;
                    dialogData.Tag.Watermark.RotationAngle = 45;
                    dialogData.Tag.Watermark.PercentSize = 50;
                    dialogData.Tag.Watermark.Intensity = 50;
                    dialogData.Tag.property = new WebFieldProperty();
                    dialogData.Tag.property.languages = new WebFieldPropertyPair[0];
                }

                Master.DialogData = dialogData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// The Master dialog associated with this page.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        /// <summary>
        /// An object that goes inside the dialogData JSON object that's passed into the client side for use.
        /// In this case, contains the WebTag object as well as trustee information.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            public WebTag Tag;
            /// <summary>
            /// Trustees assigned to the tag being edited; null when adding.
            /// </summary>
            public AccessControlTrusee[] Trustees;
        }
    }
}
