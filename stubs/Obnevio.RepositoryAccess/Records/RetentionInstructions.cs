// Stand-in for the repository client SDK: what is kept of a record at a transfer or its final disposition (the values of the web app's WebRetentionInstructions).
namespace Obnevio.RepositoryAccess.Records
{
    /// <summary>
    /// The declaration order is the one for which Mono's ToString() gives Indeterminate,
    /// RetainMetaData, Destroy, RetainAllData and NotApplicable.
    /// </summary>
    public enum RetentionInstructions
    {
        Indeterminate = 0,
        Keep = 1,
        /// <summary>The metadata is kept, the pages and electronic files are destroyed.</summary>
        RetainMetaData = 1,
        EnableMetaDataTrackingDestroyStoredDocumentForDispositionStage = 1,
        DestroyRecords = 2,
        /// <summary>Nothing is kept.</summary>
        Destroy = 2,
        DestroyObnevioMetadata = 2,
        EnableMetadataTracking = 3,
        /// <summary>Everything is kept.</summary>
        RetainAllData = 3,
        Transfer = 3,
        NotApplicable = 4,
    }
}
