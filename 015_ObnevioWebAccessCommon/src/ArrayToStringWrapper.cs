/*
 * Joins the array's items into one string only when ToString is called, with ", " between them.
 * For example {1, 2, 3} gives "1, 2, 3", and an empty array gives an empty string.
 */
using System.Text;

namespace Obnevio.WebAccess.Common
{
    public class ArrayToStringWrapper<T>
    {
        private T[] _array;

        public ArrayToStringWrapper(T[] array)
        {
            _array = array;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;

            foreach (T item in _array)
            {
                if (!first)
                    sb.Append(", ");

                sb.Append(item.ToString());
                first = false;
            }

            return sb.ToString();
        }
    }
}
