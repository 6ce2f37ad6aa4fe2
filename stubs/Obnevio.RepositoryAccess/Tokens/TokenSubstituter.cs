// Stand-in for the repository client SDK: replaces tokens such as %(Entry Name) or %(Date) in a text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Obnevio.RepositoryAccess.Tokens;

namespace Obnevio.RepositoryAccess
{
    /// <summary>Tokens are written %(Name); a field of the entry is %(Field Name) too. Unknown tokens stay as they are.</summary>
    public partial class TokenSubstituter
    {
        readonly Session m_session;
        readonly Dictionary<string, Func<EntryInfo, CultureInfo, string>> m_tokens = new Dictionary<string, Func<EntryInfo, CultureInfo, string>>(StringComparer.OrdinalIgnoreCase);

        public TokenSubstituter(ISession session)
        {
            m_session = Store.Entries.Of(session);
        }

        public void RegisterSystemTokens()
        {
            m_tokens[SystemTokens.EntryName] = (e, c) => e != null ? e.Name : null;
            m_tokens[SystemTokens.EntryId] = (e, c) => e != null ? e.Id.ToString(c) : null;
            m_tokens[SystemTokens.EntryPath] = (e, c) => e != null ? e.Path : null;
            m_tokens[SystemTokens.TemplateName] = (e, c) => e != null ? e.TemplateName : null;
            m_tokens[SystemTokens.UserName] = (e, c) => m_session.UserName;
            m_tokens[SystemTokens.Date] = (e, c) => DateTime.Now.ToString("d", c);
            m_tokens[SystemTokens.Time] = (e, c) => DateTime.Now.ToString("t", c);
        }

        public static ITokenSubstitutionContext GetDefaultContext(EntryInfo entry)
        {
            if (entry == null)
                throw new ArgumentNullException("entry");
            return entry;
        }

        public string SubstituteTokens(string text, ITokenSubstitutionContext context, CultureInfo culture)
        {
            var entry = context as EntryInfo;
            FieldValueCollection fields = entry != null ? entry.GetFieldValues() : null;
            return Regex.Replace(text ?? "", @"%\(([^)]+)\)", m =>
            {
                string name = m.Groups[1].Value.Trim();
                Func<EntryInfo, CultureInfo, string> token;
                if (m_tokens.TryGetValue(name, out token))
                    return token(entry, culture) ?? m.Value;
                if (fields != null && fields.ContainsKey(name))
                {
                    object v = fields[name];
                    var many = v as object[];
                    return many != null ? string.Join("; ", Array.ConvertAll(many, x => Convert.ToString(x, culture))) : Convert.ToString(v, culture);
                }
                return m.Value;
            });
        }
    }
}
