using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Parameters for a field form values retrieving request. This information is used in order to get
    /// the form values of a given list of fields by building an array of ECM api Fields and using GetUpdateFieldFormVals.
    /// </summary>
    public class GetUpdateFieldFormValsParams
    {
        /// <summary>
        /// By default: no entry (-1), no limit on results, and an empty dependent-field list rather
        /// than null.
        /// </summary>
        public GetUpdateFieldFormValsParams()
        {
            EntryId = -1;
            MaxResults = Int32.MaxValue;
            DependentFields = new int[0];
        }

        /// <summary>
        /// Repository to send the request to.
        /// </summary>
        public string Repository { get; set; }

        /// <summary>
        /// Id of entry on which metadata changes are being made.
        /// </summary>
        public int EntryId { get; set; }

        /// <summary>
        /// Template assigned to the above entry.
        /// </summary>
        public int TemplateId { get; set; }

        /// <summary>
        /// This is an array of Dictionaries, where each dictionary represents one field.
        /// It must contain one entry with the key FieldID and the actual Field ID as the value,
        /// one entry with the key Value and a possibly multi-valued array of field user entries
        /// as its value and either one entry with the key only Positions with the index of the
        /// entry that has changed, or an entry with the key IndexOn and as the value an array with
        /// the names of the fields used to find the index of the field to update.
        /// 
        /// The order of the fields doesn't matter.
        /// </summary>
        public Dictionary<string, object>[] NewFieldValues { get; set; }

        /// <summary>
        /// This is a subset list of Ids of fields into which we are only interested in obtaining formvals for.
        /// </summary>
        public int[] DependentFields { get; set; }

        /// <summary>
        /// This is the max results to get back from ECM API
        /// </summary>
        public int MaxResults { get; set; }
    }

    /// <summary>
    /// One pending field value change. LowestIndex holds the lowest value index the change affects.
    /// </summary>
    class _MetadataFieldChange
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
    }
}
