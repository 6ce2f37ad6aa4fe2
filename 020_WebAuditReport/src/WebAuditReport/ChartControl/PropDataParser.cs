/*
 * Splits a prop_data value into its strings. A digit run followed by a colon gives the exact
 * length of the next string, which may itself contain ':' or ';'. Segments without such a prefix
 * run to the next semicolon.
 */
using System.Collections.Generic;

namespace WebAuditReport.ChartControl {
    class PropDataParser {
        public static IEnumerable<string> Parse(string s) {
            // A value with neither separator is returned whole, the empty string included.
            if (!(s.Contains(":") || s.Contains(";"))) { // Perf optimization, s has no prefixed strings
                yield return s;
                yield break;
            }
            int i = 0;
            while (i < s.Length) {
                int stringLen;
                if (ReadLengthPrefix(s, ref i, out stringLen)) {
                    string val = s.Substring(i, stringLen);
                    yield return val;
                    i += stringLen;
                }
                else {
                    int colPos = s.IndexOf(';', i);
                    if (colPos > 0) {
                        string val = s.Substring(i, colPos - i);
                        yield return val;
                        i = colPos;
                    }
                    else {
                        string val = s.Substring(i);
                        yield return val;
                        break;
                    }
                }
                // Skip over the semicolon
                if (i < s.Length && s[i] == ';')
                    i++;
                // Example:
                // "4:name;2:en;" gives "name" then "en".
            }
        }
        /// <summary>
        /// Reads a decimal count at offset. Only when it is above zero and followed by a colon does
        /// offset move past the colon; otherwise it is unchanged. So "12:" gives 12, while "0:" and
        /// "ab" return false.
        /// </summary>
        static bool ReadLengthPrefix(string s, ref int offset, out int stringLength) {
            const char colon = ':';
            stringLength = 0;
            int i = 0;
            while (offset + i < s.Length && char.IsDigit(s[offset + i])) {
                stringLength = stringLength * 10 + (s[offset + i] - '0');
                i++;
            }
            if (stringLength > 0 && offset + i < s.Length && s[offset + i] == colon) {
                i++;
                offset = offset + i;
                return true;
            }
            return false;
        }
    }
}
