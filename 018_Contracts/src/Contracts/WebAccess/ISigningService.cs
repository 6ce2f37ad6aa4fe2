using System;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Digital signatures of documents and briefcases, and connection sharing for the signing client.
    /// </summary>
    interface ISigningService
    {
        string GetShareConnectionKey(string repository, string currentUser);
        ExportInfo GetExportInfo(string repository, string currentUser);
        bool ShareConnectionByKey(string repository, string user, string sharingKey);
        string GetManifestByIdVersion(string repository, int id, int version);
        string GetManifestByIdVersionWithAllSigs(string repository, int id, int version, bool removePreviousSigs, string curSigThumbprint);
        bool SignDocManifestByIdVersionEx(string repository, int id, int version, string publicCertData, string manifestSigData, string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint, string oid);
        bool SignDocManifestByIdVersion(string repository, int id, int version, string publicCertData, string manifestSigData, string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint);
        Dictionary<string, object> SignDocManifestByIdVersionWithAllSigsEx(string repository, int id, int version, string publicCertData, string manifestSigData, string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint, string oid);
        Dictionary<string, object> SignDocManifestByIdVersionWithAllSigs(string repository, int id, int version, string publicCertData, string manifestSigData, string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint);
        HashSet<string> GetSignatureThumbprintSet(string repository, int[] docIDs);
        bool SetSigningDialogSettingsKeys(string repository, bool signExistingSigs, bool removeExistingSigs);
        Dictionary<string, string> GetSigningDialogSettingsKeys(string repository);
        Dictionary<string, object>[] GetSignaturesById(string repository, int id);
        bool DeleteSignatureById(string repository, int docID, int sigID);
        Dictionary<string, object> DeleteSignaturesById(string repository, int docID, int[] sigIDs, bool invalidateCounterSigs);
        Dictionary<string, object> VerifySignaturesById(string repository, int docID);
        Dictionary<string, SignatureValidityClass> VerifySignaturesBySigListByVersion(string repository, int docID, int[] sigList, bool compareToLatestVersion);
        Dictionary<string, object> VerifySignaturesBySigList(string repository, int docID, int[] sigList);
        bool CheckSharedConnectionValid(string repository);
        String GetBriefcaseHash(string repoName, string exportToken);
        bool SignBriefcase(string exportToken, string sessionId, string xmlSignature, string signatureComment, string signatureImage, string imageMimeType);
        bool IsSignedBriefcase(string importToken);
        bool SetImportAutoSigningSettings(string repository, string certThumbprint, string signingComment, string signingImagePath);
        Dictionary<string, string> GetImportAutoSigningSettings(string repository);
        Dictionary<string, bool> GetEnforceNSASuiteBSettings(string repository);
        bool EnableImportAutoSigning(string repository);
        bool PurgeAutoSignedEntries(string repository, int[] ids);
        SigInfo GetSignatureInfo(string repository, int docID, int currentSigId);
        bool SetLanguage(string localeString);
        String BeginSignedDocumentSearch(string repository, int[] entryIds);
        Contracts.WebAccess.FindSignedDocumentsProgress GetSignedDocumentSearchResults(string repository, string token);
        bool SignApplied(string repository);
        bool SignCancelled(string repository);
        bool SignAborted(string repository);
        bool LogoutLFSign(string repository);
    }
}
