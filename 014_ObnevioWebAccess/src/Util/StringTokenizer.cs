/*
 * Splits a string into tokens that alternate between runs of delimiter characters and runs of
 * other characters, marking each token with IsDelimeter. StringTokenizer groups characters by
 * class alone. QuotedTokenizer also keeps double-quoted text in one non-delimiter token, quotes
 * included, even when it contains delimiters. Both yield tokens lazily and yield nothing for an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Obnevio.WebAccess.Util
{
    public struct Token
    {
        public String Value;
        public Boolean IsDelimeter;

        public Token(String val, Boolean isDelim)
        {
            Value = val;
            IsDelimeter = isDelim;
        }
    }

    public class StringTokenizer
    {
        enum CharType
        {
            Delim,
            Other
        }

        protected String m_sourceString;

        protected String m_delims;

        public StringTokenizer(String text, String delims)
        {
            m_sourceString = text;
            m_delims = delims;
        }

        CharType GetCharType(Char c)
        {
            // Each character of m_delims acts as a delimiter on its own; there are no
            // multi-character delimiters.
            if (m_delims.Contains(c.ToString()))
            {
                return CharType.Delim;
            }
            return CharType.Other;
        }

        public virtual IEnumerable<Token> GetTokens()
        {
            bool first = true;
            StringBuilder builder = new StringBuilder();
            CharType type = CharType.Other;

            // A token ends wherever the character class changes, so adjacent delimiters merge:
            // 'a,,b' with ',' gives a, then ,, and then b, with no empty token between the commas.
            foreach (char c in m_sourceString)
            {
                CharType thisType = GetCharType(c);
                if (first)
                {
                    type = thisType;
                    builder.Append(c);
                    first = false;
                }
                else if (thisType != type)
                {
                    yield return new Token(builder.ToString(), type == CharType.Delim);
                    builder = new StringBuilder(c.ToString());
                    type = thisType;
                }
                else
                {
                    builder.Append(c);
                }
            }

            if (builder.Length > 0)
            {
                yield return new Token(builder.ToString(), type == CharType.Delim);
            }
        }
    }


    public class QuotedTokenizer : StringTokenizer
    {
        /// <summary>
        /// This enum and GetCharType hide the base members instead of overriding them, so only this
        /// class's GetTokens sees the Quote class.
        /// </summary>
        enum CharType
        {
            Quote,
            Delim,
            Other
        }

        public QuotedTokenizer(String source, String delimeters)
            : base(source, delimeters)
        {
            if (delimeters.Contains("\""))
            {
                throw new ArgumentException("Quote can't be a delimeter");
            }
        }

        CharType GetCharType(Char c)
        {
            if (c == '\"')
            {
                return CharType.Quote;
            }

            if (m_delims.Contains(c.ToString()))
            {
                return CharType.Delim;
            }
            return CharType.Other;
        }

        /// <summary>
        /// Mapping Quote to Other lets a quote join the surrounding text instead of forming a class
        /// of its own.
        /// </summary>
        CharType DropQuote(CharType t)
        {
            if (t == CharType.Quote)
            {
                return CharType.Other;
            }
            return t;
        }

        public override IEnumerable<Token> GetTokens()
        {
            bool inQuote = false;
            bool first = true;
            StringBuilder builder = new StringBuilder();
            CharType type = CharType.Other;

            foreach (char c in m_sourceString)
            {

                CharType thisType = GetCharType(c);
                if (first)
                {
                    type = DropQuote(thisType);
                    inQuote = (thisType == CharType.Quote);
                    builder.Append(c);
                    first = false;
                }
                else if (thisType == CharType.Quote)
                {
                    // Each quote toggles inQuote. After a delimiter run it starts a new token;
                    // otherwise it is appended to the current one, so ab"c d" stays a single
                    // token.
                    inQuote = !inQuote;
                    if (type == CharType.Delim)
                    {
                        yield return new Token(builder.ToString(), type == CharType.Delim);
                        builder = new StringBuilder(c.ToString());
                    }
                    else
                    {
                        builder.Append(c);
                    }

                    type = DropQuote(thisType);
                }
                else if (inQuote)
                {
                    // Inside quotes every character, delimiters included, is appended as
                    // non-delimiter text, so an unclosed quote keeps the rest of the string in one
                    // token.
                    builder.Append(c);
                    type = CharType.Other;
                }
                else if (thisType != type)
                {
                    // For example, x "a b" y with a space delimiter yields x, a space, "a b" with
                    // its quotes, another space, and y.
                    yield return new Token(builder.ToString(), type == CharType.Delim);
                    builder = new StringBuilder(c.ToString());
                    type = thisType;
                }
                else
                {
                    builder.Append(c);
                }
            }

            if (builder.Length > 0)
            {
                yield return new Token(builder.ToString(), type == CharType.Delim);
            }
        }
    }
}
