/*
 * Wraps an integer array with its length and a flag array that is two entries longer than the
 * data.
 */
namespace Obnevio.WebAccess.Common
{
    class DiffData
    {
        internal DiffData(int[] initData)
        {
            data = initData;
            Length = initData.Length;
            modified = new bool[Length + 2];
        }
        internal int Length;
        internal int[] data;
        internal bool[] modified;
    }
}
