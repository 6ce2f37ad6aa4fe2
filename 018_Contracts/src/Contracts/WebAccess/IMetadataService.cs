using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Reading and changing entry metadata, and the template, field, tag and link definitions.
    /// </summary>
    interface IMetadataService
    {
        PartialMetadataInfo GetMetadata(string repoName, int[] entryIds, int metadataFlags);
        PartialMetadataInfo GetMetadataByVersion(string repoName, int[] entryIds, int metadataFlags, int versionNum);
        string StartLoad(MetadataLoadParameters parameters);
        void CancelStartLoad(MetadataCancelLoadParameters parameters);
        EntryProperties GetEntryProperties(string repoName, int entryId, int version, bool queryExtendedProperties = false, string[] fieldIds = null);
        List<int> GetEffectiveDiscussionsSecurity(string repoName, int entryId);
        int UpdateMetadata(string repoName, int[] entryIds, MetadataChanges changes, int[] checkinIds);
        BadFieldValueInfo[] GetBadFieldValues(string repoName);
        AllTemplateInfo GetTemplateDefinition(string repoName, string templateName);
        AllTemplateInfo[] GetAllTemplateDefinitions(string repoName);
        Dictionary<string, string> GetFieldDisplayNamesByNames(string repoName, string[] names);
        FieldDefinition[] GetAllFieldDefinitions(string repoName);
        BasicFieldDefinition[] GetAllBasicFieldDefinitions(string repoName);
        TagDefinition[] GetAllTagDefinitions(string repoName);
        LinkDefinition[] GetAllLinkDefinitions(string repoName);
        ClassificationLevelDefinition[] GetAllClassificationLevels(string repoName);
        int[] GetApplicableClassificationLevels(string repoName, int entryId);
        Obnevio.WebAccess.Common.EntryLinkedGroupInfo AddVersion(string repoName, int documentId, int newDocumentId, string notes);
        OtherEntryInfo GetOtherEntryInfo(string repoName, int entryId);
        bool RemoveVersion(string repoName, int docId, int docToRemoveId);
        bool ModifyVersionNote(string repoName, int documentId, string newNotes);
        bool IsVersioned(string repoName, int documentId);
        string[] GetFieldList(string repoName, string fieldname);
        bool IsFieldListChanged(string repoName, int fieldId, int listHash);
        WATemplateInfo[] GetTemplates(string repoName);
        Dictionary<string, FieldDefinition[]> GetFieldDefinitions(string repoName, int templateId, int[] fieldIds, int[] excludeFields);
        Dictionary<string, FieldDefinition[]> GetFieldDefinitionsByName(string repoName, string templateName, string[] fieldNames);
        string[] GetUpdatedFieldFormVals(GetUpdateFieldFormValsParams args);
        FieldFormValues GetUpdatedFieldFormVals2(GetUpdateFieldFormValsParams args);
        string[] GetUpdatedFieldFormValsSearch(GetUpdateFieldFormValsParams args);
        string[][] GetUpdatedFieldFormValsSearch2(GetUpdateFieldFormValsParams args);
        string[] GetMultiValuedFieldTooltipData(string repoName, int entryId, string fieldName, int templateId);
        OutlookSettingsMetadata GetOutlookSettingsMetadata(string repoName);
        TagDefinition CreateNewTag(string repoName, string name, string description);
        void ClearCachedMetadata(string repoName, int metadataFlags);
        string StartMetadataReport(string repoName, GenerateReportListingType reportType, int parentId, int[] ids, string searchHandle, string subview, string listingFilter, int includeSubFolders, ReportCol[] columns);
    }
}
