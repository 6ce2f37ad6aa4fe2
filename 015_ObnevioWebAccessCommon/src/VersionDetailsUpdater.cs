using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
  /// <summary>
  /// Changes a version's labels and comment and restores the values captured at construction if a
  /// change fails. Error codes and messages from the last call are exposed through the properties.
  /// </summary>
  public partial class VersionDetailsUpdater
  {
    private LFDocumentVersion m_version;
    protected string[] m_originalLabels;
    protected string m_originalComment;

    public bool DupLabel
    {
      get;
      set;
    }

    public LfErrorEnum LabelErr
    {
      get;
      set;
    }

    public LfErrorEnum CommentErr
    {
      get;
      set;
    }

    public string LabelErrMsg
    {
      get;
      set;
    }

    public string CommentErrMsg
    {
      get;
      set;
    }

    /// <summary>
    /// Initializes an instance of the class by providing information about the version,
    /// such as Labels and Comment.
    /// </summary>
    public VersionDetailsUpdater(LFDocumentVersion version)
    {
      m_version = version;
      // if the Labels property does not exist, we set m_originalLabels to an empty array
      try
      {
        // Snapshots the labels so RestoreOriginalDetails can return to this state later.
        m_originalLabels = m_version.Labels.Cast<string>().ToArray();
      }
      catch (COMException ex)
      {
        LfErrorEnum lfError = (LfErrorEnum)Util.ErrorHandler.ConvertToLfError(ex.ErrorCode);
        if (lfError == LfErrorEnum.EIC_UNKNOWN_PROPERTY)
        {
          m_originalLabels = new string[] { };
        }
        else
        {
          throw;
        }
      }
      m_originalComment = m_version.Comment; // Could throw COMexception that we don't catch.
    }

    /// <summary>
    /// Determines whether the specified label exists in another version of the document.
    /// </summary>
    /// <param name="doc">A representation of the document</param>
    /// <param name="labels">A string containing the labels</param>
    /// <returns>True if the label was found, false otherwise.</returns>
    public static bool LabelExistsInAnotherVersion(string[] labels, LFDocument doc)
    {
      return doc.VersionControlInfo.IsVersionControlled && LabelExistsInAnotherVersion(labels, doc.VersionControlInfo.VersionHistory);
    }

    public static bool LabelExistsInAnotherVersion(string[] labels, LFDocumentVersion version)
    {
      return LabelExistsInAnotherVersion(labels, version, version.VersionHistory);
    }
    public static bool LabelExistsInAnotherVersion(string[] labels, LFVersionHistory history)
    {
      return LabelExistsInAnotherVersion(labels, null, history);
    }
    /// <summary>
    /// Returns true as soon as any label resolves to a version other than the given one. With a
    /// null version, any label that resolves at all counts. Labels that do not resolve raise a COM
    /// error and are skipped.
    /// </summary>
    public static bool LabelExistsInAnotherVersion(string[] labels, LFDocumentVersion version, LFVersionHistory history)
    {
      if (labels != null)
      {
        foreach (string aLabel in labels)
        {
          try
          {
            LFDocumentVersion searchVersion = history.get_VersionByLabel(aLabel);
            if (version == null || searchVersion.VersionNumber != version.VersionNumber)
              return true;
          }
          catch (COMException)
          {
            // search another label
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Update the labels and comment of the version given to the VersionDetailsUpdater
    /// in the constructor. Will check to see if the new labels already exist in the given
    /// doc. This check can be overriden with the overwrite parameter. The comment
    /// parameter can be null, in which case the comment will not attempt to be set.
    /// </summary>
    public bool Update(string[] newLabels, string newComment, bool overwrite, bool rethrowException)
    {
      LFVersionHistory versionHistory = m_version.VersionHistory;// this can throw if we do not have access rights

      LabelErrMsg = null;
      CommentErrMsg = null;

      // First, if we do not overwrite the labels, we should check if the label already exists
      DupLabel = !overwrite && LabelExistsInAnotherVersion(newLabels, m_version);
      // Do not update if it is an overwrite attempt.
      if (!DupLabel)
      {
        // A label failure has already rolled back and recorded LabelErrMsg, but the comment update
        // below still runs.
        UpdateLabels(newLabels, overwrite, false, m_version);

        // Update the comment if we want to

        if (newComment != null && !String.Equals(m_version.Comment, newComment))
        {
          try
          {
            try
            {
              m_version.Comment = newComment;
            }
            catch (COMException e)
            {
              CommentErr = (LfErrorEnum)Util.ErrorHandler.ConvertToLfError(e.ErrorCode);
              throw;
            }
          }
          catch (Exception e)
          {
            CommentErrMsg = e.Message;
            // Restores both labels and comment, so a comment failure also undoes the label changes
            // made just above.
            RestoreOriginalDetails();
            if (rethrowException)
            {
              throw;
            }
          }
        }
      }

      return !(DupLabel || LabelErrMsg != null || CommentErrMsg != null);
    }

    public bool Update(string[] newLabels, string newComment, bool overwrite)
    {
      return Update(newLabels, newComment, overwrite, false);
    }

    /// <summary>
    /// Adds labels without removing any existing ones. The comment is left untouched.
    /// </summary>
    public bool AppendLabels(string[] newLabels, bool overwrite)
    {
      LFVersionHistory versionHistory = m_version.VersionHistory;// this can throw if we do not have access rights

      LabelErrMsg = null;
      CommentErrMsg = null;

      // First, if we do not overwrite the labels, we should check if the label already exists
      DupLabel = !overwrite && LabelExistsInAnotherVersion(newLabels, m_version);
      // Do not update if it is an overwrite attempt.
      if (!DupLabel)
      {
        UpdateLabels(newLabels, overwrite, true, m_version);
      }

      return !(DupLabel || LabelErrMsg != null || CommentErrMsg != null);
    }

    private void UpdateLabels(string[] newLabels, bool overwrite, bool append, LFDocumentVersion version)
    {
      // Update the labels if we want to
      // Note: if newLabels is null, then we do not want to change the labels. 
      if (newLabels != null)
      {
        // The inner catch records the COM error code, then rethrows so that the outer catch
        // records the message and rolls back for any exception type.
        try
        {
          try
          {
            UpdateLabelsInner(newLabels, m_originalLabels, overwrite, append, version);
          }
          catch (COMException e)
          {
            LabelErr = (LfErrorEnum)Util.ErrorHandler.ConvertToLfError(e.ErrorCode);
            throw;
          }
        }
        catch (Exception e)
        {
          LabelErrMsg = e.Message;
          RestoreOriginalDetails();
        }
      }
    }

    /// <summary>
    /// In replace mode, labels already present are nulled out by FilterLabels and skipped, and the
    /// remaining originals are removed after the new ones are added.
    /// </summary>
    private void UpdateLabelsInner(string[] newLabels, string[] originalLabels, bool overwrite, bool append, LFDocumentVersion version)
    {
      List<string> labelsToRemove = null;
      if (!append)
      {
        // Sorting is required because FilterLabels uses binary search. Newlines are trimmed so
        // that " a" and "a" match.
        newLabels = CleanUpLabels(newLabels, true);
        //Build a list of labels to remove
        labelsToRemove = FilterLabels(newLabels, originalLabels);
      }
      else
      {
        newLabels = CleanUpLabels(newLabels, false);
      }

      //Look through newLabels and parse out originalLabels. Anything/thing remaining need to be added  
      foreach (string label in newLabels)
      {
        if (label != null)
          version.AddLabel(label, overwrite);
      }

      if (labelsToRemove != null)
      {
        foreach (string label in labelsToRemove)
        {
          version.RemoveLabel(label);
        }
      }
    }

    //Parses out labels[] of originalLabel[] - Returns list of strings. No nulls or empty string should be expected.
    private List<string> FilterLabels(string[] labels, string[] currentLabels)
    {
      List<string> labelsToRemove = new List<string>();
      string[] sortedLabels = (string[])labels.Clone();
      int j;
      foreach (string label in currentLabels)
      {
        // Relies on labels being sorted with the same default comparer; a match is set to null so
        // it is not added again.
        j = Array.BinarySearch(sortedLabels, label);
        // If we dint find the label, it means we have to remove it
        // Otherwise, we put it to a list and the rest will be added
        if (j < 0)
        {
          labelsToRemove.Add(label);
        }
        else
        {
          labels[j] = null; //null out label in labels[]
        }
      }
      return labelsToRemove;
    }

    //Trim labels and optionally sort them
    private string[] CleanUpLabels(string[] labels, bool sort)
    {
      List<string> tempLabels = new List<string>();
      for (int i = 0 ; i < labels.Length ; i++)
      {
        // Throws if any entry is null.
        tempLabels.Add(labels[i].Trim());
      }

      string[] resultingLabels = tempLabels.ToArray();

      if (sort)
      {
        Array.Sort(resultingLabels);
      }

      return resultingLabels;

    }


    /// <summary>
    /// Restores the Labels and Comments of the Version to their original state.
    /// </summary>
    public void RestoreOriginalDetails()
    {
      try
      {
        UpdateLabelsInner(m_originalLabels, m_version.Labels.Cast<string>().ToArray(), false, false, m_version);
        m_version.Comment = m_originalComment;
      }
      catch
      {
        // Don't care if this fails. It will lead to UnableToSetLink, which we already know.
      }
    }
  }

  public abstract class VersionCachedItem
  {
    public DateTime DateTime; //used to determine which cached object is the oldest and hence need removing from cache

    public VersionCachedItem()
    {
      DateTime = DateTime.Now;
    }
  }

  public class VersionDiffReport : VersionCachedItem
  {
    public int m_previousVersion;
    public int m_currentVersion;
    public List<VersionDiffReportRecord> VersionDiffReportRecords;

    public VersionDiffReport(ILFDocumentVersionDiffStats documentVersionDiffStats, ILFDocumentVersion previousVersion, ILFDocumentVersion currentVersion)
    {
      VersionDiffStats diffStats = new VersionDiffStats(documentVersionDiffStats, previousVersion, currentVersion);
      m_previousVersion = diffStats.previousVersionNumber;
      m_currentVersion = diffStats.currentVersionNumber;

      VersionDiffReportRecords = new List<VersionDiffReportRecord>();
      VersionDiffReportRecord pageActionRecord = null;

      AddActionRecord(Version_Diff_Type.PAGE, diffStats.pagesAdded, StringTable.GetString("ADDED"), StringTable.GetString("ONE_PAGE_ADDED"), StringTable.GetString("X_PAGES_ADDED_FORMATTER"));
      AddActionRecord(Version_Diff_Type.PAGE, diffStats.pagesDeleted, StringTable.GetString("DELETED"), StringTable.GetString("ONE_PAGE_DELETED"), StringTable.GetString("X_PAGES_DELETED_FORMATTER"));
      pageActionRecord = AddActionRecord(Version_Diff_Type.PAGE, diffStats.pagesWithImageChanged, StringTable.GetString("MODIFIED"), StringTable.GetString("ONE_PAGE_WITH_IMAGE_CHANGED"), StringTable.GetString("X_PAGES_WITH_IMAGE_CHANGED_FORMATTER"));
      AddPageActionChildren(pageActionRecord, diffStats.pagesWithImageChangedList, Version_Diff_Type.IMAGE);

      pageActionRecord = AddActionRecord(Version_Diff_Type.TEXT, diffStats.pagesWithTextChanged, StringTable.GetString("MODIFIED"), StringTable.GetString("ONE_PAGE_WITH_TEXT_CHANGED"), StringTable.GetString("X_PAGES_WITH_TEXT_CHANGED_FORMATTER"));
      AddPageActionChildren(pageActionRecord, diffStats.pagesWithTextChangedList, Version_Diff_Type.TEXT);

      if (diffStats.edocChanged)
      {
        AddActionRecord(Version_Diff_Type.ELECT, null, StringTable.GetString("MODIFIED"), StringTable.GetString("ACTION_EDOCCHANGED"), null);
      }

      if (diffStats.altEdocChanged)
      {
        AddActionRecord(Version_Diff_Type.ALTELECT, null, StringTable.GetString("MODIFIED"), StringTable.GetString("ACTION_ALTEDOCCHANGED"), null);
      }

      AddActionRecord(Version_Diff_Type.METADATA, diffStats.fieldsAdded, StringTable.GetString("ADDED"), StringTable.GetString("ONE_FIELD_ADDED"), StringTable.GetString("X_FIELDS_ADDED_FORMATTER"));
      AddActionRecord(Version_Diff_Type.METADATA, diffStats.fieldsDeleted, StringTable.GetString("DELETED"), StringTable.GetString("ONE_FIELD_DELETED"), StringTable.GetString("X_FIELDS_DELETED_FORMATTER"));
      AddActionRecord(Version_Diff_Type.METADATA, diffStats.fieldsChanged, StringTable.GetString("MODIFIED"), StringTable.GetString("ONE_FIELD_CHANGED"), StringTable.GetString("X_FIELDS_CHANGED_FORMATTER"));

      if (diffStats.templateChanged)
      {
        AddActionRecord(Version_Diff_Type.METADATA, null, StringTable.GetString("MODIFIED"), StringTable.GetString("ACTION_TEMPLATECHANGED"), null);
      }

      pageActionRecord = AddActionRecord(Version_Diff_Type.ANN, diffStats.pagesWithAnnAdded.Count, StringTable.GetString("ADDED"), StringTable.GetString("ONE_PAGE_WITH_ANNOTATIONS_ADDED"), StringTable.GetString("X_PAGES_WITH_ANNOTATIONS_ADDED_FORMATTER"));
      AddAnnotationActionChildren(pageActionRecord, diffStats.pagesWithAnnAdded, StringTable.GetString("ONE_ANNOTATION_ADDED"), StringTable.GetString("X_ANNOTATIONS_ADDED_FORMATTER"));

      pageActionRecord = AddActionRecord(Version_Diff_Type.ANN, diffStats.pagesWithAnnDeleted.Count, StringTable.GetString("DELETED"), StringTable.GetString("ONE_PAGE_WITH_ANNOTATIONS_DELETED"), StringTable.GetString("X_PAGES_WITH_ANNOTATIONS_DELETED_FORMATTER"));
      AddAnnotationActionChildren(pageActionRecord, diffStats.pagesWithAnnDeleted, StringTable.GetString("ONE_ANNOTATION_DELETED"), StringTable.GetString("X_ANNOTATIONS_DELETED_FORMATTER"));

      pageActionRecord = AddActionRecord(Version_Diff_Type.ANN, diffStats.pagesWithAnnChanged.Count, StringTable.GetString("MODIFIED"), StringTable.GetString("ONE_PAGE_WITH_ANNOTATIONS_CHANGED"), StringTable.GetString("X_PAGES_WITH_ANNOTATIONS_CHANGED_FORMATTER"));
      AddAnnotationActionChildren(pageActionRecord, diffStats.pagesWithAnnChanged, StringTable.GetString("ONE_ANNOTATION_CHANGED"), StringTable.GetString("X_ANNOTATIONS_CHANGED_FORMATTER"));
    }

    private VersionDiffReportRecord AddActionRecord(
      Version_Diff_Type type,
      int? unitsInvolvedCount,
      string actionDescription,
      string singleActionDetail,
      string multiActionFormatter)
    {
      VersionDiffReportRecord badge = null;
      VersionDiffReportRecord record;
      if (unitsInvolvedCount != null)
      {
        int? unitsInvolved = unitsInvolvedCount;
        if (unitsInvolved > 0)
        {
          record = new VersionDiffReportRecord();
          record.diffType = type;
          record.action = actionDescription;
          // Counts of 0 or less add no record and return null, so the children helpers skip them.
          // Example: 3 gives the multi-item format applied to 3, and 1 gives the single-item text.
          record.actionDetail = ((int)unitsInvolved > 1) ? String.Format(multiActionFormatter, unitsInvolvedCount) : singleActionDetail;
          VersionDiffReportRecords.Add(record);
          badge = record;
        }
      }
      else
      {
        record = new VersionDiffReportRecord();
        record.diffType = type;
        record.action = actionDescription;
        record.actionDetail = singleActionDetail;
        VersionDiffReportRecords.Add(record);
        badge = record;
      }
      return badge;
    }

    private void AddPageActionChildren(VersionDiffReportRecord record, List<int> pagesInvolvedList, Version_Diff_Type type)
    {
      if (record != null)
      {
        VersionDiffReportRecord recordChild;
        foreach (int pageIndex in pagesInvolvedList)
        {
          // The constructor sets IMAGE, but the diffType assignment below overrides it with the
          // caller's type.
          recordChild = new VersionDiffReportRecord(Version_Diff_Type.IMAGE, pageIndex);
          recordChild.actionDetail = String.Format(StringTable.GetString("PAGE_FORMATTER"), pageIndex);
          recordChild.action = StringTable.GetString("MODIFIED");
          recordChild.diffType = type;
          record.AddChild(recordChild);
        }
      }
    }

    private void AddAnnotationActionChildren(VersionDiffReportRecord record, System.Collections.Generic.Dictionary<int, int> pageToAnnotationsCountMap, string singleActionDetail, string multiActionFormatter)
    {
      if (record != null)
      {
        int pageIndex;
        int count;
        VersionDiffReportRecord recordChild;
        foreach (KeyValuePair<int, int> pageToAnnotationCountPair in pageToAnnotationsCountMap)
        {
          pageIndex = pageToAnnotationCountPair.Key;
          count = pageToAnnotationCountPair.Value;
          recordChild = new VersionDiffReportRecord(Version_Diff_Type.ANN, pageIndex);
          recordChild.action = String.Format(StringTable.GetString("PAGE_FORMATTER"), pageIndex);
          // Each child is one page; the label carries the page number and the detail carries that
          // page's annotation count.
          recordChild.actionDetail = (count > 1) ? String.Format(multiActionFormatter, count) : singleActionDetail;
          record.AddChild(recordChild);
        }
      }
    }
  }

  public class VersionDiffReportRecord
  {
    public Version_Diff_Type diffType;
    public int pageIndex;
    public string action;
    public string actionDetail;
    public List<VersionDiffReportRecord> ReportRecordChildren;

    public VersionDiffReportRecord()
    {
      diffType = Version_Diff_Type.NONE;
    }

    public VersionDiffReportRecord(Version_Diff_Type type, int index)
    {
      diffType = type;
      pageIndex = index;
    }

    /// <summary>
    /// The child list is created on first use, so records without children keep it null. Null
    /// children are ignored.
    /// </summary>
    public void AddChild(VersionDiffReportRecord record)
    {
      if (record != null)
      {
        if (ReportRecordChildren == null)
        {
          ReportRecordChildren = new List<VersionDiffReportRecord>();
        }
        ReportRecordChildren.Add(record);
      }
    }
  }
}
