// Stand-in for the repository client SDK: repository-wide options, read from the store's settings.json.
using System.Globalization;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        readonly RepositoryStore m_store;

        public RepositoryOptions(ISession session)
        {
            Session s = Entries.Of(session);
            m_store = s.Store;
            m_store.Read(data => s.GetAccount(data));
        }

        string Text(string key, string fallback)
        {
            string v;
            return m_store.Settings.TryGetValue(key, out v) ? v : fallback;
        }

        int Number(string key, int fallback)
        {
            int n;
            return int.TryParse(Text(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : fallback;
        }

        public string WatermarkHeader { get { return Text("WatermarkHeader", ""); } }
        public string WatermarkFooter { get { return Text("WatermarkFooter", ""); } }
        public int WatermarkHeaderPointSize { get { return Number("WatermarkHeaderPointSize", 10); } }
        public int WatermarkFooterPointSize { get { return Number("WatermarkFooterPointSize", 10); } }
        public int WatermarkPointSize { get { return Number("WatermarkPointSize", 50); } }
        public int WatermarkRotationAngle { get { return Number("WatermarkRotationAngle", 0); } }
        /// <summary>0 to 2, left to right.</summary>
        public int WatermarkXPosition { get { return Number("WatermarkXPosition", 1); } }
        /// <summary>0 to 2, top to bottom.</summary>
        public int WatermarkYPosition { get { return Number("WatermarkYPosition", 1); } }
    }
}
