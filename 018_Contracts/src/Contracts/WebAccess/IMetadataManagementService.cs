/*
 * Declares the administration contract for one named repository. It covers metadata (tags,
 * document links, certificates, classification levels, templates, fields), security rights,
 * accounts and groups, sessions and locks, records-management entries, cloud service settings and
 * external tables. Every member takes the repository name as its first argument, so each call
 * names its repository explicitly. Most groups follow one shape: a Get listing all items, then
 * Create, Edit, Delete and sometimes Duplicate, with the bulk operations taking id arrays. The
 * interface is internal, so only code in its own assembly, or one granted access, can implement or
 * call it.
 */
using System.Collections.Generic;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Contracts.WebAccess
{
    internal interface IMetadataManagementService
    {
        /// <summary>
        /// Returns one RepositoryStats value for the whole repository rather than a list of
        /// separate activities.
        /// </summary>
        RepositoryStats GetRepositoryActivities(string repoName);

        /// <summary>
        /// Tag identifiers are not uniform: DeleteTags takes string ids while DuplicateTags takes
        /// int ids, so callers must convert ids to the form each method declares.
        /// </summary>
        TagDefinition[] GetAllTagDefinitions(string repoName);
        void DeleteTags(string repoName, string[] ids);
        string CreateTag(string repoName, WebTag webTag);
        void DuplicateTags(string repoName, int[] tagIds);
        void EditTag(string repoName, WebTag webTag);

        /// <summary>
        /// Document-link operations use string ids throughout, including duplication, unlike the
        /// tag methods above.
        /// </summary>
        WebDocLink[] GetAllDocLinks(string repoName);
        void DeleteDocLinks(string repoName, string[] ids);
        string CreateDocLink(string repoName, WebDocLink link);
        void DuplicateDocLinks(string repoName, string[] linkIds);
        void EditDocLink(string repoName, WebDocLink link);

        WebCertificateManagement[] GetAllCertificates(string repoName);
        /// <summary>
        /// Certificates are removed by thumbprint strings, the only key this contract offers for
        /// them.
        /// </summary>
        void RemoveCertificates(string repoName, string[] thumbprintList);

        /// <summary>
        /// Returns a WebRepositoryOption, so callers can read the options back from the result
        /// instead of trusting the object they sent.
        /// </summary>
        WebRepositoryOption SetRepositoryOptionsGeneral(string repoName, WebRepositoryOption webOption);
        /// <summary>
        /// Add and Edit take one level per call, while DeleteClassificationLevels takes an int
        /// array so several levels go in one call.
        /// </summary>
        WebClassificationLevel[] GetAllClassificationLevels(string repoName);
        void EditClassificationLevel(string repoName, WebClassificationLevel level);
        void AddClassificationLevel(string repoName, WebClassificationLevel level);
        void DeleteClassificationLevels(string repoName, int[] levels);
        void EditWatermarkSettings(string repoName, WebWatermark wmProperty);

        WebAnnotationReason[] GetAllAnnotationReasons(string repoName);
        WebTemplate[] GetAllTemplates(string repoName);
        /// <summary>
        /// Templates are addressed by int id here and in the form-logic methods, but by string id
        /// in the security and rights methods below.
        /// </summary>
        WebTemplate GetTemplateById(string repoName, int id);
        WebField[] GetTemplateFields(string repoName, int id);
        void IndexFields(string repoName, string[] ids, bool indexed);
        WebFieldSecurity[] GetFieldSecurityById(string repoName, string id);
        WebTemplateSecurity[] GetTemplateSecurityById(string repoName, string id);
        /// <summary>
        /// Unlike its neighbours, this takes the security array before the template id.
        /// </summary>
        void SetTemplateSecurityById(string repoName, WebTemplateSecurity[] securities, string id);
        /// <summary>
        /// These two checks return bool, so a caller can test for permission before calling
        /// SetTemplateSecurityById or SetFieldSecurity.
        /// </summary>
        bool HasTemplateChangeSecurityPermission(string repoName, string id);
        bool HasFieldChangeSecurityPermission(string repoName, string id);
        TemplateEffectiveRights[] GetTemplateEffectiveRightsById(string repoName, string id, string sid);
        /// <summary>
        /// The batch rights lookups take int ids but return dictionaries keyed by string, so
        /// callers look results up by the id's string form.
        /// </summary>
        Dictionary<string, WebTemplateRights> GetTemplateEffectiveRights(string repoName, int[] ids);
        Dictionary<string, WebFieldRights> GetFieldEffectiveRights(string repoName, int[] ids);
        WebFieldRights[] GetFieldEffectiveRightsByNames(string repoName, string[] names);
        WebFieldRight[] GetFieldEffectiveRightsById(string repoName, string id, string sid);
        SingleFieldEffectiveRights[] GetSingleFieldEffectiveRightsById(string repoName, string id, string sid);
        /// <summary>
        /// The template variant takes its index as a string while LoadWhyGrantedSingleFieldRights
        /// takes an int, and LoadWhyGrantedFieldRights takes none.
        /// </summary>
        TemplateGrantedExplain[] LoadWhyGrantedTemplateRights(string repoName, string sid, string templateID, string index);
        FieldGrantedExplain[] LoadWhyGrantedSingleFieldRights(string repoName, string sid, string fieldID, int index);
        FieldGrantedExplain[] LoadWhyGrantedFieldRights(string repoName, string sid, string fieldID);
        void SetFieldSecurity(string repoName, WebFieldSecurity[] fieldSecurities);
        string CreateFieldReport(string repoName, int[] fieldIds);
        bool HasPrivilege(string repoName, string sid);
        WebTemplateAssociateField[] GetAssociatedDataForTemplates(string repoName, string[] templIds);
        /// <summary>
        /// Takes field ids alongside template ids, so both sets are passed to the one deletion
        /// call.
        /// </summary>
        void DeleteTemplates(string repoName, string[] templIds, string[] fieldIds);
        void CreateTemplate(string repoName, WebTemplate template);
        /// <summary>
        /// Takes the new reasons, the previous reasons and a force flag together, and returns an
        /// array of command results rather than throwing nothing back.
        /// </summary>
        WebAnnotationReasonCommandResult[] EditAnnotationReasons(string repoName, WebAnnotationReason[] reasons, WebAnnotationReason[] oldReasons, bool force);
        void EditTemplateCustomProperties(string repoName, WebTemplate template);
        /// <summary>
        /// EditTemplate carries form-logic rules with the template and returns fields, while the
        /// next two methods read and replace rules on their own by int template id.
        /// </summary>
        WebField[] EditTemplate(string repoName, WebTemplate template, WebFormLogicRule[] rules);
        WebFormLogicRule[] GetTemplateFormLogicRules(string repoName, int templateId);
        void UpdateTemplateFormLogicRules(string repoName, int templateId, WebFormLogicRule[] rules);
        void DuplicateTemplates(string repoName, int[] templIds);
        void DuplicateFields(string repoName, int[] fieldIds);
        /// <summary>
        /// The loadFullInfo flag is passed through so the caller chooses how much of each WebField
        /// is filled.
        /// </summary>
        WebField[] GetAllFields(string repoName, bool loadFullInfo);
        WebField[] GetFieldsById(string repoName, int[] fieldIds);
        void DeleteFields(string repoName, string[] ids);
        /// <summary>
        /// Returns a string example built from a field type, a sample value, a format, a custom
        /// value and a currency.
        /// </summary>
        string GetFormatExample(string repoName, WebFieldType type, string sample, WebFieldFormat format, string customValue, string currency);
        WebField GetFieldByName(string repoName, string name);
        AssignedTemplate[] GetAssignedTemplates(string repoName, string id);
        AssignedTemplate[] GetAssignedTemplatesForMultipleFields(string repoName, string[] ids);
        WebField CreateField(string repoName, WebField field);
        /// <summary>
        /// The skipProperty flag is handed to the implementation along with the field, and the
        /// edited WebField is returned.
        /// </summary>
        WebField EditField(string repoName, WebField field, bool skipProperty);
        string MergeFields(string repoName, WebFieldMergedField mergedField);
        WebConnection[] GetRepositoryConnections(string repoName);
        /// <summary>
        /// Sessions are ended by int session ids, while locks and checkouts below are released by
        /// int entry ids.
        /// </summary>
        void TerminateRepositoryConnection(string repoName, int[] sessionIds);
        LockedDoc[] GetDocumentInUseListing(string repoName);
        void ReleaseLocks(string repoName, int[] entryIDs);
        void UndoCheckout(string repoName, int[] entryIDs);
        WebLongOperation[] GetLongOperations(string repoName);
        void CancelLongOperations(string repoName, string[] ids);
        WebCycle[] GetReviewCycles(string repoName);
        /// <summary>
        /// Return types differ across the records groups: cycle and event edits return strings,
        /// while location, retention-schedule and cutoff edits return ints.
        /// </summary>
        string EditCycleById(string repoName, int id, WebCycle webCycle);
        string CreateCycle(string repoName, WebCycle webCycle);
        void DeleteCycle(string repoName, int[] ids);
        WebEvent[] GetRecordEvents(string repoName);
        string EditEventById(string repoName, int id, WebEvent webEvent);
        int CreateEvent(string repoName, WebEvent webEvent);
        void DeleteEvents(string repoName, int[] ids);
        WebLocation[] GetRecordLocations(string repoName);
        void DeleteLocations(string repoName, int[] ids);
        int EditLocationById(string repoName, int id, WebLocation webLocation);
        int CreateLocation(string repoName, WebLocation webLocation);
        WebRetSchedule[] GetRetentionSchedules(string repoName);
        void DeleteRetentionSchedule(string repoName, int[] ids);
        int EditRetentionScheduleById(string repoName, int id, WebRetSchedule webRetSchedule);
        int CreateRetentionSchedule(string repoName, WebRetSchedule webRetSchedule);
        WebCutoff[] GetCutoffs(string repoName);
        void DeleteCutoff(string repoName, int[] ids);
        int EditCutoffById(string repoName, int id, WebCutoff webCutoff);
        int CreateCutoff(string repoName, WebCutoff webCutoff);
        /// <summary>
        /// Paged user search: offset and count select a slice, sortColumn with sortIsAsc sets its
        /// order, and searchTypes limits the trustee kinds.
        /// </summary>
        WebUserListing GetUserList(string repoName, string searchString, WebTrusteeType[] searchTypes, int offset, int count, string sortColumn, bool sortIsAsc);
        WebTrustee GetUserGeneralInfo(string repoName, string sid);
        WebTrustee[] GetGroupList(string repoName);
        WebTrustee GetGroupGeneralInfo(string repoName, string sid);
        WebAuthInheritList GetEffectiveAuthList(string repoName, string sid);
        /// <summary>
        /// Each trustee kind has its own setter with its own info type, yet all four return a
        /// WebTrustee.
        /// </summary>
        WebTrustee SetRepositoryUserGeneralInfo(string repoName, string sid, WebLfUser info);
        WebTrustee SetRepositoryGroupGeneralInfo(string repoName, string sid, WebLFGroup info);
        WebTrustee SetWindowsUserGeneralInfo(string repoName, string sid, WebWindowsUser info);
        WebTrustee SetWindowsGroupGeneralInfo(string repoName, string sid, WebTrustee info);
        WebEffectiveRightsList GetEffectiveRights(string repoName, string sid);
        SetEffectiveRightsResult SetRightsInfo(string repoName, string sid, WebTrustee trustee);
        WebAttributes[] GetAccountAttributesList(string repoName, string sid, bool showSysAttr);
        void AddAccountAttribute(string repoName, string sid, WebAttributes attrInfo);
        void RemoveAccountAttributes(string repoName, string sid, WebAttributes[] list);
        void ModifyAccountAttributes(string repoName, string sid, WebAttributes attrInfo);
        AuditInfo GetAuditInfo(string repoName, string sid);
        AuditInfo SetAuditInfo(string repoName, string sid, AuditInfo auditInfo);
        string SetAccountName(string repoName, string id, WebTrusteeType type, string name);
        string AddRepositoryUser(string repoName, WebLfUser info);
        string AddWindowsAccount(string repoName, WebWindowsUser info);
        void DeleteAccounts(string repoName, string[] ids);
        string AddRepositoryGroup(string repoName, WebLFGroup info);
        void DeleteGroups(string repoName, string[] ids);
        void SetPasswordPolicy(string repoName, PasswordPolicyInfo info);
        void SetAccountLockout(string repoName, AccountLockoutInfo info);
        /// <summary>
        /// Sign-in returns a string, while sign-out takes only the repository name and no value
        /// from the sign-in.
        /// </summary>
        string SignInSystemManager(string repoName, string userName, string password);
        void SignOutSystemManager(string repoName);
        /// <summary>
        /// The group-member methods keep the names as spelled; extractAvailable and count are
        /// passed through with the search.
        /// </summary>
        GroupMembers GetGroupMemebers(string repoName, string sid, string searchString, int count, bool extractAvailable);
        GroupMembers GetAvailableGroupMemebers(string repoName, string sid, string searchString, int count);
        GroupMembers SetGroupMemebers(string repoName, string sid, WebTypeTrustee[] memberList, int count);
        NamedUsersDevice[] GetNamedUserList(string repoName, string sid, bool showSysAttr);
        void DeleteNamedUser(string repoName, NamedUsersDevice[] entryList);
        /// <summary>
        /// Adds and removes named users in one call from two separate lists.
        /// </summary>
        void UpdateNamedUser(string repoName, WebTypeTrustee[] appendList, WebTypeTrustee[] removeList);
        WebServerProfile[] GetLDAPServerProfileList(string repoName, string sid, bool showSysAttr);
        void SetLDAPServerProfileInfo(string repoName, int id, WebServerProfile profile);
        void CreateLDAPServerProfileInfo(string repoName, WebServerProfile profile);
        /// <summary>
        /// LDAP profiles are edited by a single int id and deleted by an id array.
        /// </summary>
        void DeleteLDAPServerProfileInfo(string repoName, int[] idList);
        string[] GetAssociatedTemplates(string repoName);
        void RemoveAssociatedTemplate(string repoName, string templateName);
        void SetFieldsProperty(string repoName, WebProperty[] properties);
        /// <summary>
        /// The isClear flag is sent with the option, and the resulting WebOutlookOption is
        /// returned.
        /// </summary>
        WebOutlookOption SetOutlookImport(string repoName, WebOutlookOption option, bool isClear);

        /// <summary>
        /// Each cloud setter takes and returns the same configuration type, so callers get the
        /// stored settings back.
        /// </summary>
        Web.Util.Cloud.WebLaserAppConfigure SetLaserAppConfigure(string repoName, Web.Util.Cloud.WebLaserAppConfigure laserAppConfig);
        Web.Util.Cloud.WebDocuSignConfigure SetDocuSignConfigure(string repoName, Web.Util.Cloud.WebDocuSignConfigure docuSignConfig);
        Web.Util.Cloud.ImportServiceConfigure SetImportServicesConfigure(string repoName, Web.Util.Cloud.ImportServiceConfigure importServicesConfig);

        //Data Tables
        string[][] GetTableView(string repoName, string extTableName);
        /// <summary>
        /// External tables use int ids for creation and removal; GetTableView above returns a
        /// jagged string array addressed by table name.
        /// </summary>
        WebExtTable[] GetAllExternalTables(string repoName);
        int CreateExternalTable(string repoName, WebExtTable table);
        void RemoveExternalTables(string repoName, int[] ids);
        void EditExternalTable(string repoName, WebExtTable table);

        /// <summary>
        /// Returns a long, so totals beyond the int range fit in the result.
        /// </summary>
        long CalculateRepositorySize(string repoName);
    }
}
