// Stand-in for the repository client SDK: what is kept of a record at a transfer or its final disposition (the values of the web app's WebRetentionInstructions).
namespace Obnevio.RepositoryAccess.Records
{
    public enum RetentionInstructions
    {
        Indeterminate = 0,
        /// <summary>The metadata is kept, the pages and electronic files are destroyed.</summary>
        RetainMetaData = 1,
        Keep = RetainMetaData,
        EnableMetaDataTrackingDestroyStoredDocumentForDispositionStage = RetainMetaData,
        /// <summary>Nothing is kept.</summary>
        Destroy = 2,
        DestroyRecords = Destroy,
        DestroyObnevioMetadata = Destroy,
        /// <summary>Everything is kept.</summary>
        RetainAllData = 3,
        EnableMetadataTracking = RetainAllData,
        Transfer = RetainAllData,
        NotApplicable = 4,
    }
}
