// Stand-in for the repository client SDK: conversions of primitive values to the text the server uses.
using System.Globalization;

namespace Obnevio.RepositoryAccess.Common
{
    public static class PrimitiveTypes
    {
        public static string ConvertToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
