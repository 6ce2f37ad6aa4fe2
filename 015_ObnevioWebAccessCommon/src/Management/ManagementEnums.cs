/*
 * Holds serializable management enums for access right states, email attachment handling,
 * attribute and name conflict rules, and email field and property kinds.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable]
    public enum AccessRightType
    {
        Allow = 0,
        Deny = 1,
        NotSet = 2,
        Unknow = 3
    }

    [Serializable]
    public enum AttachmentOption
    {
        LeaveInEmailDocument = 0,
        FileSeparately = 1,
        LeaveInAndFileCopy = 2
    }

    [Serializable]
    public enum AttrConflictReolution
    {
        Replace = 0,
        Retain = 1,
        ReturnErrorStop = 2,
        ReturnErrorContinue = 3
    }

    [Serializable]
    public enum ConflictResolution
    {
        NotExistCreate = 0,
        AlwaysCreate = 1,
        Update = 2,
        UpdateCreate = 3,
        /// <summary>
        /// Create is an alias of NotExistCreate. Both equal 0, so they compare equal and cannot be
        /// told apart at run time.
        /// </summary>
        Create = NotExistCreate,
    }

    [Serializable]
    public enum EmailFieldType
    {
        None = 0,
        String = 1,
        Date = 2
    }

    [Serializable]
    public enum EmailProperty
    {
        /// <summary>
        /// Values run from 0 to 14 with no gaps.
        /// </summary>
        NONE = 0,
        SENDER = 1,
        SENDER_EMAIL = 2,
        QFA_RECIPIENTS = 3,
        CCS = 4,
        BCCS = 5,
        RECIPIENT_EMIAL = 6,
        SUBJECT = 7,
        TIME_SENT = 8,
        TIME_RECEIVED = 9,
        PRIORITY = 10,
        CONVERSATION_ID = 11,
        MESSAGE_ID = 12,
        CC_EMAILS = 13,
        BCC_EMAILS = 14
    }
}
