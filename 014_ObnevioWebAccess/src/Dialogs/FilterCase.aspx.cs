/*
 * Runs the base dialog load, then sets the title key to FILTER_CASES, with no exception handling.
 */
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class FilterCase : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set title
            Master.TitleKey = "FILTER_CASES";
        }
    }
}
