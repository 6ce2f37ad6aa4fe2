// Stand-in for the repository's older COM API (LFSO91Lib): a note on a page with its earlier texts, kept in the store's annotation record
using System;
using System.Globalization;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public class LFStickyNote : StoredAnnotation, ILFStickyNote
    {
        internal LFStickyNote(LFPage page, AnnotationRecord record) : base(page, record) { }

        public int Revisions
        {
            get { return Record.History.Count; }
        }
        /// <summary>The earlier texts, oldest first.</summary>
        public LFCollection RevisionHistory
        {
            get
            {
                var revisions = new LFCollection();
                foreach (string[] r in Record.History)
                    revisions.Items.Add(new LFStickyNoteRevision(r[0], DateTime.Parse(r[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime(), r[2]));
                return revisions;
            }
        }
        public uint Color
        {
            get { return GetColor("Color", 0x80FFFF); }
            set { Set("Color", value); }
        }
        /// <summary>The note's text; with KeepHistory the text it replaces is kept as a revision.</summary>
        public string Text
        {
            get { return Get("Text", ""); }
            set
            {
                string old = Get("Text", null);
                if (KeepHistory && old != null && old != value)
                    Record.History.Add(new[] { Page.Database.Session.UserName, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture), old });
                Set("Text", value);
            }
        }
        public bool KeepHistory
        {
            get { return Get("KeepHistory", "False") == "True"; }
            set { Set("KeepHistory", value); }
        }
        public LFPoint Position
        {
            get { return PointAt(0); }
        }
    }
}
