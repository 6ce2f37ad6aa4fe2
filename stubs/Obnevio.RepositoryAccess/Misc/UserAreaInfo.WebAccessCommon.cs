// Stand-in for the repository client SDK: user areas made by name, and the area's entries with their data.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaInfo
    {
        /// <summary>A new area description, to be made with UserArea.Create.</summary>
        public UserAreaInfo()
        {
        }

        public string Name
        {
            get { return m_name ?? m_areaId; }
            set { m_name = value; }
        }

        private string m_name;

        internal Session Session { get { return m_session; } }

        internal string AreaKey(StoreData data)
        {
            return Key(data);
        }
    }
}
