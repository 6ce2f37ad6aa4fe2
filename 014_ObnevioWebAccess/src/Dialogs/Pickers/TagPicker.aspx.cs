/*
 * Fetches every tag definition for the repository id in the r query value through the metadata
 * service. The definitions go into the dialog data as TagsInfo.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
    /// <summary>
    ///  SELECT_TAGS
    /// </summary>
    public partial class TagPicker : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                IDictionary<string, object> serializedDialogData = new Dictionary<string, object>();
                string strRepoId = Request["r"];

                // will compute serialized dialogData and load it into the client-side model

                TagDefinition[] allTags = WebAccessServices.HttpHandlers.MetadataService.GetAllTagDefinitionsHelper(WebAccessSession.GetSessionObject(Page.Session), strRepoId);

                serializedDialogData["TagsInfo"] = allTags;

                // TitleKey is given the string StringTable returns for TAGS rather than the key
                // itself.
                Master.TitleKey = StringTable.GetString("TAGS");
                Master.DialogData = serializedDialogData;
                // base.OnLoad runs only after the title and data are set.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
