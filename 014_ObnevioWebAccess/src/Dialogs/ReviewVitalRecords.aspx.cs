/*
 * Builds the data for a review dialog from a comma-separated list of entry ids in the request.
 * OnLoad opens each id in the named repository and reads two things: the review cycle or interval
 * of the record's parent record folder, and the record's last review date. It folds these into
 * running values seeded by the first id, then picks one review type and description. A last review
 * date is shown only when every record agrees, and the result goes to the master page as
 * DialogData.
 */
using System;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class ReviewVitalRecords : AngularDialog
    {
        #region Private Data Members

        private Common.WARepository m_repo = null;

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "REVIEW_VITAL_RECORDS"; // "Review Vital Records";
                base.OnLoad(e);
                // This must be set before Repository is first read on the next line, because
                // Repository looks up its helper by this name once and caches it.
                this.RepositoryName = Request["r"];
                // Ids are comma-separated, so "12,40" gives two loop passes; a request without
                // "ids" throws here, and the catch below logs and rethrows.
                string[] idStrArray = Request["ids"].Split(new char[] { ',' });
                RepositoryAccess.ISessionLocale sessionLocale = this.Repository.SessionAdapter.GetSessionLocale();

                string reviewCycleCode = null;

                bool reviewCycleExists = false;
                bool reviewIntervalExists = false;

                int reviewInterval = -1;
                Obnevio.RepositoryAccess.Records.ReviewIntervalUnit reviewIntervalUnit = Obnevio.RepositoryAccess.Records.ReviewIntervalUnit.None;

                bool multipleReviewInterval = false;
                bool multipleReviewCycle = false;
                bool lastReviewDateExists = false; //the currently selected item has lastReviewDate
                bool multipleReviewLastDate = false; //we have to multiple selected items with at least one has review date and one doesn't
                DateTime lastReviewDate = DateTime.MinValue;
                // Starts as conflicted and is cleared only when the first record has a last review
                // date, so later comparisons can only set it back to true.
                bool isReviewedConflicted = true;

                for (int i = 0; i < idStrArray.Length; i++)
                {
                    int id = -1;
                    Int32.TryParse(idStrArray[i], out id);
                    if (id != -1)
                        EntryID = id;
                    // Each entry is opened read-only, and shortcuts are followed to their target.
                    RepositoryAccess.EntryInfo entryInfo = Repository.OpenEntries.GetEntry(EntryID, Common.Util.OpenOption.ReadOnly,
                        Common.Util.ShortcutOption.Follow);
                    RepositoryAccess.Records.RecordProperties recordProperties = null;
                    RepositoryAccess.DocumentInfo documentInfo = null;
                    // The cast is reached only for document entries. Any entry that is not a
                    // record document ends OnLoad at once, so no DialogData is set.
                    if (entryInfo.EntryType == RepositoryAccess.EntryType.Document && (entryInfo as RepositoryAccess.DocumentInfo).IsRecord)
                    {
                        documentInfo = (RepositoryAccess.DocumentInfo )entryInfo;
                        recordProperties = documentInfo.GetRecordProperties();
                    }
                    else
                        return;
                    // Review settings come from the record's parent record folder, not from the
                    // record itself.
                    RepositoryAccess.Records.RecordFolderProperties parentRecordFolderProperties = recordProperties.GetRecordFolderInfo().GetRFProperties();


                    //get review settings
                    RepositoryAccess.Records.CalendarCycleInfo reviewCycle = parentRecordFolderProperties.GetReviewCycle();

                    bool tmpReviewCycleExists = false;
                    bool tmpReviewIntervalExists = false;

                    string tmpReviewCycleCode = null;
                    int tmpReviewInterval = -1;
                    Obnevio.RepositoryAccess.Records.ReviewIntervalUnit tmpReviewIntervalUnit = Obnevio.RepositoryAccess.Records.ReviewIntervalUnit.None;

                    // A folder's review cycle wins over its review interval; the interval counts
                    // only when no cycle is set and its unit is not None.
                    if (reviewCycle != null)
                    {
                        // A cycle with code Q and description Quarterly gives "Q (Quarterly)", the
                        // text compared across records and shown.
                        tmpReviewCycleCode = string.Format("{0} ({1})", reviewCycle.Code, reviewCycle.Description);
                        tmpReviewCycleExists = true;
                        reviewCycleExists = true;
                    }
                    else if (parentRecordFolderProperties.ReviewIntervalUnit != Obnevio.RepositoryAccess.Records.ReviewIntervalUnit.None)
                    {
                        tmpReviewInterval = parentRecordFolderProperties.ReviewInterval;
                        tmpReviewIntervalUnit = parentRecordFolderProperties.ReviewIntervalUnit;
                        tmpReviewIntervalExists = true;
                        reviewIntervalExists = true;
                    }

                    //get review dates
                    DateTime tmpLastReviewDate = recordProperties.LastReviewDate;
                    bool tmpLastReviewDateExists = false;
                    // DateTime.MinValue marks a record with no last review date.
                    if (tmpLastReviewDate != DateTime.MinValue)
                        tmpLastReviewDateExists = true;

                    //combine totals together
                    if (i == 0)
                    {
                        // The first record seeds the running values that every later record is
                        // compared against.
                        if (tmpReviewCycleExists)
                            reviewCycleCode = tmpReviewCycleCode;
                        else if (tmpReviewIntervalExists)
                        {
                            reviewInterval = tmpReviewInterval;
                            reviewIntervalUnit = tmpReviewIntervalUnit;
                        }
                        if (tmpLastReviewDateExists)
                        {
                            lastReviewDateExists = true;
                            lastReviewDate = tmpLastReviewDate;
                            isReviewedConflicted = false;
                        }
                    }
                    else
                    {
                        // Each cycle is compared with the first record's code, not the previous
                        // one: cycles A, A, B set the flag on the third record. Once the flag is
                        // set, the check is skipped.
                        if (!multipleReviewCycle && tmpReviewCycleExists)
                        {
                            if (String.Compare(reviewCycleCode, tmpReviewCycleCode) != 0)
                                multipleReviewCycle = true;
                        }

                        if (!multipleReviewInterval && tmpReviewIntervalExists)
                        {
                            // If the first record used a cycle, the seed stays -1 and None, so any
                            // later interval sets this flag; the cycle-plus-interval mix is caught
                            // first below anyway.
                            if (reviewInterval != tmpReviewInterval ||
                                reviewIntervalUnit != tmpReviewIntervalUnit)
                                multipleReviewInterval = true;
                        }
                        // Flags a mix of records with and without a last review date, measured
                        // against the first record.
                        if (!multipleReviewLastDate && tmpLastReviewDateExists != lastReviewDateExists)
                        {
                            isReviewedConflicted = true;
                            multipleReviewLastDate = true;
                        }
                        // Two dated items with different dates count as conflicted, but
                        // multipleReviewLastDate stays false. This hides the date and is sent as a
                        // conflict.
                        if (!isReviewedConflicted && lastReviewDate != tmpLastReviewDate)
                        {
                            isReviewedConflicted = true;
                        }
                    }

                    // Each document is disposed before the next id is opened.
                    documentInfo.Dispose();
                }

                DialogData dialogData = new DialogData();

                // A mix of cycles and intervals is reported as mixed cycles. The branches run in
                // priority order, and if no record has either, reviewType and reviewDescription
                // stay null.
                if (reviewCycleExists & reviewIntervalExists)
                {
                    dialogData.reviewType = StringTable.GetString("REVIEW_CYCLE");
                    dialogData.reviewDescription = StringTable.GetString("MIXED_CYCLES");
                }
                else if (multipleReviewCycle)
                {
                    dialogData.reviewType = StringTable.GetString("REVIEW_CYCLE");
                    dialogData.reviewDescription = StringTable.GetString("MIXED_CYCLES");
                }
                else if (multipleReviewInterval)
                {
                    dialogData.reviewType = StringTable.GetString("REVIEW_INTERVAL");
                    dialogData.reviewDescription = StringTable.GetString("MIXED_REVIEW_INTERVALS");
                }
                else if (reviewCycleExists)
                {
                    dialogData.reviewType = StringTable.GetString("REVIEW_CYCLE");
                    dialogData.reviewDescription = reviewCycleCode;
                }
                else if (reviewIntervalExists)
                {
                    dialogData.reviewType = StringTable.GetString("REVIEW_INTERVAL");
                    // The unit's enum name is used as the string table key, so an interval of 6
                    // whose unit text is Month yields "6 Month(s)".
                    dialogData.reviewDescription = reviewInterval + " "+ StringTable.GetString(reviewIntervalUnit.ToString()) + "(s)";
                }

                // Reached only when every record has a last review date and all the dates are
                // equal.
                if (lastReviewDateExists && !isReviewedConflicted && !multipleReviewLastDate)
                {
                    // Only the text before the first space of the formatted value is kept.
                    var dateParts = Obnevio.WebAccess.Common.Util.DateTimeUtil.DateTimeToNiceString(lastReviewDate, sessionLocale).Split(' ');

                    dialogData.lastReviewDate = dateParts[0];
                }
                // Both the has-date/no-date mismatch and differing dates are sent as a conflict.
                dialogData.isReviewedConflicted = multipleReviewLastDate || (lastReviewDateExists && isReviewedConflicted);
                
                Master.DialogData = dialogData;
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Looked up once from the session and RepositoryName, then reused for the rest of the
        /// request.
        /// </summary>
        protected Common.WARepository Repository
        {
            get
            {
                if (m_repo == null)
                {
                    m_repo = Common.ConnectionManager.GetRepositoryHelper(this.WASession, this.RepositoryName);
                }
            return m_repo;
            }
        }
        public string RepositoryName { get; set; }
        public int EntryID { get; set; }
        public int RecordFolderID { get; set; }
        public int RecordSeriesID { get; set; }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
        /// <summary>
        /// Carries the values chosen in OnLoad to the master page; fields not set stay null or
        /// false.
        /// </summary>
        private class DialogData
        {
            public string reviewType;
            public string reviewDescription;
            public string lastReviewDate;
            public bool isReviewedConflicted;
        }
        #endregion
    }
}
