using System;

namespace Obnevio.WebAccess.Common
{
    public partial class RMInfo
    {
        /// <summary>
        /// Whether a retroactive retention schedule (one applied to records filed before it) governs
        /// the entry, and its name, as the file plan export writes them. The repository's records
        /// properties name the active and assigned schedules only, so none is set here.
        /// </summary>
        public Boolean HasRetroRetentionSchedule = false;
        public String RetroScheduleName;
    }
}
