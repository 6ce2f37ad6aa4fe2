/*
 * Defines the ITrustee contract for managing accounts and groups, together with the value sets
 * used by it and by other web-access code. These value sets cover trustee kinds, background
 * operation kinds, access levels, privilege, feature, field and audit bit masks, field types and
 * formats, retention codes, license codes and member-status values. ITrustee members address an
 * account by a string identifier and exchange Web* objects, XML text and policy objects. Most
 * enums are [Serializable]. Several are [Flags] masks whose All member is built from their bits,
 * so the numeric values and the All members must be kept in step.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Management;

public interface ITrustee
{
    string GetNameFromSid(string sid);

    WebTrustee[] GetList();

    WebTypeTrustee[] GetTypeList();

    WebTrustee GetGeneralInfo(string sid);

    /// <summary>
    /// Takes the new data as a WebTrustee and also returns a WebTrustee, so a caller receives an
    /// object back after the update.
    /// </summary>
    WebTrustee SetGeneralInfo(string id, WebTrustee Info);

    string AddAccount(WebTrustee Info);

    void DeleteAccounts(string[] ids);

    string SetAccountName(string id, string name);

    WebEffectiveRightsList GetEffectiveRights(string id);

    void SetRightsInfo(string id, WebTrustee trustee);

    WebAttributes[] GetAccountAttributesList(string id, bool showSysAttr);

    void AddAccountAttributes(string id, WebAttributes attrInfo);

    void RemoveAccountAttributes(string id, WebAttributes[] list);

    void ModifyAccountAttributes(string id, WebAttributes attrInfo);

    /// <summary>
    /// BuildAttributeXMLString and AddAttributeXMLItems are the attribute-level counterparts of
    /// BuildXMLString and AddXMLItems: each is scoped to one sid and takes AttrConflictReolution
    /// where the account-level pair takes ConflictResolution.
    /// </summary>
    string BuildAttributeXMLString(string sid, string[] ids);

    void AddAttributeXMLItems(string strXml, string sid, AttrConflictReolution conflict);

    AuditInfo GetAuditInfo(string id);

    void SetAuditInfo(string id, AuditInfo info);

    Dictionary<string, string> GetDomains();

    /// <summary>
    /// Builds one XML string from several identifiers at once, while AddXMLItems takes XML text
    /// back in together with a ConflictResolution choice.
    /// </summary>
    string BuildXMLString(string[] id);

    void AddXMLItems(string strXml, ConflictResolution conflict);

    PasswordPolicyInfo GetPasswordPolicyInfo();

    /// <summary>
    /// Both policy setters return the same type they take, so a caller gets a PasswordPolicyInfo or
    /// AccountLockoutInfo back from each call.
    /// </summary>
    PasswordPolicyInfo SetPasswordPolicyInfo(PasswordPolicyInfo info);

    AccountLockoutInfo GetAccountLockoutInfo();

    AccountLockoutInfo SetAccountLockoutInfo(AccountLockoutInfo info);

    WebAuthInheritList GetEffectiveAuthList(string id);

    /// <summary>
    /// GetAvailableGroupMembers takes the same id, search string and count without the
    /// extractAvailable switch. SetGroupMembers takes WebTypeTrustee values and a count and returns
    /// GroupMembers like both getters.
    /// </summary>
    GroupMembers GetGroupMembers(string id, string searchString, int count, bool extractAvailable);

    GroupMembers GetAvailableGroupMembers(string id, string searchString, int count);

    GroupMembers SetGroupMembers(string id, WebTypeTrustee[] memberList, int count);
}
[Serializable]
public enum WebTrusteeType
{
    Unknown = 0,
    ObnevioUser = 1,
    ObnevioGroup = 2,
    WindowsUser = 3,
    WindowsGroup = 4,
    LdapUser = 5,
    LdapGroup = 6,
    Everyone = 7,
    Creator = 8,
    LfdsUser = 9,
    LfdsGroup = 10,
}

[Serializable]
public enum WebOperationType
{
    /// <summary>
    /// Multiple, None and Unknown are negative, so they never clash with the counted operations
    /// that start at 0.
    /// </summary>
    Multiple = -99999,
    None = -2,
    Unknown = -1,
    LdapQueryAll = 0,
    LdapQueryChildren, // 1
    Search,            // 2
    /// <summary>
    /// Unnumbered members count up from LdapQueryAll, so LfQuery is 3 and VolumeVerifyChecksums is
    /// 18; inserting a member in the middle renumbers every member after it.
    /// </summary>
    LfQuery,
    VolumeExport,
    VolumeImport,
    VolumeUpdate,
    BriefcaseExport,
    BriefcaseImport,
    EntryCopy,
    EntryDelete, // 10
    EntryMigrate,
    EntryRestore,
    SystemDeleteFiles,
    SystemPurgeRecycleBin,
    SystemRemoveExpiredLocks,
    SystemGenerateThumbnails,
    SystemSendEmails,
    VolumeVerifyChecksums, // 18
}

[Serializable]
public enum WebAccessType
{
    NoAccess = 0,
    ReadOnly = 1,
    ReadWrite = 2,
}

[Flags]
[Serializable]
public enum WebPrivileges
{
    None = 0,
    Trustee = 0x1,
    Volume = 0x2,
    Metadata = 0x4,
    EntryAccess = 0x8,
    ReadAccess = 0x10,
    RecordManager = 0x20,
    Connection = 0x40,
    ViewAudit = 0x80,
    BypassPropertyPasswords = 0x100,
    ConfigureAudit = 0x200,
    ConfigureSettings = 0x400,
    ConfigureSearch = 0x800,
    SetPrivileges = 0x1000,
    ViewActivityLog = 0x2000,
    PurgeEntries = 0x4000,
    BypassFilters = 0x8000,
    ExternalTable = 0x10000,
    BypassBrowse = 0x20000,
    SeeAllUserAreas = 0x40000,
    ClassificationLevels = 0x80000,
    /// <summary>
    /// ClassificationLevels and ModifyAllUserAreas share bit 0x80000, so a mask holding either one
    /// tests true for both, and ToString may show either name.
    /// </summary>
    ModifyAllUserAreas = 0x80000,
    Stamp = 0x100000,
    FilterExpressions = 0x200000,
    Tag = 0x400000,
    CreateField = 0x800000,
    EntryLink = 0x1000000,
    RepositoryProperties = 0x2000000,
    Certificates = 0x4000000,
    SetEntryComment = 0x8000000,
    DeleteRevision = 0x10000000,
    Discussions = 0x20000000,

    /// <summary>
    /// ORs every single bit from 0x1 through 0x20000000, thirty bits in all, giving 0x3FFFFFFF.
    /// ModifyAllUserAreas is included through its shared bit.
    /// </summary>
    All = Trustee | Volume | Metadata | EntryAccess | ReadAccess | RecordManager | Connection | ViewAudit | BypassPropertyPasswords
        | ConfigureAudit | ConfigureSettings | ConfigureSearch | SetPrivileges | ViewActivityLog |
            PurgeEntries | BypassFilters | ExternalTable | BypassBrowse | SeeAllUserAreas | ClassificationLevels |
            Stamp | FilterExpressions | Tag | CreateField | EntryLink | RepositoryProperties | Certificates |
            SetEntryComment | DeleteRevision | Discussions,
}

[Flags]
[Serializable]
public enum WebFeatureRights
{
    None = 0,
    Scan = 0x1,
    Export = 0x2,
    Print = 0x4,
    Search = 0x8,
    Delete = 0x10,
    Import = 0x20,
    Move = 0x100,
    Process = 0x200,
    Edit = 0x400,
    Migrate = 0x1000,
    GetInformation = 0x2000,
    ApplyWatermarks = 0x20000000,
    /// <summary>
    /// 0x7FFFFFFF sets every bit except the sign bit, so All also covers unused gaps such as 0x40,
    /// 0x800 and 0x4000.
    /// </summary>
    All = 0x7FFFFFFF,
}

// The field types
[Serializable]
public enum WebFieldType
{
    DateTime = 0x41,
    Blob = 0x42,
    Date = 0x44,
    ShortInteger = 0x48,
    LongInteger = 0x49,
    List = 0x4c,
    Number = 0x4e,
    String = 0x53,
    Time = 0x54,
};

/// <summary>
/// The values are separate bits and can be ORed, but without [Flags] ToString prints a combination
/// as a plain number. No member is 0, the default value of an unset variable.
/// </summary>
[Serializable]
public enum WebTemplateRights
{
    ReadDefinition = 0x1,
    Modify = 0x2,
    Delete = 0x10000,
    ReadPermissions = 0x20000,
    ChangePermissions = 0x40000,
}

[Flags]
[Serializable]
public enum WebFieldRights
{
    ReadValue = 1,
    SetValue = 2,
    SetValueOnce = 4,
    ModifyDefinition = 8,
    /// <summary>
    /// The three high bits carry the same values as Delete, ReadPermissions and ChangePermissions
    /// in WebTemplateRights.
    /// </summary>
    Delete = 0x10000,
    ReadPermissions = 0x20000,
    ChangePermissions = 0x40000,
}

// The format of Fields
[Serializable]
public enum WebFieldFormat
{
    /// <summary>
    /// Codes are grouped by tens: dates in the 10s, date-times in the 20s, times in the 30s and
    /// numbers in the 40s, with Custom and NotApplicable far above.
    /// </summary>
    None = 0,
    ShortDate = 10,
    LongDate = 11,
    ShortDateTime = 20,
    LongDateTime = 21,
    ShortTime = 30,
    LongTime = 31,
    GeneralNumber = 40,
    Currency = 41,
    Percent = 42,
    Scientific = 43,
    Custom = 9999,
    NotApplicable = 10000,
}

[Serializable]
public enum WebFieldMergeResolutionStrategy
{
    MakeMultivalue = 0,
    UseFirstField = 1,
    Fail = 2,
}

[Flags]
[Serializable]
public enum WebAuditClasses
{
    None = 0x0,
    Session = 0x1,
    AuditConfiguration = 0x4,
    Account = 0x10,
    Volume = 0x40,
    PrivilegedOperation = 0x100,
    Entry = 0x400,
    Metadata = 0x1000,
    /// <summary>
    /// Not a bit of its own: it is Metadata 0x1000 ORed with PrivilegedOperation 0x100.
    /// </summary>
    MetadataWithPrivilegedOpr = 0x1100,
    RecordsManagement = 0x4000,
    Search = 0x10000,
    Annotation = 0x40000,
    Page = 0x100000,
    View = 0x400000,
    Export = 0x1000000,
    FilePlan = 0x4000000,
    Custom = 0x10000000,
    EntryListing = 0x40000000,
    /// <summary>
    /// 0x55555555 sets every even bit from 0 to 30, which are exactly the bits the single classes
    /// use, so All includes each of them.
    /// </summary>
    All = 0x55555555,
}

// cycle type
[Serializable]
public enum WebCycleType
{
    Annual = 0,
    Weekly = 1,
};

[Serializable]
public enum WebLdapSchemaType
{
    Generic,
    ActiveDirectory,
    NovellEDirectory,
    Rfc2307,
}

// authentication type
[Serializable]
public enum WebAuthenticationType
{
    Trust = 0,
    Deny,
    Inherit,

    /// <summary>
    /// No Obnevio data correspond to this. It is used as the default when constructing
    /// a security enum.
    /// </summary>
    NoSet,
};

[Serializable]
public enum WebSecurityState
{
    Normal,
    Modified, // user should check if the ace need to be inherited any more
    Removed, // the ace has been removed from the object
};
// disposition type
[Serializable]
public enum WebDispositionType
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of an unset variable matches no member.
    /// </summary>
    Accession = 1,
    Destroy = 2,
    None = 3,
};

// record retention instruction type
[Serializable]
public enum WebRetentionType
{
    Unknown = 0,
    Event = 1,
    Time = 2,
    TimeAndEvent = 3,
    Superseded = 4,
    LinkedDisposition = 5,
    Interval = 6,
    IntervalAndEvent = 7,
};

[Serializable]
public enum WebRetentionTriggerAction : int
{
    /// <summary>
    /// Each value is the character code of its letter, so TransferAny stores 65.
    /// </summary>
    TransferAny = 'A',
    Disposition = 'F',
    Transfer = 'X',
}

[Serializable]
public enum WebRetentionInstructions
{
    RetainMetadataOnly = 1,
    Delete = 2,
    RetainAll = 3,
    NotConfigured = 4,
};

[Serializable]
public enum NamedUsersDevicesType
{
    LFNamedUser = 0,
    NamedUser,
    NamedDevice,
}

[Serializable]
public enum ServerType
{
    Classic = 0,
    Rio,
    Avante,
}

public enum MergedAuditEventType
{
    Delete = 0,
    Export,
    Print,
}

[Serializable]
public enum TrusteeStatus
{
    Active = 0,
    Inactive = 1,
}

[Serializable]
public enum WebLicenseType
{
    ReadOnly = 0,
    FullUser = 1,
}

[Serializable]
public enum WebLicenseRegime
{
    /// <summary>
    /// Rio and Avante carry the same numbers, 1 and 2, as in ServerType, and no member here is 0.
    /// </summary>
    Rio = 1,
    Avante = 2,
}

/// <summary>
/// The status of a named user as a group member
/// </summary>
[Serializable]
public enum WebNamedUserStatus
{
    /// <summary>
    /// Group is -1, so the default 0 stays None. ReadOnly and ReadWrite have the same numbers as in
    /// WebAccessType.
    /// </summary>
    Group = -1,
    None = 0,
    ReadOnly = 1,
    ReadWrite = 2,
    Restricted = 3,
}

[Serializable]
public enum WebSortDirection
{
    Ascending = 0,
    Descending = 1,
}
