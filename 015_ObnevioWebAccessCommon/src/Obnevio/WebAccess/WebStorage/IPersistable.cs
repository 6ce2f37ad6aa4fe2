namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// A persisted object that is read at the start of a request and written at its end.
    /// </summary>
    public interface IPersistable
    {
        void Load();
        void Persist();
    }
}
