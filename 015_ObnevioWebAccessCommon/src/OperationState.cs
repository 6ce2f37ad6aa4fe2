/*
 * Holds one link between an entry and another entry, ordered by the other entry's name, and one
 * record of a field value rejected for an entry.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    public class WaEntryLinkInfo : IComparable<WaEntryLinkInfo>
    {
        public int linkTypeId;
        public bool isSource;
        public int otherEntryId;
        public int otherParentId;
        public string notes;
        public bool areNotesConflicted;
        public Dictionary<string, string> properties;

        private EntryIdToName m_entryIdToNameFunc;

        private WaEntryLinkInfo() { }

        public WaEntryLinkInfo(EntryIdToName entryIdToNameFunc)
        {
            m_entryIdToNameFunc = entryIdToNameFunc;
        }

        public int CompareTo(WaEntryLinkInfo other)
        {
            // The arguments are reversed, so sorting puts names in descending order: if this item
            // names A and other names B, the result is B compared to A, which is positive, so this
            // item sorts after other.
            return m_entryIdToNameFunc(other.otherEntryId).CompareTo(m_entryIdToNameFunc(otherEntryId));
        }
    }

    [Serializable]
    public class BadFieldValueInfo
    {
        public int entryId;
        public int errorCode;
        public string errorMessage;
        public string fieldName;
        public int fieldId;

        public BadFieldValueInfo(int _entryId, int _errorCode, string _errorMessage, string _fieldName, int _fieldId)
        {
            entryId = _entryId;
            errorCode = _errorCode;
            errorMessage = _errorMessage;
            fieldName = _fieldName;
            fieldId = _fieldId;
        }
    }
}
