namespace Obnevio.OfficePlugin.Connector
{
    /// <summary>How a repository document is handed out: its electronic file, or a shortcut to it.</summary>
    public enum ExportDocFormat
    {
        Electronic,
        Shortcut,
    }
}
