/*
 * Orders WordInfo objects by Top, lowest first, for non-generic sorting. Equal Top values compare
 * as 0, so their relative order is not fixed.
 */
using System;
using System.Collections;

namespace Obnevio.WebAccess.Common.Util
{
    public class WordSorter : IComparer
    {
	    public int Compare( Object w1, Object w2 ) 
	    {
		    WordInfo wi1      = (WordInfo)w1;
		    WordInfo wi2      = (WordInfo)w2;

            if ((wi1.Top) < (wi2.Top))
                return -1;
            else if ((wi1.Top) == (wi2.Top))
                return 0;
            return 1;
          }
    }
}
