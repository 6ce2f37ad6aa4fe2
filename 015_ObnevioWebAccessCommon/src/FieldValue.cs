using System;
using System.Collections.Generic;
using System.Linq;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One stored value together with the slot it occupies in a field's value array.
    /// </summary>
    public class FieldValueItem
    {
        public FieldValueItem(int pos, Object val)
        {
            this.Position = pos;
            this.Value = val;
        }

        public int Position { get; set; }
        public Object Value { get; set; }
    }

    public class PropVal
    {
        public string Name;
        public int ID;

        public Field_Type FieldType;

        /// <summary>
        /// Null values represented by empty spots in the array from the Raw data
        /// are coerced into null references to objects.
        /// </summary>
        public object[] Value
        {
            get
            {
                int maxPos = 0;
                //determine how big of an array we need to have for Value
                foreach (FieldValueItem item in ValueRaw)
                {
                    if (item.Position > maxPos)
                        maxPos = item.Position;
                }
                // Sized by the highest position, so positions absent from ValueRaw come back as
                // null slots; a single item at position 3 yields four slots, the first three null.
                object[] o = new object[maxPos + 1];
                for (int i = 0; i < o.Length; i++)
                {
                    o[i] = null;
                }

                foreach (FieldValueItem val in this.ValueRaw) 
                {
                    // If two items share a position, the later one in ValueRaw wins.
                    o[val.Position] = val.Value;
                }

                return o;
            }
        }

        /// <summary>
        /// The raw value data from the Obnevio database. This data is not usable by web server code since it will munge nulls up in a misleading way.
        /// </summary>
        public List<FieldValueItem> ValueRaw { get; set; }
    }
}
