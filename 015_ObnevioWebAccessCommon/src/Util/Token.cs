using System;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// A random key naming one job or stored item (an export, an import, an upload) across
    /// requests; it travels in URLs as 32 hex digits.
    /// </summary>
    [Serializable]
    public class Token : IEquatable<Token>
    {
        private readonly Guid m_value;

        private Token(Guid value)
        {
            m_value = value;
        }

        public static Token NewToken()
        {
            return new Token(Guid.NewGuid());
        }

        /// <summary>Reads a token written by ToString; throws FormatException for anything else.</summary>
        public static Token Parse(string text)
        {
            Token token = TryParse(text);
            if (token == null)
            {
                throw new FormatException("Invalid token: " + text);
            }
            return token;
        }

        /// <summary>Reads a token written by ToString; null for anything else.</summary>
        public static Token TryParse(string text)
        {
            Guid value;
            if (text != null && Guid.TryParse(text.Trim(), out value))
            {
                return new Token(value);
            }
            return null;
        }

        public override string ToString()
        {
            return m_value.ToString("N");
        }

        public bool Equals(Token other)
        {
            return other != null && other.m_value == m_value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Token);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }
    }
}
