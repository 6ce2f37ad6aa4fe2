/*
 * Reads the journal attached to a repository entry and returns its entries as plain JournalEntry
 * objects. When a search string is given, it keeps only entries whose text contains it. The
 * overload taking a database and an ID fetches the entry and delegates to the entry-based
 * overload.
 */
using System;
using System.Collections.Generic;
using LFSO91Lib;
using Web.Util;
using System.Web;
using Obnevio.WebAccess.Common.Services;

namespace Obnevio.WebAccess.Common
{
    public class JournalEntry
    {
        public long ID
        {
            get;
            set;
        }
        public string Schema
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }
        public DateTime Timestamp
        {
            get;
            set;
        }
    }
    /* object managing user journals. journals are notes or checkin comments left behind by users.
     * interface to be used at report generation time */
    public class JournalsManager : IDisposable
    {
        private static void AddJournalEntry(ILFJournalEntry current, List<JournalEntry> list)
        {
            // Copies the ID, schema, text and timestamp into a new JournalEntry, so the result no
            // longer depends on the journal object.
            list.Add(new JournalEntry { ID = current.ID, Schema = current.Schema, Text = current.Text, Timestamp = current.Timestamp });
        }

        /* only @entry matters, searchString does not matter but is done here rather than in webMethods */
        public JournalEntry[] GetJournal(ILFEntry entry, bool refresh, string searchString, HttpServerUtility server)
        {
            ILFJournal journal = new LFJournalClass();
            journal.ReadAttachedJournal(entry);
            List<JournalEntry> entries = new List<JournalEntry>();
            // A null or empty search string returns every journal entry, in the order MoveNext
            // yields them.
            if (String.IsNullOrEmpty(searchString))
            {
                while (journal.MoveNext())
                {
                    ILFJournalEntry current = journal.Current;
                    AddJournalEntry(current, entries);
                }
            }
            else
            {
                while (journal.MoveNext())
                {
                    ILFJournalEntry current = journal.Current;
                    string schemaText = current.Text;
                    // For HTML notes, the text goes through HtmlSanitizer with two empty lists and
                    // is then HTML-decoded, so the search runs on that result rather than on the
                    // raw markup.
                    if (current.Schema.StartsWith("Content-Type: text/html;"))
                    {
                        schemaText = server.HtmlDecode(
                            new HtmlSanitizer().Sanitize(schemaText, new string[0], new string[0]));
                    }
                    // The match is a case-insensitive substring test, so searching "memo" finds
                    // "Memo sent". Entries with empty text are skipped.
                    if (!String.IsNullOrEmpty(schemaText) && (schemaText).IndexOf(searchString,
                        StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        AddJournalEntry(current, entries);
                    }
                }
            }
            return entries.ToArray();
        }
        public JournalEntry[] GetJournal(ILFDatabase db, int id, bool refresh, string searchString, HttpServerUtility server)
        {
            // The ID is looked up in the given database, and the result is cast to ILFEntry before
            // delegating.
            ILFEntry entry = (ILFEntry)db.GetEntryByID(id);
            return GetJournal(entry, refresh, searchString, server);
        }
        public void Dispose()
        {
        }
    }
}
