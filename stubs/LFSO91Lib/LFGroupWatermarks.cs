// Stand-in for the repository's older COM API (LFSO91Lib): the watermarks of the connection's user, read from the repository store.
namespace LFSO91Lib
{
    public class LFGroupWatermarks : ILFGroupWatermarks
    {
        readonly System.Collections.Generic.IList<string> m_watermarks;

        internal LFGroupWatermarks(System.Collections.Generic.IList<string> watermarks)
        {
            m_watermarks = watermarks;
        }

        /// <summary>The watermark at a one-based position.</summary>
        public string this[int index]
        {
            get { return m_watermarks[index - 1]; }
        }

        public int Count
        {
            get { return m_watermarks.Count; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_watermarks.GetEnumerator();
        }
    }
}
