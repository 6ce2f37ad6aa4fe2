/*
 * Declares the case-management operations that web-access code calls: reading and changing case
 * types, case instances, their files, plans, saved filters, views, roles and reports. Every member
 * takes a repository name as its first argument, so each call is scoped to one repository. Most
 * operations that change something return a bool, and lookups return the WebAccess model types.
 */
using System.Collections.Generic;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    internal interface ICaseManagementService
    {
        List<WACaseType> GetAllCaseTypes(string repoName);

        /// <summary>
        /// Takes plain property values and entity models as two separate dictionaries;
        /// setDefaultState is passed through as a flag.
        /// </summary>
        bool CreateCaseInstance(string repoName, string caseTypeId, int entryId,
            Dictionary<string, object> caseProps, Dictionary<string, WAEntityModel> waEntities, bool setDefaultState);

        bool DeleteCaseInstance(string repoName, string caseId);

        bool UpdateCaseInstance(string repoName, string caseId, Dictionary<string, object> caseProps, Dictionary<string, WAEntityModel> waEntities);

        WACase GetCaseInfo(string repoName, string caseId);

        /// <summary>
        /// File content is not passed in here; the upload token refers to it, and propName with
        /// memberId pick the target property.
        /// </summary>
        bool UploadBusinessEntityFileForCase(string repoName, string uploadManToken, string caseId, string propName, string memberId);

        bool UploadCaseLogo(string repoName, string uploadManToken, string caseId);

        /// <summary>
        /// This and the next method take the same arguments and return the same type, differing
        /// only in the Bytes and String forms of the result.
        /// </summary>
        DownloadFileInformation DownloadBusinessEntityFileBytes(string repoName, string caseId, string propName, string memberId);

        DownloadFileInformation DownloadBusinessEntityFileString(string repoName, string caseId, string propName, string memberId);

        string GetCaseImageUrl(string repoName, string caseId);

        IEnumerable<WAReflectedProperty> GetCaseProperties(string repoName, string caseId, bool showPrivate);

        List<WACasePlan> GetCasePlans(string repoName, string caseTypeId);

        /// <summary>
        /// The result is a two-level map keyed by strings, with InputProperty values at the inner
        /// level.
        /// </summary>
        IDictionary<string, IDictionary<string, Obnevio.BPM.CaseManagement.InputProperty>> GetExecutionInput(string repoName, string planId);

        /// <summary>
        /// Takes a whole WACase, not a case id as the other case methods do.
        /// </summary>
        bool ExecuteCasePlan(string repoName, WACase caseInfo, string planId, Dictionary<string, object> planExecProps);

        /// <summary>
        /// The overwrite flag is passed through for the case where filterName is already saved.
        /// </summary>
        bool SaveCaseFilterXML(string repoName, string caseTypeId, string filterName, string filterXml, bool overwrite);

        List<string> GetAvailableCaseFilterNames(string repoName, string caseTypeId);

        string GetFilterXmlByName(string repoName, string caseTypeId, string filterName);

        bool CreateCaseType(string repoName, Dictionary<string, object> caseTypeProps);

        void CreateCaseView(string repoName, string caseTypeId, Dictionary<string, string> caseViewProps);

        List<WAEntity> GetRolesForCaseType(string repoName, string caseTypeId);

        bool SetActiveRoleForType(string repoName, string caseTypeId, string roleId);

        CaseHtml GetCaseViewsForCase(string repoName, string caseId, string caseTypeId);

        bool UpdateCaseType(string repoName, string caseTypeId, Dictionary<string, object> caseTypeProps);

        WACaseType GetCaseTypeInfo(string repoName, string caseTypeId, bool loadBasicInfo);

        Dictionary<string, object> GetCaseReport(string repoName, string caseTypeId, string caseId, int startDiff, int numDiff);

		string GetNewCaseHtml(string repoName, string caseTypeId);

        List<CompareTypeWrapper> GetCompareTypes(string repoName);

        List<Operand> GetQueryablePropsAndEntities(string repoName, string caseTypeId);
    }
}
