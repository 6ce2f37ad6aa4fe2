// Stand-in for the repository's older COM API (LFSO91Lib): the LFServer object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFServer : ILFServer
    {
        readonly LFDatabase m_database;

        internal LFServer(LFDatabase database)
        {
            m_database = database;
        }


        public string Serial { get; set; }
        /// <summary>Whether the store's "Features" setting names the feature.</summary>
        public bool HasFeature(object p0)
        {
            string name = p0 is LFFeature ? ((LFFeature)p0).ToString().Replace("LF_FEATURE_", "") : System.Convert.ToString(p0);
            foreach (string f in m_database.Session.Repository.GetServer().Features)
                if (string.Equals(f.Replace("_", ""), name.Replace("_", ""), System.StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
        /// <summary>The server's version, as the newer API's session reports it.</summary>
        public string Version
        {
            get { return m_database.Session.ServerVersion; }
        }
        public string DefaultDatabase
        {
            get { return m_database.Name; }
        }
        public int ListeningPort { get; set; }
        public int SSLPort { get; set; }
        public string Name
        {
            get { return Obnevio.RepositoryAccess.ClientHelper.SerializedConnectionString.Parse(m_database.Session.SerializeToLFConnectionString()).Server; }
        }
    }
}
