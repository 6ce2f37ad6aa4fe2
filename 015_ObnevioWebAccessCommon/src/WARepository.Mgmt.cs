namespace Obnevio.WebAccess.Common
{
    public partial class WARepository
    {
        /// <summary>The server administrator the connection works as (see ConnectionManager.CheckSystemManagerConnected).</summary>
        public string SystemManagerName { get; internal set; }
    }
}
