/*
 * Bundles three lists of records-management definitions (cutoff instructions, retention schedules
 * and review cycles) so they can move around as one serializable object.
 */
using System;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    [Serializable]
    public class RecordManagementDefinitions
    {
        public List<CutoffInstructionInfo> CutoffInstructionInfos { get; set; }
        public List<RetentionScheduleInfo> RetentionScheduleInfos { get; set; }
        public List<ReviewCycleInfo> ReviewCycleInfos { get; set; }
    }
}
