/*
 * Prepares the add-or-edit event dialog. The repository comes from the repo query value. For edits
 * an existing event is loaded by id; otherwise a fresh WebEvent is used. When editing, the title
 * key switches to the properties title.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AddEvent : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            public WebEvent Event;
        }
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                bool isEdit = Common.StringUtil.GetBooleanValue(Request["edit"], false);
                int strEvtID = -1;
                // TryParse overwrites the -1 start value and writes 0 when id is missing or
                // unparsable, so edit=true with such an id loads event 0.
                Int32.TryParse(Request["id"], out strEvtID);
                Master.TitleKey = "MANAGEMENT_ADD_EVENT";
                DialogData dialogData = new DialogData();

                if (isEdit && strEvtID > -1)
                {
                    IEvent repositoryEvtHandler = MetadataManagementHelper.GetEvent(m_repo);
                    dialogData.Event = repositoryEvtHandler.GetEventById(strEvtID);
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    // A new, empty WebEvent; unlike the edit path, no repository call is made.
                    dialogData.Event = new WebEvent();
                }

                Master.DialogData = dialogData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
