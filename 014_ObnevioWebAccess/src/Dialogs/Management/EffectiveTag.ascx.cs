/*
 * Builds the effective-tags dialog for one security identifier taken from the id request value. It
 * resolves the repository and lets a TravelHelper enumerate the trustee's groups. It then collects
 * effective tags first for the Everyone SID and, unless the trustee is Everyone itself, for the
 * trustee, gathering both into one list sent to the master page as DialogData. Errors are logged
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using LfPortable.Security.Principal;
using System.Security.Principal;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class EffectiveTag : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        #endregion

        #region event handlers
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
                string sid = Request["id"];

                Master.TitleKey = "MANAGEMENT_EFFECTIVE_TAGS_TITLE";

                EffectiveTag.DialogData dialogData = new EffectiveTag.DialogData();

                // With no id the EffectiveTags array is left null and only the title is set.
                if (!string.IsNullOrEmpty(sid))
                {
                    LFSecurityIdentifier securityIdentifier = new LFSecurityIdentifier(sid);
                    TravelHelper travelHelper = new TravelHelper(m_repo);
                    // Runs on the same helper before either traversal.
                    travelHelper.EnumTrusteeGroups(securityIdentifier);

                    List<Obnevio.WebAccess.Common.Management.EffectiveInfo> effectiveTags = new List<EffectiveInfo>();
                    LFSecurityIdentifier everyoneSid = new LFSecurityIdentifier("S-1-1-0");
                    // The same set is passed to both traversals, so whatever the first one records
                    // is visible to the second.
                    HashSet<LFSecurityIdentifier> processed = new HashSet<LFSecurityIdentifier>();
                    travelHelper.TravelEffectiveTags(everyoneSid, effectiveTags, processed);
                    // S-1-1-0 is the well-known Everyone (World) SID; skipping the second call
                    // avoids traversing it twice when the request already names Everyone.
                    if (!securityIdentifier.IsWellKnown(WellKnownSidType.WorldSid))
                    {
                        travelHelper.TravelEffectiveTags(securityIdentifier, effectiveTags, processed);
                    }

                    dialogData.EffectiveTags = effectiveTags.ToArray();
                }

                Master.DialogData = dialogData;
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
                throw;
            }
        }
        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
        #endregion

        [Serializable]
        public class DialogData
        {
            public Obnevio.WebAccess.Common.Management.EffectiveInfo[] EffectiveTags;
        }
    }
}
