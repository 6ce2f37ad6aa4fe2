/*
 * Keeps a trustee's named attributes, each a string or a byte array, in one dictionary, and
 * converts between it and the service object's two separate dictionaries. Edits go through
 * SetAttribute and RemoveAttribute. ToLMSTrusteeAttributes then splits entries by value type and
 * sends removed keys as null string entries.
 */
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    public abstract class AttributeValue
    {
        public abstract AttributeValueType Type { get; }
        public object Value { get; protected set; }

    }

    internal class StringAttributeValue : AttributeValue
    {
        internal StringAttributeValue(string value)
        {
            Value = value;
        }

        public override AttributeValueType Type { get => AttributeValueType.String; }
    }

    internal class BinaryAttributeValue : AttributeValue
    {
        internal BinaryAttributeValue(byte[] value)
        {
            Value = value;
        }

        public override AttributeValueType Type { get => AttributeValueType.Binary; }
    }

    public class TrusteeAttributes
    {
        private Dictionary<string, AttributeValue> m_Attributes;

        public TrusteeAttributes()
        {
            m_Attributes = new Dictionary<string, AttributeValue>();
        }

        /// <summary>
        /// Both service dictionaries must be non-null, since foreach over null throws. Binary
        /// entries load first and string entries second, so a key present in both ends up as a
        /// string value.
        /// </summary>
        internal TrusteeAttributes(LicenseManagerService.TrusteeAttributes attrs)
        {
            m_Attributes = new Dictionary<string, AttributeValue>();
            foreach(var b in attrs.BinaryAttributes)
            {
                m_Attributes[b.Key] = new BinaryAttributeValue(b.Value);
            }

            foreach (var s in attrs.StringAttributes)
            {
                m_Attributes[s.Key] = new StringAttributeValue(s.Value);
            }
        }

        public IEnumerable<KeyValuePair<string, AttributeValue>> Attributes
        {
            get => m_Attributes as IEnumerable<KeyValuePair<string, AttributeValue>>;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key never set, and returns null for a removed key.
        /// </summary>
        public AttributeValue this[string key]
        {
            get => m_Attributes[key];
        }

        public void SetAttribute(string key, string value)
        {
            m_Attributes[key] = new StringAttributeValue(value);
        }

        public void SetAttribute(string key, byte[] value)
        {
            m_Attributes[key] = new BinaryAttributeValue(value);
        }

        /// <summary>
        /// Marks the key by storing null instead of deleting it, so HasAttribute still returns true
        /// afterwards and a second remove also returns true. For example, SetAttribute("a","x")
        /// followed by RemoveAttribute("a") leaves "a" mapped to null.
        /// </summary>
        public bool RemoveAttribute(string key)
        {
            if (HasAttribute(key))
            {
                m_Attributes[key] = null;
                return true;
            }

            return false;
        }

        public bool HasAttribute(string key)
        {
            return m_Attributes.ContainsKey(key);
        }

        internal LicenseManagerService.TrusteeAttributes ToLMSTrusteeAttributes()
        {
            LicenseManagerService.TrusteeAttributes retVal = new LicenseManagerService.TrusteeAttributes();
            retVal.BinaryAttributes = new Dictionary<string, byte[]>();
            retVal.StringAttributes = new Dictionary<string, string>();

            foreach (var attr in m_Attributes)
            {
                if (attr.Value is StringAttributeValue)
                {
                    retVal.StringAttributes[attr.Key] = (string) attr.Value.Value;
                }
                else if (attr.Value is BinaryAttributeValue)
                {
                    retVal.BinaryAttributes[attr.Key] = (byte[]) attr.Value.Value;
                }
                else if (attr.Value == null)
                {
                    // A removed key is written as a null string entry, so the service side
                    // receives the key with no value.
                    retVal.StringAttributes[attr.Key] = null;
                }
            }
            return retVal;
        }
    }
}
