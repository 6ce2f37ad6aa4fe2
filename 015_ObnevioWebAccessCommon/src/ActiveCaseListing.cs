/*
 * Holds the state of one case listing: rows that pair entry and case data, a listing id, sort
 * columns, column names and a case type identifier. ActiveCaseListing keeps these in private
 * fields, which callers fill through write-only setters. Callers read them back together only
 * through a fresh ActiveCaseListingObject snapshot. ISerializable support writes the same five
 * values under named SerializationInfo entries and reads them back in the protected constructor.
 * Clear passes each row's entry listing to the base class for disposal, then resets the id to -1
 * and the type guid to "", the values a new instance starts with.
 */
using static Obnevio.BPM.CaseManagement.CaseListInfo;
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This class represents a listing of case view.
    /// </summary>
    public class ActiveCaseListingObject
    {
        #region Public Members

        /// <summary>
        /// These fields hold the references passed to the constructor, so the lists are shared with
        /// the listing that built this object rather than copied.
        /// </summary>
        public List<EntryAndCaseListing> CaseListingObject;
        public int CaseListingID;
        public List<SortColumn2> CaseListingSortCols;
        public string CaseListingCaseTypeGuid;

        public ActiveCaseListingObject(List<EntryAndCaseListing> caseListingObject, int caseListingId, List<SortColumn2> caseListingSortCols, string caseListingCaseTypeGuid)
        {
            this.CaseListingObject = caseListingObject;
            this.CaseListingID = caseListingId;
            this.CaseListingSortCols = caseListingSortCols;
            this.CaseListingCaseTypeGuid = caseListingCaseTypeGuid;
        }

        #endregion
    }

    /// <summary>
    /// This class represents a Listing of Entries
    /// </summary>
    [Serializable]
    public class ActiveCaseListing : ActiveListingBase, ISerializable
    {
        #region Public Members

        public WARepository m_repo; 

        #endregion

        #region Private Members

  
        private List<EntryAndCaseListing> m_CaseListingObject;
        /// <summary>
        /// -1 means no listing is loaded; Clear sets it back to this value.
        /// </summary>
        private int m_CaseListingID = -1;
        private List<SortColumn2> m_CaseListingSortCols = new List<SortColumn2>();
        private string[] m_CaseListingColumnNames;
        public string m_CaseListingCaseTypeGuid = "";
        #endregion

        #region Constructor

        public ActiveCaseListing(WARepository repo)
        {
            this.m_repo = repo;
        }

        #endregion


        /// <summary>
        /// Reads back the values GetObjectData wrote, under the same key names, which must stay
        /// identical on both sides. m_repo is not among the stored values and stays null after
        /// deserialization.
        /// </summary>
        protected ActiveCaseListing(SerializationInfo info, StreamingContext context)
        {
            this.m_CaseListingObject = (List<EntryAndCaseListing>)info.GetValue("CaseListingObject", typeof(List<EntryAndCaseListing>));
            this.m_CaseListingID = (int)info.GetValue("CaseListingID", typeof(int));
            this.m_CaseListingSortCols = (List<SortColumn2>)info.GetValue("CaseListingSortCols", typeof(List<SortColumn2>));
            this.m_CaseListingColumnNames = (String[])info.GetValue("CaseListingColumnNames", typeof(string[]));
            this.m_CaseListingCaseTypeGuid = (string)info.GetValue("CaseListingCaseTypeGuid", typeof(string));
        }

        /// <summary>
        /// Only the five listing fields are written; neither m_repo nor base-class state is stored
        /// here.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("CaseListingObject", this.m_CaseListingObject);
            info.AddValue("CaseListingID", this.m_CaseListingID);
            info.AddValue("CaseListingSortCols", this.m_CaseListingSortCols);
            info.AddValue("CaseListingColumnNames", this.m_CaseListingColumnNames);
            info.AddValue("CaseListingCaseTypeGuid", this.m_CaseListingCaseTypeGuid);
        }


        #region Public Properties

        /// <summary>
        /// Each get builds a new wrapper, but the lists inside are the listing's own, so changes
        /// made through the snapshot's lists show up in this listing.
        /// </summary>
        public ActiveCaseListingObject CurrentListingObject
        {
            get
            {
                return new ActiveCaseListingObject(m_CaseListingObject, m_CaseListingID, m_CaseListingSortCols, m_CaseListingCaseTypeGuid);
            }
        }

        /// <summary>
        /// gets the next active listing id
        /// </summary>
        public int GetNextActiveListingId(int lastActiveListingId)
        {
            // A negative or unset id restarts numbering at 1: -1 gives 1, 0 gives 1, 5 gives 6.
            return Math.Max(lastActiveListingId, 0) + 1;
        }

        public int CaseListingID
        {
            set { this.m_CaseListingID = value; }
        }

        public List<EntryAndCaseListing> CaseListingObject
        {
            set { this.m_CaseListingObject = value; }
        }

        public List<SortColumn2> CaseListingSortColumns
        {
            set { this.m_CaseListingSortCols = value; }
        }

        public string[] CaseListingColumnNames
        {
            set { m_CaseListingColumnNames = value; }
        }

        public string CaseListingCaseTypeGuid
        {
            get { return this.m_CaseListingCaseTypeGuid; }
            set { this.m_CaseListingCaseTypeGuid = value; }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// clears the current listing
        /// </summary>
        public void Clear()
        {
            // The row list is null when it was never set or after an earlier Clear, so the loop is
            // skipped then.
            if (m_CaseListingObject != null)
            {
                foreach (EntryAndCaseListing entryListing in m_CaseListingObject)
                {
                    DisposeListingObject(entryListing.EntryListing);
                }
            }

            // The sort columns and column names are left as they are; only the rows, type guid and
            // id are reset.
            m_CaseListingObject = null;
            CaseListingCaseTypeGuid = "";
            CaseListingID = -1;
        }

        #endregion
    }
}
