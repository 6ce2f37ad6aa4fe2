namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A volume of the repository as the option pages and the connector service list it.
    /// </summary>
    public class WAVolumeInfo
    {
        public string name;
        public int id;
    }
}
