using System;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    public partial class Listings
    {
        /// <summary>
        /// The views of the records listing (entry id -7), passed in URLs by name ("subview").
        /// </summary>
        public enum RecordsSubview
        {
            /// <summary>Not a records view.</summary>
            None,
            /// <summary>A name that names no view.</summary>
            Initial,
            /// <summary>A records view with nothing chosen yet.</summary>
            Empty,
            Record,
            CutoffFolders,
            Cutoff,
            DispositionFolders,
            Disposition,
            Reviewable,
            Frozen,
            RecordsInUse,
            Attachments
        }

        /// <summary>The view a URL names (case ignored); None for no name, Initial for an unknown one.</summary>
        public static RecordsSubview ParseRecordsSubview(string subview)
        {
            if (string.IsNullOrEmpty(subview))
            {
                return RecordsSubview.None;
            }
            RecordsSubview result;
            if (Enum.TryParse(subview.Trim(), true, out result) && !char.IsDigit(subview.Trim()[0]))
            {
                return result;
            }
            return RecordsSubview.Initial;
        }

        /// <summary>The view's name as URLs carry it.</summary>
        public static string GetRecordsSubviewName(RecordsSubview subview)
        {
            return subview.ToString();
        }

        /// <summary>The view's name as the user reads it (exports and briefcases are named after it).</summary>
        public static string GetRecordsSubviewFriendlyName(RecordsSubview subview)
        {
            switch (subview)
            {
                case RecordsSubview.Cutoff:
                case RecordsSubview.CutoffFolders:
                    return StringTable.GetString("ELIGIBLE_FOR_CUTOFF");
                case RecordsSubview.Disposition:
                case RecordsSubview.DispositionFolders:
                    return StringTable.GetString("CURRENTLY_ELIGIBLE_FOR_DISPOSITION");
                case RecordsSubview.Reviewable:
                    return StringTable.GetString("VITAL_READY_FOR_REVIEW");
                case RecordsSubview.Frozen:
                    return StringTable.GetString("CMD_FROZEN_STATUS");
                case RecordsSubview.RecordsInUse:
                    return StringTable.GetString("DOCUMENTS_IN_USE");
                default:
                    return StringTable.GetString("ALL_RECORDS");
            }
        }
    }
}
