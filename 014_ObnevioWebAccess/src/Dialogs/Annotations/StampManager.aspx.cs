/*
 * Sets up the stamp annotation dialog. It picks the layout side and its opposite from the string
 * table's text direction, then gives the Angular master page its help topic and title key before
 * the base load runs.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Annotations
{
    public class StampManager : AngularDialog
    {
        protected string hDirection;
        protected string opposite_hDirection;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Any direction value other than exactly "rtl", including an empty one, gives the
                // left-to-right layout.
                if (StringTable.GetString("_DIRECTION") == "rtl")
                {
                    hDirection = "right";
                    opposite_hDirection = "left";
                }
                else
                {
                    hDirection = "left";
                    opposite_hDirection = "right";
                }
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Image%20Annotations.htm");
                Master.TitleKey = "STAMPS";
                base.OnLoad(e);

            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
