/*
 * Checks, normalizes and counts page-range text such as "1-3,5" typed into a UI control, and
 * returns the results in a PageRangeObject. ValidatePageRange strips whitespace and then rejects
 * bad syntax, zero, pages above maxPages and reversed ranges, picking a localized message from
 * Resources.StringTable. GetSortedPageRange runs that validation first. It then sorts the items by
 * their low page and merges overlapping or adjacent ones into a compact string, falling back to
 * the whole document when the input is invalid. GetTotalPages counts the pages in such a merged
 * string; it adds items without removing overlaps, so it expects the sorted output.
 */
using System;
using System.Text;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents a tool for manipulating page range values from a UI control.
    /// </summary>
    public class PageRangeHelper
    {
        /// <summary>
        /// Returns an object representing the validity of a page range value based on current properties.
        /// </summary>
        public static PageRangeObject ValidatePageRange(string currentValue, int maxPages)
        {
            PageRangeObject retVal = new PageRangeObject();
            // A valid result keeps this empty message; every failure path below overwrites it.
            retVal.Message = "";

            // Remove whitespace
            currentValue = System.Text.RegularExpressions.Regex.Replace(currentValue, @"\s+", "");

            // Ensure numbers are 0-9 base 10.
            if (!System.Text.RegularExpressions.Regex.IsMatch(currentValue, "^(([1-9][0-9]*)|([1-9][0-9]*-[1-9][0-9]*))(,(([1-9][0-9]*)|([1-9][0-9]*-[1-9][0-9]*)))*$"))
            {
                // The strict pattern allows only comma-separated numbers without leading zeros, or
                // "low-high" pairs of them; an empty string fails it too.
                retVal.Valid = false;
                // A looser pattern that also allows zero and leading zeros tells the failures
                // apart: "0-5" or "05" gets the message that names maxPages, while "a,3" or
                // "1-2-3" gets the generic invalid message.
                if(System.Text.RegularExpressions.Regex.IsMatch(currentValue, "^(([0-9]+)|([0-9]+-[0-9]+))(,(([0-9]+)|([0-9]+-[0-9]+)))*$"))
                {
                    retVal.Message = string.Format(Resources.StringTable.GetString("VALID_PAGE_RANGE_FORMATTER"), maxPages);
                }
                else
                {
                    retVal.Message = Resources.StringTable.GetString("PAGE_RANGE_INVALID");
                }
                return retVal;
            }

            // Ensure each number or range is not greater than maxPages, and is not 0
            string[] splitValues = currentValue.Split(",".ToCharArray());
            // Each comma item is checked on its own, and the first failing part returns at once,
            // so only one message is ever reported.
            foreach (string cv in splitValues)
            {
                string[] rangeVals = cv.Split("-".ToCharArray());
                for (int i = 0; i < rangeVals.Length; i++)
                {
                    int val;
                    // After the strict pattern every part is digits, so TryParse fails only when a
                    // digit run overflows int, as in "99999999999"; that is reported as invalid
                    // rather than as exceeding maxPages.
                    if (int.TryParse(rangeVals[i], out val))
                    {
                        // With maxPages 10, the item "3-12" stops here at 12.
                        if (val > maxPages)
                        {
                            retVal.Valid = false;
                            retVal.Message = string.Format(Resources.StringTable.GetString("PAGE_RANGE_EXCEEDED"), maxPages);
                            return retVal;
                        }
                        else if (val == 0)
                        {
                            retVal.Valid = false;
                            retVal.Message = Resources.StringTable.GetString("PAGE_RANGE_CANNOT_CONTAIN_ZERO");
                            return retVal;
                        }                        
                    }
                    else
                    {
                        retVal.Valid = false;
                        retVal.Message = Resources.StringTable.GetString("PAGE_RANGE_INVALID");
                        return retVal;
                    }
                }

                // Ensure low-side range element is not greater than high-side range element
                if (rangeVals.Length == 2 && int.Parse(rangeVals[0]) > int.Parse(rangeVals[1]))
                {
                    // Both parts parsed above, so int.Parse cannot throw here; "7-3" is rejected,
                    // while "3-3" passes as a one-page range.
                    retVal.Valid = false;
                    retVal.Message = Resources.StringTable.GetString("PAGE_RANGE_INVALID");
                    return retVal;                    
                }
            }
            
            retVal.Valid = true;
            return retVal;
        }

        /// <summary>
        /// Return sorted page range.
        /// </summary>
        public static PageRangeObject GetSortedPageRange(string currentValue, int maxPages)
        {
            // Remove any whitespace
            currentValue = System.Text.RegularExpressions.Regex.Replace(currentValue, @"\s+", "");

            // Default for invalid input: maxPages 10 gives "1-10", and maxPages 1 gives "1".
            string sortedPageRange = string.Format(maxPages > 1 ? "1-{0}" : "{0}", maxPages);

            PageRangeObject retValue = PageRangeHelper.ValidatePageRange(currentValue, maxPages);
            // PageRange is set to the whole-document default before the Valid check, so an invalid
            // result still carries a usable range along with the message.
            retValue.PageRange = sortedPageRange;

            if (retValue.Valid)
            {
                string[] pageRangeArray = currentValue.Split(",".ToCharArray());
                char[] dashSplitter = "-".ToCharArray();
                // Sorting by low page only puts overlapping and adjacent items next to each other,
                // which the single merge pass below relies on; items with the same low page keep
                // no set order.
                System.Array.Sort(pageRangeArray, delegate(string s1, string s2)
                { 
                    // Assumption: s is already validated, not null, and in the form of "number-number" (or "number")
                    int s1lowsidevalue = int.Parse(s1.Split(dashSplitter)[0]);
                    int s2lowsidevalue = int.Parse(s2.Split(dashSplitter)[0]);
                    return s1lowsidevalue - s2lowsidevalue; 
                });

                // The result is rebuilt from scratch, with a leading comma for each new entry that
                // is trimmed at the end.
                currentValue = "";
                // Starting at -2 makes the first item open a new entry, because its low page is at
                // least 1, so it is neither at most -2 nor equal to -1.
                int prev_high = -2;
                int cnt_high = -2;
                int cnt_low = -2;
                // True when the text built so far ends in "-prev_high", so an extension can
                // rewrite that end instead of appending.
                bool mergingCurrLowPrevHigh = false;
                for (int i = 0; i < pageRangeArray.Length; i++)
                {
                    string[] split = pageRangeArray[i].Split(dashSplitter);
                    switch (split.Length)
                    {
                        case 1:
                            cnt_high = cnt_low = int.Parse(pageRangeArray[i]);
                            break;
                        case 2:
                            cnt_low = int.Parse(split[0]);
                            cnt_high = int.Parse(split[1]);
                            break;
                        default:
                            // Validated items have one or two parts; anything else returns the
                            // whole-document default set above.
                            return retValue;
                    }

                    string temp;
                    // cnt_low represents the left side of the current page range pair, or the current low
                    // cnt_high represents the right side of the current page range pair, or the current high
                    if ((cnt_low <= prev_high) || cnt_low == (prev_high + 1))
                    {
                        // An overlapping or adjacent item extends the previous entry; an item
                        // wholly inside it (cnt_high not above prev_high) adds nothing.
                        if (cnt_high > prev_high)
                        {
                            // Trace for "5,1-3,4,8": after sorting, "1-3" yields ",1-3"; "4"
                            // replaces the trailing 3 to give ",1-4"; "5" gives ",1-5"; "8" is not
                            // adjacent and appends ",8", so the result is "1-5,8".
                            if (mergingCurrLowPrevHigh)
                                currentValue = System.Text.RegularExpressions.Regex.Replace(currentValue, prev_high.ToString() + "$", cnt_high.ToString());
                            else
                                currentValue = currentValue + "-" + cnt_high.ToString();
                            prev_high = cnt_high;
                            mergingCurrLowPrevHigh = true;
                        }
                    }
                    else
                    {
                        // A new single-page entry leaves the flag false, so a following adjacent
                        // page appends "-high" to it; for example, "3" followed by "4" gives
                        // "3-4".
                        mergingCurrLowPrevHigh = (cnt_high > cnt_low);
                        temp = string.Format(mergingCurrLowPrevHigh ? ",{0}-{1}" : ",{0}", cnt_low.ToString(), cnt_high.ToString());
                        currentValue = currentValue + temp;
                        prev_high = cnt_high;
                    }
                }

                retValue.PageRange = currentValue.TrimStart(",".ToCharArray());
                retValue.Valid = true;
            }

            return retValue;
        }

        /// <summary>
        /// Return the total page count for a page range that has been sorted.
        /// </summary>
        public static int GetTotalPages(string sortedPageRange)
        {
            char[] seperator = new char[] { '-' };
            // Items are summed independently, so overlaps in unsorted input are counted twice;
            // "1-5,8" gives 5 + 1 = 6.
            string[] split = sortedPageRange.Split(",".ToCharArray());
            int totalPages = 0;

            for (int i = 0; i < split.Length; i++)
            {
                // Items that match neither pattern, such as an empty string or "0", add nothing,
                // so "" gives 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(split[i], "^[1-9][0-9]*$"))
                {
                    totalPages++;
                }
                else if (System.Text.RegularExpressions.Regex.IsMatch(split[i], "^[1-9][0-9]*-[1-9][0-9]*$"))
                {
                    string[] ranges = (split[i]).Split(seperator);
                    totalPages += (int.Parse(ranges[1]) - int.Parse(ranges[0]) + 1);
                }
            }
            return totalPages;
        }
    }
}
