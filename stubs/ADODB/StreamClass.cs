// Stand-in for the ADO COM library: a stream of bytes kept in memory, loaded from a file.
using System;
using System.IO;

namespace ADODB
{
    public class StreamClass : Stream
    {
        private bool m_open;

        public byte[] Bytes { get; private set; }

        public void Open(object source, ConnectModeEnum mode, StreamOpenOptionsEnum options, string userName, string password)
        {
            m_open = true;
            Bytes = new byte[0];
        }

        public void LoadFromFile(string fileName)
        {
            if (!m_open)
                throw new InvalidOperationException("The stream is not open.");
            Bytes = File.ReadAllBytes(fileName);
        }

        public void Flush()
        {
        }
    }
}
