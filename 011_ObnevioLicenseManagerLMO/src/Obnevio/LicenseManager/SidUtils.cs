/*
 * Builds and recognizes three kinds of binary SID that share one identifier authority and six
 * sub-authorities, told apart by the RID in sub-authority 0. LDAP and SAML SIDs fill
 * sub-authorities 1 to 4 with 16 hash bytes of a name and leave 5 at zero; site SIDs fill 1 to 4
 * with a GUID's bytes and 5 with a trustee ID. The Is methods parse a string SID into the private
 * SID byte wrapper and check revision, authority, count and RID in turn. Two helpers convert
 * between string and binary SID forms.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Obnevio.LicenseManager
{
    public class SidUtils
    {
        private const byte ObnevioSidNumSubauth = 6;

        private const int ObnevioRID = 12246189;

        // RID for SIDs derived from LDAP user names
        private const int ObnevioLdapRID = 12246187;

        // RID for SIDs derived from SAML maps
        private const int ObnevioSamlRID = 12246445;

        /// <summary>
        /// Shared authority for every SID built here; MatchSIA compares a parsed SID's six
        /// authority bytes against it.
        /// </summary>
        private static SID_IDENTIFIER_AUTHORITY siaRM = new SID_IDENTIFIER_AUTHORITY(new byte[] { 0, 0, 0, 0, 0, 9 });

        public static byte[] InitializeObnevioLdapSid(string DN)
        {
            // The DN is lowercased before hashing, so DNs that differ only in case map to the same
            // SID. The loop below reads hash bytes 0 to 15.
            byte[] subAuthData = LFMD5.ComputeHash(Encoding.UTF8.GetBytes(DN.ToLower()));

            SID sid = new SID(ref siaRM, ObnevioSidNumSubauth); // Does not throw

            sid.SetSubAuthority(0, ObnevioLdapRID); // Does not throw

            for (int i = 0; i < 4; i++)
            {
                // Sub-authority i+1 takes hash bytes i*4 to i*4+3; for example i=3 copies bytes 12
                // to 15 into SID bytes 24 to 27.
                sid.SetSubAuthority(i + 1, subAuthData, i * 4); // Does not throw
            }

            // Sub-authority 5 is never set, so it stays zero. IsObnevioLdapSid relies on that
            // zero.
            return sid.Data;
        }

        public static bool IsObnevioLdapSid(string strSid)
        {
            SID sid = new SID(new SecurityIdentifier(strSid)); // May throw

            if (!sid.IsValid())
                return false;

            if (!MatchSIA(sid, siaRM))
                return false;

            if (sid.SubAuthorityCount != ObnevioSidNumSubauth)
                return false;

            if (sid.GetSubAuthority(0) != ObnevioLdapRID)
                return false;

            if (sid.GetSubAuthority(5) != 0)
                return false;

            return true;
        }

        public static byte[] InitializeObnevioSid(Guid siteUUID, int trusteeID)
        {
            SID sid = new SID(ref siaRM, ObnevioSidNumSubauth); // Does not throw

            sid.SetSubAuthority(0, ObnevioRID); // Does not throw

            for (int i = 0; i < 4; i++)
            {
                // The four passes copy the GUID's 16 bytes, in ToByteArray order, into
                // sub-authorities 1 to 4.
                sid.SetSubAuthority(i + 1, siteUUID.ToByteArray(), i * 4); // Does not throw
            }

            // The trustee ID fills the last sub-authority, which is why IsObnevioSid checks only
            // authority, count and RID and does not require index 5 to be zero.
            sid.SetSubAuthority(5, trusteeID); // Does not throw

            return sid.Data;
        }

        public static bool IsObnevioSid(string strSid)
        {
            SID sid = new SID(new SecurityIdentifier(strSid)); // May throw

            if (!sid.IsValid())
                return false;

            if (!MatchSIA(sid, siaRM))
                return false;

            if (sid.SubAuthorityCount != ObnevioSidNumSubauth)
                return false;

            if (sid.GetSubAuthority(0) != ObnevioRID)
                return false;

            return true;
        }

        public static byte[] InitializeObnevioSamlSid(string principalName)
        {
            // Unlike the LDAP variant, the principal name is hashed as given with no lowercasing,
            // so names that differ in case give different SIDs; sub-authority 5 stays zero from
            // allocation.
            byte[] subAuthData = LFMD5.ComputeHash(Encoding.UTF8.GetBytes(principalName));

            SID sid = new SID(ref siaRM, ObnevioSidNumSubauth); // Does not throw

            sid.SetSubAuthority(0, ObnevioSamlRID); // Does not throw

            for (int i = 0; i < 4; i++)
            {
                sid.SetSubAuthority(i + 1, subAuthData, i * 4); // Does not throw
            }

            return sid.Data;
        }

        public static bool IsObnevioSamlSid(string strSid)
        {
            SID sid = new SID(new SecurityIdentifier(strSid)); // May throw

            if (!sid.IsValid())
                return false;

            if (!MatchSIA(sid, siaRM))
                return false;

            if (sid.SubAuthorityCount != ObnevioSidNumSubauth)
                return false;

            if (sid.GetSubAuthority(0) != ObnevioSamlRID)
                return false;

            if (sid.GetSubAuthority(5) != 0)
                return false;

            return true;
        }

        private static bool MatchSIA(SID sid, SID_IDENTIFIER_AUTHORITY sia)
        {
            SID_IDENTIFIER_AUTHORITY thisSia = sid.GetIdentifierAuthority();

            for (int i = 0; i < SID_IDENTIFIER_AUTHORITY.SIAByteLen; i++)
            {
                if (sia.Value[i] != thisSia.Value[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads binary SID data from offset 0 into the standard string form; SecurityIdentifier
        /// throws on malformed bytes.
        /// </summary>
        public static string ConvertSidToStringSid(byte[] sidBytes)
        {
            return new SecurityIdentifier(sidBytes, 0).ToString();
        }

        /// <summary>
        /// Inverse of ConvertSidToStringSid: parses the string and copies its binary form into an
        /// array sized by BinaryLength.
        /// </summary>
        public static byte[] ConvertStringSidToSid(string sidString)
        {
            SecurityIdentifier sid = new SecurityIdentifier(sidString);
            byte[] sidBytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(sidBytes, 0);

            return sidBytes;
        }

        /// <summary>
        /// A SID held as its raw binary layout: revision at byte 0, sub-authority count at byte 1,
        /// six authority bytes at 2 to 7, then four bytes per sub-authority from byte 8.
        /// </summary>
        private class SID
        {
            public const byte SID_REVISION = 0x01;

            private const int revisionOffset = 0;
            private const int subAuthCountOffset = 1;
            private const int siaOffset = 2;
            private const int subAuthorityOffset = 8;

            private byte[] m_data;

            public byte[] Data
            {
                get
                {
                    return m_data;
                }
            }

            public byte Revision
            {
                get
                {
                    return m_data[revisionOffset];
                }
            }

            public byte SubAuthorityCount
            {
                get
                {
                    return m_data[subAuthCountOffset];
                }
            }

            public int GetSubAuthority(int index)
            {
                // Index n reads bytes 8+4n to 11+4n in BitConverter's platform byte order; an
                // index past the array's end makes BitConverter throw.
                return BitConverter.ToInt32(m_data, subAuthorityOffset + (4 * index));
            }

            public void SetSubAuthority(int index, int val)
            {
                // Uses BitConverter.GetBytes so the value is stored in the same byte order that
                // GetSubAuthority reads back.
                SetSubAuthority(index, BitConverter.GetBytes(val), 0);
            }

            public void SetSubAuthority(int index, byte[] val, int offset)
            {
                int actualOffset = subAuthorityOffset + (4 * index);
                for (int i = 0; i < 4; i++)
                {
                    m_data[actualOffset + i] = val[offset + i];
                }
            }

            public SID_IDENTIFIER_AUTHORITY GetIdentifierAuthority()
            {
                byte[] sia = new byte[SID_IDENTIFIER_AUTHORITY.SIAByteLen];
                for (int i = 0; i < SID_IDENTIFIER_AUTHORITY.SIAByteLen; i++)
                {
                    sia[i] = m_data[siaOffset + i];
                }
                return new SID_IDENTIFIER_AUTHORITY(sia);
            }

            /// <summary>
            /// The new array is zero-filled, so every sub-authority is zero until set.
            /// </summary>
            public SID(ref SID_IDENTIFIER_AUTHORITY sia, byte nSubAuth)
            {
                // Allocate data space
                m_data = new byte[GetSidLen(nSubAuth)];

                // Initialize structure in data
                m_data[revisionOffset] = SID_REVISION;
                m_data[subAuthCountOffset] = nSubAuth;
                for (int i = 0; i < SID_IDENTIFIER_AUTHORITY.SIAByteLen; i++)
                {
                    m_data[i + siaOffset] = sia.Value[i];
                }
            }

            public SID(SecurityIdentifier sid)
            {
                m_data = new byte[sid.BinaryLength];
                sid.GetBinaryForm(m_data, 0);
            }

            /// <summary>
            /// For example, six sub-authorities give 8 + 4*6 = 32 bytes.
            /// </summary>
            public static int GetSidLen(byte nSubAuth)
            {
                return subAuthorityOffset + (4 * nSubAuth);
            }

            /// <summary>
            /// Only the revision byte is checked; the Is methods check the sub-authority count
            /// themselves.
            /// </summary>
            public bool IsValid()
            {
                if (this.Revision != SID_REVISION)
                    return false;
                return true;
            }
        }

        private struct SID_IDENTIFIER_AUTHORITY
        {
            public const int SIAByteLen = 6;
            public byte[] Value;

            /// <summary>
            /// Rejects any array that is not exactly six bytes long; the array is stored as given.
            /// </summary>
            public SID_IDENTIFIER_AUTHORITY(byte[] _Value)
            {
                if (_Value.Length != SIAByteLen)
                    throw new ArgumentException();
                Value = _Value;
            }
        }
    }
}
