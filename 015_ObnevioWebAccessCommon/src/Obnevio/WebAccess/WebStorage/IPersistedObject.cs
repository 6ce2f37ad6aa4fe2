namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A value kept in web storage under a key; Persist writes it back where the storage needs it.
    /// </summary>
    public interface IPersistedObject<DataType>
    {
        DataType Value { get; set; }
    }
}
