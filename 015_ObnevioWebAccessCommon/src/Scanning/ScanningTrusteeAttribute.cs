/*
 * Represents one trustee attribute as a mutable name and value pair, built from a dictionary entry
 * when ScanningTrusteeAttributeCollection formats attributes for transport.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Scanning
{
    public class ScanningTrusteeAttribute : IEquatable<ScanningTrusteeAttribute> 
    {
        internal static ScanningTrusteeAttribute Create(KeyValuePair<string, string> attribute)
        {
            return new ScanningTrusteeAttribute(attribute.Key, attribute.Value);
        }

        private string name = string.Empty;
        private string value = string.Empty;

        public ScanningTrusteeAttribute()
        {}

        public ScanningTrusteeAttribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Equality looks at the name only, compared ordinally and case-sensitively, so two
        /// attributes with the same name but different values count as equal.
        /// </summary>
        public bool Equals(ScanningTrusteeAttribute other)
        {
            return name.Equals(other.name);
        }

        /// <summary>
        /// Display the Name and value concatenated from 
        /// char 0 to the minimum of 25 or the length of value.
        /// </summary>
        public override string ToString()
        {
            // For example, name "dept" with a 40-character value gives "dept;" followed by the
            // first 25 characters.
            return name + ";" + value.Substring(0, Math.Min(25, value.Length));
        }
    }
}
