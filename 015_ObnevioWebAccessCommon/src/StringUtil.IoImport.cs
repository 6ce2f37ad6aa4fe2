using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public static partial class StringUtil
    {
        /// <summary>The text without any white space (null stays null).</summary>
        public static string RemoveWhitespace(string text)
        {
            return text == null ? null : new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }
    }
}
