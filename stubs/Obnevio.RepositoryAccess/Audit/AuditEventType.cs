// Stand-in for the repository client SDK: the audited actions that can ask for a reason.
namespace Obnevio.RepositoryAccess.Audit
{
    public enum AuditEventType
    {
        /// <summary>Documents copied out of the repository (sent by e-mail or shared); a number of its own after the others.</summary>
        CopiedOutOfRepository = 100,
        DeleteEntry = 1,
        DeletePage,
        DeleteDocumentVersion,
        DeleteElectronicFile,
        DeleteVolume,
        Export,
        ExportDocument,
        ExportBriefcase,
        ExportCheckout,
        Print,
        PrintDocument,
        DocumentOpened,
        ExportEdoc,
        ExportedLFBriefcase,
        EXPORT_DOCUMENT_CONTENTS,
        PRINT_DOCUMENT_CONTENTS,
        /// <summary>Documents handed to an outside service (sent for e-signature).</summary>
        GetRelatedResources,
        /// <summary>The validity of a document's signatures looked at (the signature validation report).</summary>
        DocumentCertificationViewed,
    }
}
