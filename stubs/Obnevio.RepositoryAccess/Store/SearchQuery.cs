// Stand-in for the repository server's search engine: parses a search command and matches entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Obnevio.RepositoryAccess.Store
{
    /// <summary>
    /// Supported syntax: terms in braces joined with &amp; (or juxtaposition), | and - (not), with
    /// parentheses. Terms: {LF:Name="pat*"}, {LF:id=5}, {LF:Basic~="words"} (names, field values
    /// and page text), {LF:Text~="words"} (page text), {LF:LookIn="\path"}, {LF:Template="name"},
    /// {LF:Type="DFS"}, {LF:Creator="name"}, {LF:RecordState="state"} (RecordRules.HasState),
    /// {[Template]} and {[Template]:[Field] op "value"} with
    /// op one of = ~= &lt; &lt;= &gt; &gt;= &lt;&gt;. Words outside braces are a basic search.
    /// </summary>
    internal sealed class SearchQuery
    {
        readonly List<string> m_tokens;
        int m_pos;
        readonly StoreData m_data;
        readonly RepositoryStore m_store;
        readonly Dictionary<int, string> m_textCache = new Dictionary<int, string>();

        SearchQuery(string command, StoreData data, RepositoryStore store)
        {
            m_tokens = Tokenize(command ?? "");
            m_data = data;
            m_store = store;
        }

        /// <summary>The matching entries with their hit counts.</summary>
        public static Dictionary<int, int> Run(string command, StoreData data, RepositoryStore store, IEnumerable<EntryRecord> candidates)
        {
            var q = new SearchQuery(command, data, store);
            if (q.m_tokens.Count == 0)
                throw new ObnevioRepositoryException("The search is empty.", 20);
            Func<EntryRecord, int> test = q.ParseOr();
            if (q.m_pos != q.m_tokens.Count)
                throw new ObnevioRepositoryException("Syntax error in search near '" + q.m_tokens[q.m_pos] + "'.", 21);
            var result = new Dictionary<int, int>();
            foreach (EntryRecord e in candidates)
            {
                int hits = test(e);
                if (hits > 0)
                    result[e.Id] = hits;
            }
            return result;
        }

        static List<string> Tokenize(string s)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '{')
                {
                    int depth = 0, j = i;
                    bool quoted = false;
                    for (; j < s.Length; j++)
                    {
                        if (s[j] == '"') quoted = !quoted;
                        else if (!quoted && s[j] == '{') depth++;
                        else if (!quoted && s[j] == '}' && --depth == 0) break;
                    }
                    tokens.Add(s.Substring(i, Math.Min(j + 1, s.Length) - i));
                    i = j + 1;
                }
                else if ("&|-()".IndexOf(c) >= 0) { tokens.Add(c.ToString()); i++; }
                else if (c == '"')
                {
                    int j = s.IndexOf('"', i + 1);
                    if (j < 0) j = s.Length;
                    tokens.Add("{LF:Basic~=\"" + s.Substring(i + 1, j - i - 1) + "\"}");
                    i = j + 1;
                }
                else
                {
                    int j = i;
                    while (j < s.Length && !char.IsWhiteSpace(s[j]) && "{&|()\"".IndexOf(s[j]) < 0) j++;
                    tokens.Add("{LF:Basic~=\"" + s.Substring(i, j - i) + "\"}");
                    i = j;
                }
            }
            return tokens;
        }

        string Peek { get { return m_pos < m_tokens.Count ? m_tokens[m_pos] : null; } }

        Func<EntryRecord, int> ParseOr()
        {
            Func<EntryRecord, int> left = ParseAnd();
            while (Peek == "|")
            {
                m_pos++;
                Func<EntryRecord, int> a = left, b = ParseAnd();
                left = e => a(e) + b(e);
            }
            return left;
        }

        Func<EntryRecord, int> ParseAnd()
        {
            Func<EntryRecord, int> left = ParseUnary();
            while (Peek != null && Peek != "|" && Peek != ")")
            {
                if (Peek == "&") m_pos++;
                Func<EntryRecord, int> a = left, b = ParseUnary();
                left = e => { int x = a(e); if (x == 0) return 0; int y = b(e); return y == 0 ? 0 : x + y; };
            }
            return left;
        }

        Func<EntryRecord, int> ParseUnary()
        {
            string t = Peek;
            if (t == null)
                throw new ObnevioRepositoryException("The search ends too soon.", 21);
            m_pos++;
            if (t == "-")
            {
                Func<EntryRecord, int> inner = ParseUnary();
                return e => inner(e) > 0 ? 0 : 1;
            }
            if (t == "(")
            {
                Func<EntryRecord, int> inner = ParseOr();
                if (Peek != ")")
                    throw new ObnevioRepositoryException("Missing ')' in search.", 21);
                m_pos++;
                return inner;
            }
            if (t.StartsWith("{"))
                return Term(t.Substring(1, t.Length - 2));
            throw new ObnevioRepositoryException("Syntax error in search near '" + t + "'.", 21);
        }

        static readonly Regex s_term = new Regex(@"^\s*(?<key>LF:\w+|\[[^\]]*\](\s*:\s*\[[^\]]*\])?)\s*(?:(?<op>~=|<=|>=|<>|=|<|>)\s*(?:""(?<val>[^""]*)""|(?<val>[^,\s}]+)))?\s*(,.*)?$", RegexOptions.Singleline);

        Func<EntryRecord, int> Term(string body)
        {
            Match m = s_term.Match(body);
            if (!m.Success)
                throw new ObnevioRepositoryException("Syntax error in search term {" + body + "}.", 21);
            string key = m.Groups["key"].Value, op = m.Groups["op"].Value, val = m.Groups["val"].Value;
            if (key.StartsWith("["))
            {
                string[] parts = key.Split(new[] { ':' }, 2);
                string template = parts[0].Trim().Trim('[', ']');
                if (parts.Length == 1)
                    return e => TemplateName(e).Equals(template, StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                string field = parts[1].Trim().Trim('[', ']');
                return e =>
                {
                    if (template.Length > 0 && !TemplateName(e).Equals(template, StringComparison.OrdinalIgnoreCase))
                        return 0;
                    FieldRecord f = m_data.Fields.FirstOrDefault(x => x.Name.Equals(field, StringComparison.OrdinalIgnoreCase));
                    List<object> values;
                    if (f == null || !e.Fields.TryGetValue(f.Name, out values))
                        return op == "<>" ? 1 : 0;
                    return values.Count(v => Compare(FieldValueCollection.Normalize(f, v), op, val));
                };
            }
            switch (key.Substring(3).ToLowerInvariant())
            {
                case "name": return e => e.Id != RepositoryStore.RootFolderId && Compare(e.Name, op == "" ? "=" : op, val) ? 1 : 0;
                case "id": return e => Compare(e.Id, op == "" ? "=" : op, val) ? 1 : 0;
                case "creator": return e => Compare(Entries.AccountName(m_data, e.CreatorSid), "=", val) ? 1 : 0;
                case "template": return e => Compare(TemplateName(e), "=", val) ? 1 : 0;
                case "recordstate": return e => RecordRules.HasState(m_data, e, val) ? 1 : 0;
                case "type":
                    return e => val.ToUpperInvariant().IndexOf(e.Type == EntryType.Document ? 'D' : e.Type == EntryType.Shortcut ? 'S' : e.Type == EntryType.RecordSeries ? 'R' : 'F') >= 0 ? 1 : 0;
                case "lookin":
                    return e =>
                    {
                        string path = Entries.PathOf(m_data, e);
                        string root = val.TrimEnd('\\');
                        return path.StartsWith(root + "\\", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                    };
                case "text":
                case "fulltext":
                    return e => Words(val).All(w => Count(Text(e), w) > 0) ? Words(val).Sum(w => Count(Text(e), w)) : 0;
                case "basic":
                    return e =>
                    {
                        if (e.Id == RepositoryStore.RootFolderId) return 0;
                        string all = e.Name + "\n" + string.Join("\n", e.Fields.Values.SelectMany(v => v).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))) + "\n" + Text(e);
                        var words = Words(val);
                        return words.All(w => Count(all, w) > 0) ? words.Sum(w => Count(all, w)) : 0;
                    };
                default:
                    throw new ObnevioRepositoryException("Unknown search term " + key + ".", 21);
            }
        }

        string TemplateName(EntryRecord e)
        {
            TemplateRecord t = m_data.Templates.FirstOrDefault(x => x.Id == e.TemplateId);
            return t != null ? t.Name : "";
        }

        string Text(EntryRecord e)
        {
            string text;
            if (m_textCache.TryGetValue(e.Id, out text))
                return text;
            var sb = new StringBuilder();
            foreach (PageRecord p in e.Pages.Where(p => p.HasText))
            {
                string path = Path.Combine(m_store.ContentFolder(e.Id), "p" + p.PageId + ".txt");
                if (File.Exists(path))
                    sb.AppendLine(File.ReadAllText(path, Encoding.UTF8));
            }
            return m_textCache[e.Id] = sb.ToString();
        }

        static List<string> Words(string s)
        {
            return s.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        static int Count(string text, string word)
        {
            return Regex.Matches(text, WildcardPattern(word, false), RegexOptions.IgnoreCase).Count;
        }

        static string WildcardPattern(string value, bool whole)
        {
            string p = Regex.Escape(value).Replace("\\*", ".*").Replace("\\?", ".");
            return whole ? "^" + p + "$" : p;
        }

        static bool Compare(object actual, string op, string value)
        {
            if (actual == null)
                return false;
            if (op == "~=")
                return Words(value).All(w => Count(Convert.ToString(actual, CultureInfo.InvariantCulture), w) > 0);
            int cmp;
            decimal dv;
            DateTime tv;
            if (!(actual is string) && decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out dv) && !(actual is DateTime))
                cmp = Convert.ToDecimal(actual, CultureInfo.InvariantCulture).CompareTo(dv);
            else if (actual is DateTime && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out tv))
                cmp = ((DateTime)actual).Date == ((DateTime)actual) ? ((DateTime)actual).CompareTo(tv.Date) : ((DateTime)actual).CompareTo(tv);
            else
            {
                string s = Convert.ToString(actual, CultureInfo.InvariantCulture);
                if (op == "=" || op == "<>")
                {
                    bool eq = Regex.IsMatch(s, WildcardPattern(value, true), RegexOptions.IgnoreCase);
                    return op == "=" ? eq : !eq;
                }
                cmp = string.Compare(s, value, StringComparison.OrdinalIgnoreCase);
            }
            switch (op)
            {
                case "<": return cmp < 0;
                case "<=": return cmp <= 0;
                case ">": return cmp > 0;
                case ">=": return cmp >= 0;
                case "<>": return cmp != 0;
                default: return cmp == 0;
            }
        }
    }
}
