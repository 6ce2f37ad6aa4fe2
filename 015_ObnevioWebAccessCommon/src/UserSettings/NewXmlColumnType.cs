namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// What a listing column shows: a system column, a field, or a recycle bin column.
    /// </summary>
    public enum NewXmlColumnType
    {
        Unknown,
        System,
        Field,
        RecycleBin,
    }
}
