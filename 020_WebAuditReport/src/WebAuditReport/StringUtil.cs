/*
 * Static string helpers: swap slash directions, escape text for JavaScript string literals, escape
 * or unescape SQL LIKE wildcards in two styles, and unpack length-prefixed fields. The bracket
 * style (SQLEscape/SQLUnEscape) and the escape-character style (OracleEscape) are separate and do
 * not share output. The escape methods, SQLUnEscape and ExtractSerializedFieldData each return ""
 * for null input, and the escape methods and SQLUnEscape also return "" for empty input.
 */
using System;
using System.Text;

namespace WebAuditReport
{
    public static class StringUtil
    {
        /// <summary>
        /// A fixed backtick; OracleEscape takes its escape character as a parameter rather than
        /// reading this property.
        /// </summary>
        public static char EscapeCharacter
        {
            get
            {
                return '`';
            }
        }

        /// <summary>
        /// Swaps in a single pass, so a character that has been swapped is never swapped back, as
        /// it would be with two chained Replace calls; for example, "a/b\c" becomes "a\b/c".
        /// </summary>
        public static string SwapSlashes(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Char ch in s)
            {
                if (ch == '/')
                {
                    sb.Append('\\');
                }
                else if (ch == '\\')
                {
                    sb.Append('/');
                }
                else
                {
                    sb.Append(ch);
                }
            }

            return sb.ToString();
        }

        public static string JsEscape(string s)
        {
            if (String.IsNullOrEmpty(s))
                return "";

            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '\\')
                {
                    sb.Append("\\\\");
                }
                else if (c == '\n')
                {
                    sb.Append("\\n");
                }
                else if (c == '\r')
                {
                    sb.Append("\\r");
                }
                else if (c == '\'')
                {
                    sb.Append("\\\'");
                }
                else if (c == '"')
                {
                    sb.Append("\\\"");
                }
                else if (c > 128 || c == '/')
                {
                    sb.AppendFormat("\\u{0:x4}", (Int32)c);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each '[', '_' and '%' is wrapped in brackets so that it matches literally in a LIKE
        /// pattern; for example, "a_b%" becomes "a[_]b[%]". ']' is left as it is.
        /// </summary>
        public static string SQLEscape(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '[')
                {
                    sb.Append("[[]");
                }
                else if (c == '_')
                {
                    sb.Append("[_]");
                }
                else if(c == '%')
                {
                    sb.Append("[%]");
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        public static string SQLUnEscape(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return "";
            }

            // "[[]" is replaced first; for example, SQLEscape("[_") gives "[[][_]", which becomes
            // "[[_]" and then "[_", the original text.
            string retVal = s.Replace("[[]", "[");
            retVal = retVal.Replace("[_]", "_");
            retVal = retVal.Replace("[%]", "%"); 

            return retVal;
        }

        /// <summary>
        /// For example, with '`' as escapeChar, "50%_`" becomes "50`%`_``". The result matches
        /// literally only in a LIKE pattern whose ESCAPE clause names the same character.
        /// </summary>
        public static string OracleEscape(string s, char escapeChar)
        {
            if (String.IsNullOrEmpty(s))
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {

                if (c == '%' || c == '_' || c == escapeChar)
                {
                    // '%', '_' and escapeChar itself are escaped by prefixing escapeChar.
                    sb.Append(escapeChar.ToString() + c);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }



        //there doesn't seem to be a clean way to embed a ';' in a data field, so extract out the substring
        public static string ExtractSerializedFieldData(string data)
        {
            bool hasLengthSpecifier;
            return ExtractSerializedFieldData(data, out hasLengthSpecifier);
        }

        /// <summary>
        /// Reads "length:data" segments, each followed by one separator character that is dropped
        /// without being checked, and joins the data parts with ';'. For example, "3:abc;2:de"
        /// gives "abc;de" with the flag true. If any segment lacks a valid prefix, the untouched
        /// input is returned with the flag false, as with "abc". Null or empty input returns ""
        /// with the flag true.
        /// </summary>
        public static string ExtractSerializedFieldData(string data,out bool hasLengthSpecifier)
        {
            string retVal = string.Copy((data == null) ? "" : data);
            string extractStr = "";

            while(retVal.Length > 0)
            {
                int pos = retVal.IndexOf(':');
                if(pos > 0)
                {
                    int fieldLength;
                    // The prefix must parse, be non-negative and fit within the text after the
                    // colon, so the Substring calls that follow cannot run past the end.
                    if(Int32.TryParse(retVal.Substring(0,pos),out fieldLength) && fieldLength >= 0 && fieldLength <= retVal.Length - pos - 1)
                    {
                        fieldLength = Convert.ToInt32(retVal.Substring(0,pos));
                        retVal = retVal.Substring(pos + 1);
                        extractStr += retVal.Substring(0,fieldLength);
                        // Data that reaches the exact end of the input ends parsing; otherwise the
                        // character right after the data is skipped and a ';' is added to the
                        // output.
                        if(retVal.Length <= fieldLength)
                        {
                            break;
                        }
                        else
                        {
                            extractStr += ";";
                            retVal = retVal.Substring(fieldLength + 1);
                        }
                    }
                    else
                    {
                        hasLengthSpecifier = false;
                        return data;
                    }
                }
                else
                {
                    hasLengthSpecifier = false;
                    return data;
                }
            }

            hasLengthSpecifier = true;
            return extractStr;
        }
    }
}
