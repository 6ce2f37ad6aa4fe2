namespace Obnevio.WebAccess.WebStorage
{
    public static partial class WebStorageUtil
    {
        /// <summary>The session id of the web storage every session shares.</summary>
        public const string GlobalSessionID = "<global>";
    }
}
