// Stand-in for the repository's older COM API (LFSO91Lib): an earlier text of a sticky note
namespace LFSO91Lib
{
    public class LFStickyNoteRevision : ILFStickyNoteRevision
    {
        internal LFStickyNoteRevision(string userName, System.DateTime timestamp, string text)
        {
            UserName = userName;
            Timestamp = timestamp;
            Text = text;
        }

        public string UserName { get; private set; }
        public object Timestamp { get; private set; }
        public string Text { get; private set; }
    }
}
