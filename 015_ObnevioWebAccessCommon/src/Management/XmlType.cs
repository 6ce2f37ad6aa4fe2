/*
 * Numeric codes for the kinds of item handled in management XML, such as accounts, field and
 * template definitions, retention items and attribute sets. A second block of upper-case alias
 * names maps onto the same codes.
 */
using System;

namespace Obnevio.WebAccess.Common.Management;

[Serializable]
public enum XmlType
{
    ObnevioUser = 0x00,
    ObnevioGroup = 0x01,
    WindowsAccount = 0x02,
    LdapAccount = 0x03,
    LfdsAccount = 0x04,
    Everyone = 0x05,
    Field = 0x06,
    Template = 0x07,
    Tag = 0x08,
    DocLink = 0x09,
    PublicStamp = 0x0a,
    Location = 0x0b,
    Cycle = 0x0c,
    Cutoff = 0x0d,
    RetSchedule = 0x0e,
    Event = 0x0f,
    Attribute = 0x10,
    Thesaurus = 0x11,
    User = 0x12,
    Group = 0x13,

    // the names of the export dialog (GetExportManagementFile) for the same codes
    USER_ATTRIBUTES = User,
    /// <summary>
    /// Each alias equals an earlier member, so Enum.Parse accepts either name, while ToString on
    /// such a value may return either one.
    /// </summary>
    GROUP_ATTRIBUTES = Group,
    LF_USER_ACCOUNT = ObnevioUser,
    LF_GROUP_ACCOUNT = ObnevioGroup,
    NT_USER_ACCOUNT = WindowsAccount,
    LFDS_USER_ACCOUNT = LfdsAccount,
    LDAP_USER_ACCOUNT = LdapAccount,
    USER_SELECTEDMETADATA = Attribute,
    FIELD_DEFINITION = Field,
    TEMPLATE_DEFINITION = Template,
    TAG_DEFINITION = Tag,
    LINK_DEFINITION = DocLink,
    CYCLE_DEFINITION = Cycle,
    EVENT_DEFINITION = Event,
    LOCATION_DEFINITION = Location,
    CUTOFF_DEFINITION = Cutoff,
    RETSCHEDULE_DEFINITION = RetSchedule,
}
