/*
 * Carries one annotation's type, start and end positions, an integer color array and a disabled
 * flag.
 */
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    public class AnnotationHelpInfo
    {
        public AnnotationType annType;
        public int start;
        public int end;
        public int[] color;
        public bool disabled;
    }
}
