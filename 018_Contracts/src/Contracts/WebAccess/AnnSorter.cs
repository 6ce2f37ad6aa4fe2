/*
 * Orders annotations: type 2 comes first, then ascending ZOrder, then by the X+Y sum of the
 * upper-left corner, which AnnotationUtil.GetUpperLeft supplies.
 */
using Obnevio.RepositoryAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    public class AnnSorter : IComparer<AnnotationInfo>
    {
        public int Compare(AnnotationInfo ai1, AnnotationInfo ai2)
        {
            // When two types differ and neither is 2, neither early return fires, so the pair
            // falls through to the ZOrder test.
            if (ai1.Type != ai2.Type)
            { //redactions go first
                if (ai1.Type == 2)
                {
                    return -1;
                }
                else if (ai2.Type == 2)
                {
                    return 1;
                }
            }
            if (ai1.ZOrder < ai2.ZOrder)
            {
                return -1;
            }
            if (ai1.ZOrder > ai2.ZOrder)
            {
                return 1;
            }
            LfPoint p1 = AnnotationUtil.GetUpperLeft(ai1);
            LfPoint p2 = AnnotationUtil.GetUpperLeft(ai2);
            // Ties use X+Y of the upper-left corner: (10,30) sums to 40 and sorts before (25,20)
            // at 45, while (0,10) and (10,0) both sum to 10 and compare equal.
            if (p1.X + p1.Y < p2.X + p2.Y)
            {
                return -1;
            }
            if (p1.X + p1.Y > p2.X + p2.Y)
            {
                return 1;
            }
            return 0;
        }
    }
}
