/*
 * Holds one substitution token's English name and its localized name from the string table. Each
 * name is exposed as %(name), as the older $name$ form, and as regex patterns for those forms.
 */
using System;
using System.Text;

namespace Obnevio.WebAccess.Common.Imaging
{
    class TokenSubstitutionPattern
    {

        public TokenSubstitutionPattern(string token)
        {
            m_tokenEN = token;
            // The key upper-cases the token, so "date" reads TOKEN_DATE_TOKENTEXT.
            m_tokenLocalized = Obnevio.WebAccess.Resources.StringTable.GetString("TOKEN_" + token.ToUpper()  + "_TOKENTEXT");
        }

        /// <summary>
        /// Token and TokenEN return the same %(name) string.
        /// </summary>
        public String Token
        {
            get
            {
                return "%(" + m_tokenEN + ")";
            }
        }

        public String TokenEN
        {
            get
            {
                return "%(" + m_tokenEN + ")";
            }
        }

        public String TokenLocalized
        {
            get
            {
                return "%(" + m_tokenLocalized + ")";
            }
        }

        public String TokenOldEN
        {
            get
            {
                return "$" + m_tokenEN + "$";
            }
        }

        public String TokenOldLocalized
        {
            get
            {
                return "$" + m_tokenLocalized + "$";
            }
        }

        /// <summary>
        /// The lookbehind (?&lt;!%) rejects a %( preceded by another %, so "%%(date)" is not
        /// matched for date.
        /// </summary>
        public String PatternEN
        {
            get
            {
                return @"(?<!%)%\(" + m_tokenEN + @"\)";
            }
        }

        public String PatternLocalized
        {
            get
            {
                return @"(?<!%)%\(" + m_tokenLocalized + @"\)";
            }
        }

        public String PatternOldEN
        {
            get
            {
                return @"(?<!$)\$" + m_tokenEN + @"\$";
            }
        }

        public String PatternOldLocalized
        {
            get
            {
                return @"(?<!$)\$" + m_tokenLocalized + @"\$";
            }
        }

        private string m_tokenEN;
        private string m_tokenLocalized;
    }
}
