using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public abstract partial class ListingDatum
    {
        /// <summary>Appends the other listing's rows (of the same columns) to this one's, as a report of several entries lists them one after another.</summary>
        public void Combine(ListingDatum other)
        {
            if (other == null)
            {
                return;
            }
            result = (result ?? new string[0][]).Concat(other.result ?? new string[0][]).ToArray();
            rawResult = (rawResult ?? new object[0][]).Concat(other.rawResult ?? new object[0][]).ToArray();
            count = result.Length;
            total = result.Length;
        }
    }
}
