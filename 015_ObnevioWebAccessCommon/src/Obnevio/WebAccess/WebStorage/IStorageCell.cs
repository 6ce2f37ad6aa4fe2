namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A named value in web storage.
    /// </summary>
    public interface IStorageCell<DataType>
    {
        string Name { get; }
        DataType Read();
        void Write(DataType data);
    }
}
