using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Class for tokenizing print range strings
    /// </summary>
    internal static class RangeTokenizer
    {
        /// <summary>
        /// Splits strings based on passed delimiters.
        /// Splits s on delimiters, saving the delims as tokens
        /// Consecutive delims are joined into one token
        /// Example:
        ///   ("1,2-3", ",-") => ["1", ",", "2", "-", "3"]
        ///   ("abc,,d", ",") => ["abc", ",,", "d"]
        /// </summary>
        /// <param name="s">String to split.</param>
        /// <param name="delims">Delimeters to split the string on.</param>
        /// <returns>The tokens of the split string.</returns>
        public static string[] Split(string s, string delims)
        {
            List<string> tokens = new List<string>();
            // Throws for an empty string; GetPages checks for this before calling.
            bool lastDelim = delims.Contains(s.Substring(0, 1));
            string curToken = "";
            foreach (char c in s)
            {
                bool curDelim = delims.Contains(c.ToString());
                // A token ends only when the input switches between delimiter and non-delimiter
                // characters.
                if (lastDelim != curDelim)
                {
                    if (curToken.Length > 0)
                    {
                        tokens.Add(curToken);
                        curToken = "";
                    }
                    lastDelim = curDelim;
                }
                curToken += c;
            }
            if (curToken.Length > 0)
            {
                tokens.Add(curToken);
            }
            return tokens.ToArray();
        }

        /// <summary>
        /// Parses "1,3-5" into [1,3,4,5]. Returns null for empty input, input not starting with a
        /// digit, or any parse failure.
        /// </summary>
        public static List<int> GetPages(string pagesString)
        {
            string normPageString = pagesString;
            // Remove all spaces
            normPageString = normPageString.Replace(" ", "");

            //if first is not a digit, return null
            if (normPageString.Length == 0 || !char.IsDigit(normPageString[0]))
            {
                return null;
            }
            try
            {
                // Split on dash - or comma ,
                string[] pages = Split(normPageString, ",-");
                List<int> l = new List<int>();
                // A range is filled from the number before the dash, so "2-4" adds 3 and 4 after
                // 2.
                int last = 1;
                for (int i = 0; i < pages.Length; i++)
                {
                    string p = pages[i];
                    if ("-".Equals(p))
                    {
                        // A trailing dash runs past the end of the array; the exception is caught
                        // and null is returned.
                        int next = int.Parse(pages[++i]);
                        // A descending range like "5-3" adds nothing, and duplicates are kept.
                        for (int j = last + 1; j <= next; j++)
                        {
                            l.Add(j);
                        }
                        last = next;
                    }
                    else if (!",".Equals(p))
                    {
                        int cur = int.Parse(p);
                        l.Add(cur);
                        last = cur;
                    }
                }
                return l;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
