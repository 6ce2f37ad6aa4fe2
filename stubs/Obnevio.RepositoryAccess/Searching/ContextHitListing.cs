// Stand-in for the repository client SDK: the hits of a search's words in one entry (its name, field values and page text, line by line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class ContextHitListing : IDisposable
    {
        readonly List<ContextHit> m_hits = new List<ContextHit>();
        int m_contextLength;

        static readonly Regex s_textTerm = new Regex(@"\{\s*LF:(?:Basic|Text|FullText)\s*~=\s*""(?<val>[^""]*)""\s*\}", RegexOptions.IgnoreCase);
        static readonly Regex s_fieldTerm = new Regex(@"\{\s*\[[^\]]*\]\s*:\s*\[(?<field>[^\]]*)\]\s*~=\s*""(?<val>[^""]*)""\s*\}");

        internal ContextHitListing(StoreData data, RepositoryStore store, EntryRecord entry, string query, int contextLength)
        {
            m_contextLength = contextLength;
            string command = query ?? "";
            var words = new List<string>();
            foreach (Match m in s_textTerm.Matches(command))
                words.AddRange(Words(m.Groups["val"].Value));
            foreach (Match m in s_fieldTerm.Matches(command))
                foreach (string w in Words(m.Groups["val"].Value))
                    AddHits(HitType.FieldHit, FieldText(entry, m.Groups["field"].Value), w, 0, m.Groups["field"].Value);
            // Words outside braces are a basic search, as the search engine reads them.
            string bare = Regex.Replace(command, @"\{[^}]*\}|[&|()]|(^|\s)-", " ");
            words.AddRange(Words(bare.Replace("\"", " ")));

            foreach (string w in words.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                AddHits(HitType.EntryNameHit, entry.Name, w, 0, null);
                foreach (KeyValuePair<string, List<object>> f in entry.Fields)
                    AddHits(HitType.FieldHit, string.Join("; ", f.Value.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))), w, 0, f.Key);
                for (int i = 0; i < entry.Pages.Count; i++)
                {
                    string path = Path.Combine(store.ContentFolder(entry.Id), "p" + entry.Pages[i].PageId + ".txt");
                    if (entry.Pages[i].HasText && File.Exists(path))
                        AddHits(HitType.TextHit, File.ReadAllText(path, Encoding.UTF8), w, i + 1, null);
                }
            }
        }

        static IEnumerable<string> Words(string s)
        {
            return s.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string FieldText(EntryRecord entry, string field)
        {
            List<object> values;
            return entry.Fields.TryGetValue(field, out values) ? string.Join("; ", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))) : "";
        }

        void AddHits(HitType type, string text, string word, int page, string field)
        {
            string pattern = Regex.Escape(word).Replace("\\*", "\\w*").Replace("\\?", "\\w");
            int lineStart = 0;
            foreach (string line in (text ?? "").Split('\n'))
            {
                string l = line.TrimEnd('\r');
                foreach (Match m in Regex.Matches(l, pattern, RegexOptions.IgnoreCase))
                {
                    if (m.Length == 0)
                        continue;
                    // A long line is cut to the context length, keeping the hit in view.
                    int from = m_contextLength > 0 && l.Length > m_contextLength ? Math.Max(0, Math.Min(m.Index - (m_contextLength - m.Length) / 2, l.Length - m_contextLength)) : 0;
                    string context = m_contextLength > 0 && l.Length > m_contextLength ? l.Substring(from, m_contextLength) : l;
                    m_hits.Add(new ContextHit
                    {
                        HitType = type,
                        Context = context,
                        Highlight1Offset = m.Index - from,
                        Highlight1Length = m.Length,
                        PageNumber = page,
                        PageOffset = lineStart,
                        FieldName = field,
                    });
                }
                lineStart += line.Length + 1;
            }
        }

        public int RowCount { get { return m_hits.Count; } }

        /// <summary>The hit at this 1-based number.</summary>
        public ContextHit GetContextHit(int row)
        {
            if (row < 1 || row > m_hits.Count)
                throw new ArgumentOutOfRangeException("row");
            return m_hits[row - 1];
        }

        public void Dispose()
        {
        }
    }
}
