/*
 * Holds the values of one trustee claim or attribute as a name plus an Object array, filled by two
 * factories. A Binary or String claim is split into one entry per element. Any other claim type,
 * and every attribute, is stored as a single entry. Null or empty input leaves the array null,
 * which Count reports as zero and Value as null.
 */
using System;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFTrusteePropertyValueCollectionWrapper : LFPropertyValueCollection
    {
        private String m_Name;
        private Object[] m_Values;

        /// <summary>
        /// Left empty and protected, so instances come only from the Create methods, which set the
        /// fields directly.
        /// </summary>
        protected LFTrusteePropertyValueCollectionWrapper()
        {
        }

        internal static LFTrusteePropertyValueCollectionWrapper Create(String name, ClaimValue val)
        {
            LFTrusteePropertyValueCollectionWrapper tpvc = new LFTrusteePropertyValueCollectionWrapper();

            tpvc.m_Name = name;

            if (val != null && val.Value != null)
            {
                if (val.Type == AttributeValueType.Binary)
                {
                    // A Binary claim must carry Byte[][]; any other payload makes this cast throw
                    // InvalidCastException.
                    var v = (Byte[][])val.Value;

                    // An empty array leaves m_Values null rather than zero-length; Count and Value
                    // treat both the same way.
                    if (v.Length > 0)
                    {
                        tpvc.m_Values = new Object[v.Length];

                        for (int i = 0; i < v.Length; i++)
                        {
                            tpvc.m_Values[i] = v[i];
                        }
                    }
                }
                else if (val.Type == AttributeValueType.String)
                {
                    // A String claim must carry String[]. Each string becomes one element, so
                    // {"a","b"} gives Count 2.
                    var v = (String[])val.Value;

                    if (v.Length > 0)
                    {
                        tpvc.m_Values = new Object[v.Length];

                        for (int i = 0; i < v.Length; i++)
                        {
                            tpvc.m_Values[i] = v[i];
                        }
                    }
                }
                else
                {
                    // Any other claim type keeps the value whole in a one-element array, even when
                    // the value is itself an array.
                    tpvc.m_Values = new Object[1] { val.Value };
                }
            }

            return tpvc;
        }

        internal static LFTrusteePropertyValueCollectionWrapper Create(String name, AttributeValue val)
        {
            LFTrusteePropertyValueCollectionWrapper tpvc = new LFTrusteePropertyValueCollectionWrapper();

            tpvc.m_Name = name;

            if (val != null && val.Value != null)
            {
                // Attribute values are never split by type. Whatever Value holds becomes the
                // single element, so Count is 1 for any non-null value.
                tpvc.m_Values = new Object[1] { val.Value };
            }

            return tpvc;
        }

        public override Int32 Count
        {
            get
            {
                return m_Values == null ? 0 : m_Values.Length;
            }
        }

        public override String PropertyName
        {
            get
            {
                return m_Name;
            }
        }

        public override Object this[Int32 index]
        {
            get
            {
                return m_Values[index];
            }
        }

        /// <summary>
        /// Returns null for no values and the element itself for exactly one. For two or more it
        /// returns a shallow copy of the array, so callers cannot replace entries in m_Values. For
        /// example, two stored strings come back as a new two-element Object[] holding the same
        /// string objects.
        /// </summary>
        public override Object Value
        {
            get
            {
                if (m_Values == null || m_Values.Length == 0)
                {
                    return null;
                }

                if (m_Values.Length == 1)
                {
                    return m_Values[0];
                }

                return m_Values.Clone();
            }
        }
    }
}
