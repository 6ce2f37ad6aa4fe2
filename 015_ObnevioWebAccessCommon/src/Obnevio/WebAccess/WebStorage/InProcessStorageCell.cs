/*
 * Holds one named value for InProcessStateServer. Read returns the copy taken when the cell was
 * created or last written through it, and Write updates both that copy and the server's entry.
 */
namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Simple in-memory storage cell implementation
    /// </summary>
    internal class InProcessStorageCell<DataType> : IStorageCell<DataType>
    {
        protected DataType m_Data;

        public InProcessStorageCell(string name, InProcessStateServer server)
        {
            m_Name = name;
            m_Server = server;
        }

        public InProcessStorageCell(string name, DataType data, InProcessStateServer server)
        {
            m_Data = data;
            m_Name = name;
            m_Server = server;
        }

        protected string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        private InProcessStateServer m_Server;

        /// <summary>
        /// Writes made through another cell of the same name after this cell was created are not
        /// seen here.
        /// </summary>
        public DataType Read()
        {
            return m_Data;
        }


        public void Write(DataType data)
        {
            m_Data = data;
            m_Server.SetStorage<DataType>(m_Name, data);
        }
    }

}
