/*
 * Turns a page list such as "1,2, 5 - 10" into page numbers, and turns a list of integers back
 * into a compact range string. GetPages strips spaces and hands the text to Split, which cuts it
 * into runs of digits and runs of delimiter characters. It then walks those tokens and expands
 * each dash from the page before it. ConvertListToRange sorts a copy of the list, groups
 * consecutive values into RangeObj spans and joins their text with commas.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    public static class RangeTokenizer
    {
        public static string[] Split(string s, string delims)
        {
            var arrayList = new List<string>();
            // The starting mode comes from the first character, so an empty s throws here.
            var isLastDelim = delims.Contains(s.Substring(0, 1));
            string item = "";
            foreach (var c in s)
            {
                var thisDelim = delims.Contains(c.ToString());
                // A token ends whenever the character switches between delimiter and
                // non-delimiter, so "12,,3" yields "12", ",," and "3"; a mixed run like ",-" later
                // fails int.Parse and GetPages returns null.
                if (isLastDelim != thisDelim)
                {
                    if (item.Length > 0)
                    {
                        arrayList.Add(item);
                        item = "";
                    }
                    isLastDelim = thisDelim;
                }
                item = item + c;
            }

            if (item.Length > 0)
            {
                arrayList.Add(item);
            }
            return arrayList.ToArray();
        }

        public static List<int> GetPages(string pagesString)
        {
            //Expected input: "1,2, 5 - 10, 3 , 13,14"
            string pageString = pagesString;
            pageString = pageString.Replace(" ", "");
            //Always parse from the first digit.
            if (pageString.Length == 0 || !char.IsDigit(pageString[0]))
            {
                return null;
            }

            try
            {
                var tokens = Split(pageString, ",-");
                var result = new List<int>();
                // last holds the previous page, so "5-10" adds 6 through 10, because 5 was already
                // added as a single page.
                int last = 1;
                for (int i = 0; i < tokens.Length; i++)
                {
                    string s = tokens[i];
                    if ("-".Equals(s))
                    {
                        //start next token and add all pages.
                        int end = int.Parse(tokens[++i]);
                        // If end is not above last nothing is added, so "10-5" gives only 10; a
                        // trailing dash makes tokens[++i] go out of range, which the catch turns
                        // into null.
                        for (int j = last + 1; j <= end; j++)
                        {
                            result.Add(j);
                        }
                        last = end;
                    }
                    else if (!",".Equals(s))
                    {
                        //add this single page number.
                        int p = int.Parse(s);
                        result.Add(p);
                        last = p;
                    }
                }
                return result;
            }
            catch (System.Exception)
            {
                //don't even bother validating the page range if something went wrong.
                return null;
            }
        }

        public static string ConvertListToRange(List<int> inList)
        {
            if (inList == null || inList.Count == 0)
            {
                return "";
            }
            if (inList.Count == 1)
            {
                return inList[0].ToString();
            }
            // A sorted copy leaves the caller's list in its order; duplicates split a run, so
            // 1,1,2 gives "1,1-2".
            var list = new List<int>(inList);
            list.Sort();

            List<RangeObj> intRanges = new List<RangeObj>();

            var range = new RangeObj(list[0]);
            int i;
            for (i = 1; i < list.Count; i++)
            {
                // A gap closes the current span; for 1,2,3,7 this gives "1-3,7".
                if (list[i] != list[i - 1] + 1)
                { //the beginning of another range
                    range.End = list[i - 1];
                    intRanges.Add(range);
                    range = new RangeObj(list[i]);
                }

            }
            range.End = list[list.Count - 1];
            intRanges.Add(range);

            List<string> stringRanges = new List<string>();
            foreach (var rangeObj in intRanges)
            {
                stringRanges.Add(rangeObj.ToString());
            }

            return string.Join(",", stringRanges.ToArray());
        }

        /// <summary>
        /// A span of consecutive values; a span of one value prints without a dash.
        /// </summary>
        private class RangeObj
        {
            public RangeObj(int start)
            {
                this.Start = start;
                this.End = start;
            }
            public int Start { get; set; }
            public int End { get; set; }
            public override string ToString()
            {
                return this.Start == this.End ?
                    this.Start.ToString() : string.Format("{0}-{1}", this.Start, this.End);
            }
        }
    }
}
