using System.Globalization;
using System.Resources;

namespace Obnevio.WebAccess.Resources
{
    public static partial class StringTable
    {
        /// <summary>The English (neutral) strings that are translated.</summary>
        public static ResourceSet GetEnglishResource()
        {
            return WAStringsResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
        }

        /// <summary>The strings that are never translated (their keys begin with an underscore).</summary>
        public static ResourceSet GetEnglishResourceNoTranslate()
        {
            return WAStringsResourceManagerNoTranslate.GetResourceSet(CultureInfo.InvariantCulture, true, true);
        }
    }
}
