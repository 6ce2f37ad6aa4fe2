/*
 * Keeps a trustee's named claims, each an array of strings or of byte arrays, in one dictionary,
 * and converts between it and the service object's separate string and binary dictionaries. It
 * mirrors the attribute wrapper: claims are set, removed and checked by key. ToLMSTrusteeClaims
 * then splits entries by value type and sends removed claims as null string entries.
 */
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    public abstract class ClaimValue
    {
        public abstract AttributeValueType Type { get; }
        public object Value { get; protected set; }

    }

    internal class StringClaimValue : ClaimValue
    {
        internal StringClaimValue(string[] value)
        {
            Value = value;
        }

        public override AttributeValueType Type { get => AttributeValueType.String; }
    }

    internal class BinaryClaimValue : ClaimValue
    {
        internal BinaryClaimValue(byte[][] value)
        {
            Value = value;
        }

        public override AttributeValueType Type { get => AttributeValueType.Binary; }
    }

    public class TrusteeClaims
    {
        private Dictionary<string, ClaimValue> m_Claims;

        public TrusteeClaims()
        {
            m_Claims = new Dictionary<string, ClaimValue>();
        }

        /// <summary>
        /// Both service dictionaries must be non-null for the foreach loops. Binary claims load
        /// first, so a key in both sets keeps its string value.
        /// </summary>
        internal TrusteeClaims(LicenseManagerService.TrusteeClaims claims)
        {
            m_Claims = new Dictionary<string, ClaimValue>();
            foreach (var b in claims.BinaryClaims)
            {
                m_Claims[b.Key] = new BinaryClaimValue(b.Value);
            }

            foreach (var s in claims.StringClaims)
            {
                m_Claims[s.Key] = new StringClaimValue(s.Value);
            }
        }

        public IEnumerable<KeyValuePair<string, ClaimValue>> Claims
        {
            get => m_Claims as IEnumerable<KeyValuePair<string, ClaimValue>>;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key; a removed key returns null.
        /// </summary>
        public ClaimValue this[string key]
        {
            get => m_Claims[key];
        }

        /// <summary>
        /// The array is stored as given, not copied, so later changes to it show up in the stored
        /// claim.
        /// </summary>
        public void SetClaim(string key, string[] values)
        {
            m_Claims[key] = new StringClaimValue(values);
        }

        public void SetClaim(string key, byte[][] values)
        {
            m_Claims[key] = new BinaryClaimValue(values);
        }

        /// <summary>
        /// Stores null rather than deleting, so HasClaim stays true for the key and
        /// ToLMSTrusteeClaims sends it as a null string claim.
        /// </summary>
        public bool RemoveClaim(string key)
        {
            if (HasClaim(key))
            {
                m_Claims[key] = null;
                return true;
            }

            return false;
        }

        public bool HasClaim(string key)
        {
            return m_Claims.ContainsKey(key);
        }

        internal LicenseManagerService.TrusteeClaims ToLMSTrusteeClaims()
        {
            LicenseManagerService.TrusteeClaims retVal = new LicenseManagerService.TrusteeClaims();
            retVal.BinaryClaims = new Dictionary<string, byte[][]>();
            retVal.StringClaims = new Dictionary<string, string[]>();

            foreach (var claim in m_Claims)
            {
                if (claim.Value is StringClaimValue)
                {
                    retVal.StringClaims[claim.Key] = (string[])claim.Value.Value;
                }
                else if (claim.Value is BinaryClaimValue)
                {
                    retVal.BinaryClaims[claim.Key] = (byte[][])claim.Value.Value;
                }
                else if (claim.Value == null)
                {
                    retVal.StringClaims[claim.Key] = null;
                }
            }
            return retVal;
        }
    }
}
