/*
 * Loads a repository trustee's attributes into a name-to-value dictionary and writes attributes
 * back, working around a size limit on stored values. Create and CreateBySID look up the trustee
 * and keep only attributes whose names start with one of the filter prefixes. They then release
 * the COM trustee. UpdateRepository sets values and commits them with one Update call. Values of
 * 3000 characters or more are stored as a marker holding a chunk count plus numbered chunk
 * attributes; InternalSetAttribute writes these and InternalGetAttribute joins them back together.
 */
using LFSO91Lib;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Obnevio.WebAccess.Common.Scanning
{
    public class ScanningTrusteeAttributeCollection : IEnumerable<string>
    {
        /// <summary>
        /// With no prefixes IncludeAttribute matches nothing, so a collection created with this
        /// filter has no attributes. A filter containing an empty string matches every name.
        /// </summary>
        public static readonly string[] EmptyFilter = new string[] { };
        private const int maxSize = 3000;
        /// <summary>
        /// Well-known SID of the Everyone group, used when no trustee name is given.
        /// </summary>
        private const string EveryoneGroupSID = "S-1-1-0";
        private const string MultiAttribute = "MULTI-ATTR:";
        /// <summary>
        /// Chunk key pattern: attribute name, zero-based index, then a dollar sign, e.g. "Notes0$",
        /// "Notes1$".
        /// </summary>
        private const string MultiAttributeFormat = "{0}{1}$";
        /// <summary>
        /// A name containing a backslash or @ is first looked up as a domain account. If that
        /// lookup throws a COMException, the exception is logged and the by-name lookup runs
        /// instead. The by-name lookup also runs when the domain lookup yields no
        /// ILFSecurableTrustee. Failures of the by-name lookup reach the caller.
        /// </summary>
        public static ScanningTrusteeAttributeCollection Create(LFDatabase repository, string trusteeName, string[] filter)
        {
            if (string.IsNullOrEmpty(trusteeName))
            {
                return CreateBySID(repository, EveryoneGroupSID, filter);
            }

            ILFSecurableTrustee trustee = null;

            // optimize to avoid delay due to search for domain users.
            if (MightBeDomainAccount(trusteeName))
            {
                try
                {
                    using (ScanningDebug.StartStopWatchContext("lfso_LookupDomainAccount"))
                    {
                        trustee = repository.LookupDomainAccount(trusteeName) as ILFSecurableTrustee;
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    trustee = null;
                    ScanningDebug.LogScanningMessage(ex.ToString());
                }
            }

            if (trustee == null)
            {
                using (ScanningDebug.StartStopWatchContext("lfso_GetTrusteeByName"))
                {
                    trustee = repository.GetTrusteeByName(trusteeName) as ILFSecurableTrustee;
                }
            }
            
            Dictionary<string, string> attributeMap = new Dictionary<string, string>();
            using (ScanningDebug.StartStopWatchContext("PopulateAttributeMap"))
            {
                PopulateAttributeMap(trustee, attributeMap, filter);
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(trustee);

            return new ScanningTrusteeAttributeCollection(trusteeName, attributeMap);
        }

        public static ScanningTrusteeAttributeCollection Create(LFDatabase repository, string trusteeName)
        {
            return Create(repository, trusteeName, ScanningTrusteeAttributeCollection.EmptyFilter);
        }

        /// <summary>
        /// The returned collection is named after the trustee's own Name, which is read before the
        /// COM object is released.
        /// </summary>
        public static ScanningTrusteeAttributeCollection CreateBySID(LFDatabase repository, string sid, string[] filter)
        {
            ILFSecurableTrustee trustee = null;
            using (ScanningDebug.StartStopWatchContext("lfso_GetTrusteeByName"))
            {
                trustee = repository.GetTrusteeBySID(sid) as ILFSecurableTrustee;
            }

            Dictionary<string, string> attributeMap = new Dictionary<string, string>();
            using (ScanningDebug.StartStopWatchContext("PopulateAttributeMap"))
            {
                PopulateAttributeMap(trustee, attributeMap, filter);
            }
            string trusteeName = trustee.Name;
            System.Runtime.InteropServices.Marshal.ReleaseComObject(trustee);

            return new ScanningTrusteeAttributeCollection(trusteeName, attributeMap);
        }

        /// <summary>
        /// Matches prefixes case-insensitively under the current culture: filter "scan" includes
        /// "ScanProfile" but not "myScan".
        /// </summary>
        private static bool IncludeAttribute(string attributeName, string[] filters)
        {
            foreach (string filter in filters)
            {
                if (attributeName.StartsWith(filter, StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Attribute indexes run from 1 to AttributeCount. A value that cannot be read is stored as
        /// null instead of leaving the name out.
        /// </summary>
        private static void PopulateAttributeMap(ILFSecurableTrustee trustee, Dictionary<string, string> attributeMap, string[] filter)
        {
            for (int c = 1; c <= trustee.AttributeCount; c++)
            {
                string key = trustee.get_AttributeName(c);
                if (IncludeAttribute(key, filter))
                {
                    attributeMap[key] = InternalGetAttribute(trustee, key);
                }
            }
        }
        
        private string trustee = string.Empty;
        private Dictionary<string, string> attributes = new Dictionary<string, string>();

        public ScanningTrusteeAttributeCollection()
        {}

        /// <summary>
        /// Keeps the given dictionary itself, so later changes to it show through this collection.
        /// </summary>
        public ScanningTrusteeAttributeCollection(string trustee, Dictionary<string, string> values)
        {
            this.trustee = trustee;
            this.attributes = values;
        }

        /// <summary>
        /// Reading an absent name throws KeyNotFoundException, so check with IsAttribute first;
        /// writing adds or replaces.
        /// </summary>
        public string this[string key]
        {
            get
            {
                return attributes[key];
            }
            set
            {
                attributes[key] = value;
            }
        }

        public string Trustee
        {
             get { return trustee; }
             set { trustee = value; }
        }

        public bool IsAttribute(string key)
        {
            return attributes.ContainsKey(key);
        }

        /// <summary>
        /// Produces one ScanningTrusteeAttribute per entry, in dictionary enumeration order.
        /// </summary>
        public List<ScanningTrusteeAttribute> FormatForTransport(ScanningTransportOptions options)
        {
            List<ScanningTrusteeAttribute> formatted = new List<ScanningTrusteeAttribute>();

            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                ScanningTrusteeAttribute item = ScanningTrusteeAttribute.Create(attribute);
                formatted.Add(item);
            }

            return formatted;
        }

        public override string ToString()
        {
            return string.Format(StringTable.GetString("TRUSTEE_PROMPT_X_COUNT_PROMPT_Y_FORMATTER"), trustee, attributes.Count);
        }

        /// <summary>
        /// Finds the trustee the same way as Create, then writes each attribute and commits them
        /// all with a single Update call. An empty trustee name is not mapped to Everyone here.
        /// </summary>
        public static void UpdateRepository(LFDatabase repository, string trusteeName, ScanningTrusteeAttribute[] attributes)
        {
            ILFSecurableTrustee trustee = null;

            // optimize to avoid delay due to search for domain users.
            if (MightBeDomainAccount(trusteeName))
            {
                try
                {
                    using (ScanningDebug.StartStopWatchContext("lfso_LookupDomainAccount"))
                    {
                        trustee = repository.LookupDomainAccount(trusteeName) as ILFSecurableTrustee;
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    trustee = null;
                    ScanningDebug.LogScanningMessage(ex.ToString());
                }
            }
            
            if (trustee == null)
            {
                using (ScanningDebug.StartStopWatchContext("lfso_GetTrusteeByName"))
                {
                    trustee = repository.GetTrusteeByName(trusteeName) as ILFSecurableTrustee;
                }
            }

            foreach(ScanningTrusteeAttribute attribute in attributes)
            {
                InternalSetAttribute(trustee, attribute.Name, attribute.Value);
            }
            using (ScanningDebug.StartStopWatchContext("lfso_trustee_Update")) {
                trustee.Update();
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(trustee);
        }

        public static bool MightBeDomainAccount(string trusteeName)
        {
            return trusteeName != null && 
                (trusteeName.Contains(@"\")|| // domain
                    trusteeName.Contains(@"@")); // could be a UPN
        }

        /// <summary>
        /// Returns null when the attribute is absent or when anything fails, including an
        /// unparsable chunk count. For a marker value "MULTI-ATTR:3" on "Notes", it returns the
        /// concatenation of "Notes0$", "Notes1$" and "Notes2$".
        /// </summary>
        private static string InternalGetAttribute(ILFSecurableTrustee trustee, string attribute)
        {
            try
            {
                if (trustee.get_HasAttribute(attribute))
                {
                    string value = trustee.get_Attribute(attribute);
                    if (value.StartsWith(MultiAttribute))
                    {
                        string countStr = value.Substring(MultiAttribute.Length);
                        int count = int.Parse(countStr);
                        StringBuilder buffer = new StringBuilder();
                        for (int c = 0; c < count; c++)
                        {
                            string key = string.Format(MultiAttributeFormat, attribute, c);
                            buffer.Append(trustee.get_Attribute(key));
                        }
                        return buffer.ToString();
                    }
                    else
                    {
                        return value;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Chunks of an earlier split value are cleared first so no leftovers remain when the new
        /// value is shorter or not split. Failures, including a null value, are passed to the caller.
        /// </summary>
        private static void InternalSetAttribute(ILFSecurableTrustee trustee, string attribute, string value)
        {
            try
            {
                // Remove multi-attribute values
                try
                {
                    // Errors while reading or clearing old chunks are ignored, so the new value is
                    // still written.
                    string value2 = trustee.get_Attribute(attribute);
                    if (value2 != null && value2.StartsWith(MultiAttribute))
                    {
                        string countStr = value2.Substring(MultiAttribute.Length);
                        int count = Int32.Parse(countStr);
                        for (int c = 0; c < count; c++)
                        {
                            string key = string.Format(MultiAttributeFormat, attribute, c);
                            trustee.set_Attribute(key, null); // sets the value to null
                        }
                    }
                }
                catch
                {}

                // Set new value
                if (value.Length < maxSize)
                {
                    trustee.set_Attribute(attribute, value);
                }
                else
                {
                    // The chunk count is the length divided by 3000, rounded up. For 7500
                    // characters that gives 2.5, so 3 chunks of 3000, 3000 and 1500 characters. A
                    // value of exactly 3000 characters also takes this path and gives one chunk.
                    decimal count = (decimal)value.Length / maxSize;
                    int nCount = decimal.ToInt32(decimal.Ceiling(count));

                    // The main attribute holds only the marker and count, e.g. "MULTI-ATTR:3".
                    trustee.set_Attribute(attribute, MultiAttribute + nCount.ToString());

                    for (int c = 0; c < nCount; c++)
                    {
                        string key = string.Format(MultiAttributeFormat, attribute, c);
                        int length = Math.Min(maxSize, value.Length-(c*maxSize));
                        trustee.set_Attribute(key, value.Substring(c * maxSize, length));
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Enumerates attribute names only, not values.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            return attributes.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return attributes.Keys.GetEnumerator();
        }
    }

    
}
