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

        public string WatermarkHeader { get { string v; return m_changes.TryGetValue("WatermarkHeader", out v) ? v : Text("WatermarkHeader", ""); } set { m_changes["WatermarkHeader"] = value ?? ""; } }
        public string WatermarkFooter { get { string v; return m_changes.TryGetValue("WatermarkFooter", out v) ? v : Text("WatermarkFooter", ""); } set { m_changes["WatermarkFooter"] = value ?? ""; } }
        public int WatermarkHeaderPointSize { get { return Get("WatermarkHeaderPointSize", 10); } set { Set("WatermarkHeaderPointSize", value); } }
        public int WatermarkFooterPointSize { get { return Get("WatermarkFooterPointSize", 10); } set { Set("WatermarkFooterPointSize", value); } }
        public int WatermarkPointSize { get { return Get("WatermarkPointSize", 50); } set { Set("WatermarkPointSize", value); } }
        public int WatermarkRotationAngle { get { return Get("WatermarkRotationAngle", 0); } set { Set("WatermarkRotationAngle", value); } }
        /// <summary>0 to 2, left to right.</summary>
        public int WatermarkXPosition { get { return Get("WatermarkXPosition", 1); } set { Set("WatermarkXPosition", value); } }
        /// <summary>0 to 2, top to bottom.</summary>
        public int WatermarkYPosition { get { return Get("WatermarkYPosition", 1); } set { Set("WatermarkYPosition", value); } }
    }
}
