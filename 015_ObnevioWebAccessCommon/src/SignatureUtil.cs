/*
 * Turns the session's cached signature relationships for one document into HTML rows and plain
 * lists for display. GetDocCounterSigLists fills three caller-owned tables from the session's
 * signature target cache: a signature ID to subject table, and two ID to ID-list tables named for
 * countersigning and for who signed. Each rendering or list method then looks up one signature ID
 * in one of the ID-list tables and resolves each related ID through the subject table.
 * TransposeTable reverses such a relation, with each resulting list sorted from highest ID to
 * lowest.
 */
using System;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class SignatureUtil
    {
        /// <summary>
        /// Clears all three output tables first so that no entry from an earlier call survives,
        /// then copies every cache entry across. The lists are assigned by reference, so the
        /// caller's tables and the cache hold the same List&lt;int&gt; objects, and changing a list
        /// through one changes it in the other.
        /// </summary>
        public static void GetDocCounterSigLists(WebAccessSession WASession, LFDocument doc, LFDocumentSignatureCollection coll, Dictionary<int, String> idSubject_Table, Dictionary<int, List<int>> countersigned_Table, Dictionary<int, List<int>> whosigned_Table)
        {
            idSubject_Table.Clear();
            countersigned_Table.Clear();
            whosigned_Table.Clear();

            SignatureTargetCacheObj obj = WASession.GetSignatureTargetCache(doc, coll);

            foreach(KeyValuePair<int, string> kvp in obj.idSubject_Table)
            {
                idSubject_Table[kvp.Key] = kvp.Value;
            }
            foreach(KeyValuePair<int, List<int>> kvp in obj.countersigned_Table)
            {
                countersigned_Table[kvp.Key] = kvp.Value;
            }
            foreach(KeyValuePair<int, List<int>> kvp in obj.whosigned_Table)
            {
                whosigned_Table[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Builds the reverse relation in a fresh dictionary before touching outTable, so the
        /// result stays right even when inTable and outTable are the same object. For example, {5:
        /// [2, 3], 7: [3]} becomes {2: [5], 3: [7, 5]}: each listed ID collects every key that
        /// listed it, and each list is then sorted in descending order. A key with an empty list
        /// leaves no entry, and an ID repeated in one list adds its key twice. The method returns
        /// the outTable instance it filled.
        /// </summary>
        public static Dictionary<int, List<int>> TransposeTable(Dictionary<int, List<int>> inTable, Dictionary<int, List<int>> outTable)
        {
            Dictionary<int, List<int>> table = new Dictionary<int, List<int>>();
            foreach (KeyValuePair<int, List<int>> kvp in inTable)
            {
                int inKey = kvp.Key;
                foreach (int outKey in kvp.Value)
                {
                    if (!table.ContainsKey(outKey))
                    {
                        table[outKey] = new List<int>();
                    }
                    table[outKey].Add(inKey);
                }
            }
            outTable.Clear();
            foreach (KeyValuePair<int, List<int>> kvp in table)
            {
                // Comparing y to x, rather than x to y, orders each list from highest ID to
                // lowest.
                kvp.Value.Sort(delegate(int x, int y) { return y.CompareTo(x); });
                List<int> list = kvp.Value;
                outTable[kvp.Key] = list;
            }
            return outTable;
        }

        /// <summary>
        /// Returns an empty string when the signature or database is null, when the ID is not
        /// positive, or when the table has no non-empty list for that ID. Every ID in the list must
        /// have an entry in idSubject_Table, or the indexer throws KeyNotFoundException.
        /// </summary>
        public static String GetWhoSignedHTML(LFDocumentSignature sig, LFDatabase db, int sigID, Dictionary<int, List<int>> whoSignedTable, Dictionary<int, String> idSubject_Table)
        {
            if (sig == null || db == null || sigID <= 0)
            {
                return "";
            }

            if (!whoSignedTable.ContainsKey(sigID) || whoSignedTable[sigID] == null || whoSignedTable[sigID].Count == 0)
            {
                return "";
            }

            List<String> displayIDs = new List<string>();
            List<String> displaySubjects = new List<string>();
            foreach (int displayID in whoSignedTable[sigID])
            {
                displayIDs.Add(displayID.ToString());
                displaySubjects.Add(idSubject_Table[displayID]);
            }

            // Joins the IDs with underscores for the hidden input. For document 12, signature 4
            // and list [9, 7], this gives "9_7", and the links get the IDs whoSignedLink_12_4_9
            // and whoSignedLink_12_4_7.
            String displayIDsStr = String.Join("_", displayIDs.ToArray());
            String[] displayIDArray = displayIDs.ToArray();
            String[] subjectArray = displaySubjects.ToArray();

            String[] copyOfArray = new String[displayIDArray.Count()];

            for (int i = 0; i < displayIDArray.Count(); i++)
            {
                String html = "<a href=\"#\" class=\"ViewWhoSignedSigLink\" id=\"whoSignedLink_{1}_{2}_{3}\">{0}</a>";
                // Only the subject text is HTML-encoded; the other placeholders are integers, and
                // the title comes from the string table without encoding.
                copyOfArray[i] = String.Format(html, HttpUtility.HtmlEncode(subjectArray[i]), ((ILFDocumentSignature)sig).DocumentID, sigID, displayIDArray[i]);
            }
            
            String linksStr = String.Join(" , ", copyOfArray);

            // Placeholder {2} carries the underscore-joined list, and {3}_{4} make the input's ID
            // distinct for each document and signature pair. A page that shows several signatures
            // therefore gets separate WhoSignedList elements.
            String format = "<tr><td class=\"PromptColumn\" VALIGN=\"top\">{0} : <input type=hidden value=\"{2}\" id=\"WhoSignedList_{3}_{4}\"></td><td>{1}</td></tr>";
            String title = StringTable.GetString("WHO_SIGNED");

            return String.Format(format, title, linksStr, displayIDsStr, ((ILFDocumentSignature)sig).DocumentID, sigID);
        }

        /// <summary>
        /// Builds the same row structure as GetWhoSignedHTML, but from the countersign table. It
        /// differs only in the link class, the ID prefixes counterSigLink and CounterSigList, and
        /// the COUNTERSIGNS title. It applies the same empty-string guards and the same requirement
        /// that every listed ID has a subject.
        /// </summary>
        public static String GetCounterSignedOuterHTML(LFDocumentSignature sig, LFDatabase db, int sigID, Dictionary<int, List<int>> counterSigned_Table, Dictionary<int, String> idSubject_Table)
        {
            if (sig == null || db == null || sigID <= 0)
            {
                return "";
            }

            if (!counterSigned_Table.ContainsKey(sigID) || counterSigned_Table[sigID] == null || counterSigned_Table[sigID].Count == 0)
            {
                return "";
            }
            
            List<String> displayIDs = new List<string>();
            List<String> displaySubjects = new List<string>();
            foreach (int displayID in counterSigned_Table[sigID])
            {
                displayIDs.Add(displayID.ToString());
                displaySubjects.Add(idSubject_Table[displayID]);
            }

            String displayIDsStr = String.Join("_", displayIDs.ToArray());
            String[] displayIDArray = displayIDs.ToArray();
            String[] subjectArray = displaySubjects.ToArray();

            String[] copyOfArray = new String[displayIDArray.Count()];

            for (int i = 0; i < displayIDArray.Count(); i++)
            {
                String html = "<a href=\"#\" class=\"ViewCounterSigLink\" id=\"counterSigLink_{1}_{2}_{3}\">{0}</a>";
                copyOfArray[i] = String.Format(html, HttpUtility.HtmlEncode(subjectArray[i]), ((ILFDocumentSignature)sig).DocumentID, sigID, displayIDArray[i]);
            }

            String linksStr = String.Join(" , ", copyOfArray);

            String format = "<tr><td class=\"PromptColumn\" VALIGN=\"top\">{0} : <input type=hidden value=\"{2}\" id=\"CounterSigList_{3}_{4}\"></td><td>{1}</td></tr>";
            String title = StringTable.GetString("COUNTERSIGNS");

            return String.Format(format, title, linksStr, displayIDsStr, ((ILFDocumentSignature)sig).DocumentID, sigID);
        }

        /// <summary>
        /// Uses the same guards as the HTML builders but returns an empty list instead of an empty
        /// string. Otherwise it returns the related IDs as decimal strings, in table order.
        /// </summary>
        public static List<String> GetSignatureIds(LFDocumentSignature sig, LFDatabase db, int sigID, Dictionary<int, List<int>> signatureTable, Dictionary<int, String> idSubject_Table)
        {
            List<String> displayIDs = new List<string>();

            if (sig == null || db == null || sigID <= 0)
            {
                return displayIDs;
            }

            if (!signatureTable.ContainsKey(sigID) || signatureTable[sigID] == null || signatureTable[sigID].Count == 0)
            {
                return displayIDs;
            }
            
            foreach (int displayID in signatureTable[sigID])
            {
                displayIDs.Add(displayID.ToString());
            }
            
            return displayIDs;
        }

        /// <summary>
        /// Returns the related signatures' subjects, HTML-encoded, in the same order in which
        /// GetSignatureIds gives their IDs, so the two lists pair up by index. A related ID missing
        /// from idSubject_Table throws KeyNotFoundException.
        /// </summary>
        public static List<String> GetSignatureNames(LFDocumentSignature sig, LFDatabase db, int sigID, Dictionary<int, List<int>> signatureTable, Dictionary<int, String> idSubject_Table)
        {
            List<String> displaySubjects = new List<string>();

            if (sig == null || db == null || sigID <= 0)
            {
                return displaySubjects;
            }

            if (!signatureTable.ContainsKey(sigID) || signatureTable[sigID] == null || signatureTable[sigID].Count == 0)
            {
                return displaySubjects;
            }
            
            foreach (int displayID in signatureTable[sigID])
            {
                displaySubjects.Add(HttpUtility.HtmlEncode(idSubject_Table[displayID]));
            }
            
            return displaySubjects;
        }
    }
}
