// Stand-in for the repository client SDK: what a linked document's disposition does to a record (the character codes of the web app's WebRetentionTriggerAction).
namespace Obnevio.RepositoryAccess.Records
{
    public enum RetentionTriggerAction
    {
        /// <summary>The record is destroyed wherever it is.</summary>
        DestroyAll = 'A',
        Destroy = DestroyAll,
        /// <summary>The record's final disposition is carried out.</summary>
        FinalDispositionAction = 'F',
        FinalDispositionTrigger = FinalDispositionAction,
        DestroyRelationship = FinalDispositionAction,
        /// <summary>The record is transferred to the criterion's location.</summary>
        TransferSpecifiedLocation = 'X',
        ForwardToDestinationLocation = TransferSpecifiedLocation,
    }
}
