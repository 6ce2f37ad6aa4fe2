/*
 * Sorts ArrayLists by a named property through reflection, holds attachment and link data, and
 * tracks one briefcase import identified by a token. The import entry hands all real work to
 * static BriefcaseImporter methods, passing m_token each time. Progress, warnings and password
 * needs are read back live through that same token. startImport fills the template match list, and
 * the resume methods continue an import already begun. Import state is worked out from progress
 * when it is read, except that a canceled or failed import pins progress to zero and so keeps its
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using Obnevio.WebAccess.Common;
using LFSO91Lib;

public class GenericSortComparer : System.Collections.IComparer
{
    /// <summary>
    /// Created on the first string comparison and reused for later calls on the same comparer.
    /// </summary>
    private System.Collections.IComparer comparer = null;

    public PropertyInfo Property;

    public Boolean Descending;

    /// <summary>
    /// Reads the property from both items by reflection and handles only string, int, DateTime and
    /// bool. Any other property type returns 0, so such items count as equal. An item without the
    /// property makes GetValue throw.
    /// </summary>
    int System.Collections.IComparer.Compare(object x, object y)
    {
        object valueObjectForX = Property.GetValue(x, null);
        object valueObjectForY = Property.GetValue(y, null);

        // NOTE: Switching X and Y to use - as descending
        // instead of having to use -1 (ascending) and 1 (descending)
        if (Descending)
        {
            // Swapping the operands reverses the order without negating results. For example,
            // ascending 3 against 5 gives -1, while descending compares 5 against 3 and gives 1.
            object tempObject = valueObjectForX;
            valueObjectForX = valueObjectForY;
            valueObjectForY = tempObject;
        }

        if (Property.PropertyType == typeof(System.String))
        {
            if (this.comparer == null)
                this.comparer = new System.Collections.CaseInsensitiveComparer();

            // Case is ignored, so "abc" and "ABC" compare as 0.
            return this.comparer.Compare(valueObjectForX, valueObjectForY);
        }
        else if (Property.PropertyType == typeof(System.Int32))
        {
            // The casts unbox the values, so a null property value throws here.
            if ((int)valueObjectForX != (int)valueObjectForY)
                if ((int)valueObjectForX > (int)valueObjectForY)
                    return 1;
                else
                    return -1;
            return 0;
        }
        else if (Property.PropertyType == typeof(System.DateTime))
        {
            if ((DateTime)valueObjectForX != (DateTime)valueObjectForY)
                if ((DateTime)valueObjectForX > (DateTime)valueObjectForY)
                    return 1;
                else
                    return -1;
            return 0;
        }
        else if (Property.PropertyType == typeof(System.Boolean))
        {
            // In ascending order, false sorts before true.
            if ((Boolean)valueObjectForX != (Boolean)valueObjectForY)
                if ((Boolean)valueObjectForX)
                    return 1;
                else
                    return -1;
            return 0;
        }
        return 0;
    }

    /// <summary>
    /// The property is looked up on the first item's runtime type and then used for every item. An
    /// empty list or an unknown property name returns the input list unchanged. Otherwise the
    /// result is a new ArrayList, and the original list is not reordered.
    /// </summary>
    public static ArrayList SortList(ArrayList arData, string sProperty, bool bDesc)
    {
        if (arData.Count > 0)
        {
            PropertyInfo o = arData[0].GetType().GetProperty(sProperty);
            if (o != null)
            {
                GenericSortComparer comparer = new GenericSortComparer();
                comparer.Property = o;
                comparer.Descending = bDesc;

                Array aTempArray = arData.ToArray();
                // Array.Sort is not stable, so items with equal keys may change their relative
                // order.
                Array.Sort(aTempArray, comparer);
                arData = new ArrayList(aTempArray);
            }
        }
        return arData;
    }
}

namespace Obnevio.WebAccess.Common
{	    
    #region MsgAttachmentToken
    /// <summary>
    /// Simple wrapper class that holds the information needed to add MSG attachments.
    /// </summary>
    public class MsgAttachEntry
    {
        public string ImportToken;
        public string Filename;
        public string FileExt;

        /// <summary>
        /// The parameters come in the order filename, token, extension, which differs from the
        /// field order.
        /// </summary>
        public MsgAttachEntry(string fn, string tok, string fe) {
            ImportToken = tok;
            Filename = fn;
            FileExt = fe;
        }
    }

    /// <summary>
    /// Simple wrapper class that hold the information needed to set links.
    /// </summary>
    public class MsgLinkData
    {
        public int SrcDocId;
        /// link options are the same keys used in entryInfo.LinkOptions
        public Dictionary<string, System.Object> LinkOpts;

        public MsgLinkData(int srcDocId, Dictionary<string, System.Object> linkOpts)
        {
            SrcDocId = srcDocId;
            LinkOpts = linkOpts;
        }
    }
    #endregion

    public class BriefcaseImportServiceEntry : IImportServiceEntry
    {
        private BriefcaseTemplateConfigureInfoList configureInfoList = null;

        public int WarningCount
        {
            // Fetched from the importer on every read, not cached.
            get { return BriefcaseImporter.GetBriefcaseWarningCount(m_token); }
        }
        public bool HasWarningLog
        {
            get { return BriefcaseImporter.GetBriefcaseHasWarningLog(m_token); }
        }
        
        public MsgAttachEntry[] MsgAttachmentTokens
        {
            get { return null; }
        }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }
        public string AlertMessage
        {
            get { return null; }
        }

        public bool NeedPassword
        {
            get { return BriefcaseImporter.GetBriefcaseNeedsPassword(m_token); }
        }
        public bool MetadataError
        {
            get { return false; }
        }
        public int importedEntryId
        {
            get { return 0; }
        }
        public bool ExtractedText
        {
            get { return false; }
        }
        public Import_State CurrentImportState
        {
            get
            {
                // PercentComplete is read up to twice here, and each read queries the importer, so
                // the two values may differ. A progress of 0 leaves the stored state alone, for
                // example UNKNOWN before the import starts or CANCELED after a cancel.
                if (this.PercentComplete > 0 && this.PercentComplete < 100)
                {
                    this.m_currentImportState = Import_State.IN_PROGRESS;
                }
                else if (this.PercentComplete == 100)
                {
                    this.m_currentImportState = Import_State.COMPLETE;
                }
                return this.m_currentImportState;
            }
        }
        public int PercentComplete
        {
            get
            {
                // Returning 0 here stops CurrentImportState from overwriting a canceled or failed
                // state with IN_PROGRESS or COMPLETE.
                if (this.m_currentImportState == Import_State.CANCELED || this.m_currentImportState == Import_State.FAILED)
                {
                    return 0;
                }
                return BriefcaseImporter.GetBriefcaseProgress(m_token);
            }
        }
        public int ProcessID
        {
            get { return m_processID; }
        }
        public object InternalObject
        {
            get { return m_token; }
        }

        public BriefcaseTemplateConfigureInfoList TemplateMatchList
        {
            get { return this.configureInfoList; }
        }

        public string Token
        {
            get { return m_token; }
        }

        private string m_errorMessage = string.Empty;
        private Import_State m_currentImportState = Import_State.UNKNOWN;
        private string m_token;
        private int m_processID;

        /// <summary>
        /// Initialize entry. Does not perform the actual Briefcase Import
        /// </summary>
        /// <param name="token">token by which this Entry is identified in the ImportService</param>
        public BriefcaseImportServiceEntry(string token)
		{
            m_token = token;
        }


        /// <summary>
        /// data must be an ArrayList holding, in order, the path, folder, volume and conflict
        /// action. Any other shape throws an InvalidCastException, which the catch turns into a
        /// failed import carrying the exception message.
        /// </summary>
        public void startImport(object data)
        {
            try
            {
                ArrayList args = (ArrayList)data;
                string path = (string)args[0];
                LFFolder airFolder = (LFFolder)args[1];
                LFVolume airVolume = (LFVolume)args[2];
                Folder_Conflict_Action importFolderConflictAction = (Folder_Conflict_Action)args[3];
                // Importing is entirely handled by the BriefcaseImporter
                configureInfoList = BriefcaseImporter.Import(path, airFolder, airVolume, m_token, importFolderConflictAction);
            }
            catch (Exception ex)
            {
                // The inner try keeps an error from logging or from failImport from escaping
                // startImport.
                try
                {
                    Logger.LogException(ex);
                    this.failImport(ex.Message);
                }
                catch (Exception)
                {
                }
            }
            
        }

        public void resumeImport(object data)
        {
            // resume Briefcase import
            BriefcaseTemplateConfigureInfoList configureInfoList = (BriefcaseTemplateConfigureInfoList)data;
            // This local variable shadows the field, so the field keeps the list from the earlier
            // import call.
            BriefcaseImporter.ResumeBriefcaseImport(m_token, configureInfoList);
        }

        public void resumeImportWithPassword(object data)
        {
            // resume Briefcase import
            string password = (string)data;
            // Replaces the stored template match list with the one returned by the resumed import.
            this.configureInfoList = BriefcaseImporter.ResumeBriefcaseImport(m_token, password);
        }

        public void failImport(string message)
        {
            // Once the state is FAILED, PercentComplete reports 0 from then on.
            m_currentImportState = Import_State.FAILED;
            this.m_errorMessage = message;
        }
        public void cancelImport()
        {            
            // The importer is told first, and then the local state is set, so later reads report
            // the import as canceled.
            BriefcaseImporter.CancelBriefcaseImport(m_token);
            m_currentImportState = Import_State.CANCELED;
        }

        /// <summary>
        /// Gets the BriefcaseTemplateConfigureInfoList to examine
        /// </summary>
        /// <returns>Information about matched templates.</returns>
        public BriefcaseTemplateConfigureInfoList userMatchRequested()
        {
            // Returns the same object as TemplateMatchList. It stays null until startImport or
            // resumeImportWithPassword sets it.
            return this.configureInfoList; 
        }
    }
}
