using System;

namespace Obnevio.WebAccess.Common.Management;

/// <summary>
/// Type codes for items in exported or imported XML. The explicit values go into the XML, so
/// changing an existing value breaks files written earlier.
/// </summary>
[Serializable]
public enum XmlType
{
    /// <summary>
    /// Account types take codes 0x00 through 0x05. Repository object types start at 0x06.
    /// </summary>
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
}
