/*
 * Three restriction levels, Normal, Private and Protected, with the default values 0, 1 and 2.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Configuration.Provider;
using System.Resources;

namespace Obnevio.WebAccess.Common
{
    public enum AnnotationRestriction
    {
        Normal,
        Private,
        Protected
    }
}
