using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Combined metadata for the selected entries; conflict flags mark values that differ across
    /// entries.
    /// </summary>
    public class MetadataInfo
    {
        //template info
        public int templateId;
        public string templateName;
        public bool isTemplateConflicted;
        public bool AllowTemplateChange;
        public EntryFieldValue[] templateFields;

        public EntryFieldValue[] supplementalFields;

        //tag info
        public EntryTagInfo[] tags;

        //link info
        public EntryLinkInfo[] links;
        public OtherEntryInfo[] referencedEntries;

        //version info
        public EntryLinkedGroupInfo[] versions;
        public object versioning;

        //digital signature info
        public DigitalSignatureInfo[] signatures;

        //checked out by another user
        public bool IsCheckedOutByAnother;

        //version error message
        public string versionsErrMsg;
    }
}
