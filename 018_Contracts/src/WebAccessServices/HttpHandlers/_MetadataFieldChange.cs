/*
 * Records one change to a metadata field: the field ID, the new value as a string, and a lowest
 * index. The constructor supplies all three.
 */
namespace WebAccessServices.HttpHandlers
{
        /// <summary>
        /// Stores a change of a metadata field value.
        /// </summary>
        internal class _MetadataFieldChange
        {
            public int FieldID { get; set; }
            public string NewValue { get; set; }

            public int LowestIndex { get; set; }

            public _MetadataFieldChange(int fieldId, string newValue, int lowestIndex)
            {
                this.FieldID = fieldId;
                this.NewValue = newValue;
                this.LowestIndex = lowestIndex;
            }
        } // _MetadataFieldChange
}
