namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// How a checked-out document's electronic file is saved back, as the check-in dialogs offer it
    /// (option values 0 new version, 1 new document, 2 overwrite, 3 new document in link group).
    /// </summary>
    public enum EDocCheckinOption
    {
        AddVersion = 0,
        Document = 1,
        OverwriteDocument = 2,
        NewLinkedDocument = 3
    }
}
