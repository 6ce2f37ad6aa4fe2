// Stand-in for the audit service's reader of a repository security descriptor as the audit log stores it (a leading 0 byte tells it from a Windows descriptor): byte object type, int16 control flags, owner name, int32 ACE count, then per ACE byte type, byte flags, int32 access mask, trustee name; names are int32 length-prefixed UTF-16; little-endian.
using System;
using System.IO;
using System.Text;

namespace AuditRemoting
{
    public class AuditSecurityDescriptor
    {
        public readonly int Type;
        public readonly AuditAclFlags ControlFlags;
        public readonly string Name;
        public readonly AuditAcl DiscretionaryAcl;

        public AuditSecurityDescriptor(byte[] data, int offset)
        {
            using (var reader = new BinaryReader(new MemoryStream(data, offset + 1, data.Length - offset - 1)))
            {
                Type = reader.ReadByte();
                ControlFlags = (AuditAclFlags)reader.ReadInt16();
                Name = ReadName(reader);
                var aces = new AuditAce[reader.ReadInt32()];
                for (int i = 0; i < aces.Length; i++)
                    aces[i] = new AuditAce { AceType = reader.ReadByte(), AceFlags = reader.ReadByte(), AccessMask = reader.ReadInt32(), Name = ReadName(reader) };
                DiscretionaryAcl = new AuditAcl { Aces = aces };
            }
        }

        private static string ReadName(BinaryReader reader)
        {
            return Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadInt32() * 2));
        }
    }

    public class AuditAcl
    {
        public AuditAce[] Aces;
    }

    public class AuditAce
    {
        public string Name;
        public int AceType;
        public int AceFlags;
        public int AccessMask;
    }

    [Flags]
    public enum AuditAclFlags : short
    {
        SEP_PROTECTED = 0x1000,
    }
}
