using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Data object for a repository tag. Equality uses the id, and ordering puts non-secure tags
    /// first, then sorts by name.
    /// </summary>
    public class ScanningTag : IEquatable<ScanningTag>, IComparable<ScanningTag>, ICloneable
    {
        #region  Static Members

        public static ScanningTag CreateTag(LFSO91Lib.LFTag tag)
        {
            return new ScanningTag(tag.ID, tag.Name, tag.Description, tag.IsSecure);
        }

        /// <summary>
        /// Gets the tags the current connection may use, copies them, and releases each COM tag and
        /// then the collection. The returned list is sorted by CompareTo.
        /// </summary>
        public static List<ScanningTag> CreateTagCollection(Repository repo)
        {
            LFSO91Lib.LFConnection conn = repo.Conn;

            LFSO91Lib.ILFCollection tags = null;

            using (ScanningDebug.StartStopWatchContext("lfso_GetAuthorizedTags"))
            {
                tags = conn.GetAuthorizedTags();
            }
            List<ScanningTag> tempTags = new List<ScanningTag>(tags.Count);
            foreach ( LFSO91Lib.LFTag t in tags )
            {
                tempTags.Add( CreateTag( t ) );
                Marshal.ReleaseComObject( t );
            }
            tags.Dispose();
            Marshal.ReleaseComObject( tags );
            tempTags.Sort();
            return tempTags;
        }

        #endregion Static Members

        #region Instance Members
        #region Private Members

        private int id = -1;
        private string name = string.Empty;
        private string description = string.Empty;
        private bool isSecure;

        #endregion Private Members

        #region Constructor(s)

        public ScanningTag()
        { }

        public ScanningTag(int tagId, string tagName, string tagDescription, bool tagIsSecure)
        {
            this.id = tagId;
            this.name = tagName;
            this.description = tagDescription;
            this.isSecure = tagIsSecure;
        }

        #endregion Constructor(s)

        #region Object Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool IsSecure
        {
            get { return isSecure; }
            set { isSecure = value; }
        }

        #endregion Object Properties

        #region System.Object Properties

        public override string ToString()
        {
            return string.Format("{0} ({1})", this.name, this.id);
        }
        #endregion System.Object Properties

        #region IEquatable Properties

        /// <summary>
        /// Equality depends only on the id, the same as for ScanningField.
        /// </summary>
        public bool Equals(ScanningTag other)
        {
            return other.id.Equals(id);
        }

        #endregion IEquatable Properties

        #region ICloneable Properties

        public Object Clone()
        {
            return new ScanningTag(id, name, description, isSecure);
        }

        #endregion ICloneable Properties

        #region IComparable<ScanningTag> Members

        /// <summary>
        /// Non-secure tags sort before secure ones. Within each group tags sort by name.
        /// </summary>
        public int CompareTo(ScanningTag other)
        {
            if (this.isSecure != other.isSecure)
            {
                if (!this.isSecure)
                {
                    return -1;
                }
                return 1;
            }

            return this.name.CompareTo(other.name);
        }

        #endregion IComparable<ScanningTag> Members
        #endregion Instance Members
    }
}
