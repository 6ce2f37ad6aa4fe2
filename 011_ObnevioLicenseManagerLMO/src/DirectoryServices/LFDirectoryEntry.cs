/*
 * Wraps directory entries from different sources behind one abstract shape, with each static
 * Create overload picking a concrete wrapper by the kind of source it is given. The DirectoryEntry
 * wrapper passes Name, Path and SchemaClassName straight through to the wrapped entry. It builds
 * Children, Parent and Properties on first access, stores them in the shared base-class fields,
 * and returns the stored objects on every later call.
 */
namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Base class for the directory entry wrappers
    /// </summary>
    public abstract class LFDirectoryEntry {

        /// <summary>
        /// Null until first read of Properties, then reused.
        /// </summary>
        protected LFPropertyCollection m_Properties;

        /// <summary>
        /// Null until first read of Children; after that it is a fixed list, so children added to
        /// the underlying entry later do not appear.
        /// </summary>
        protected List<LFDirectoryEntry> m_Children;

        /// <summary>
        /// Null until first read of Parent; holds one wrapper that is reused for the object's
        /// lifetime.
        /// </summary>
        protected LFDirectoryEntry m_Parent;

        public static LFDirectoryEntry Create(System.DirectoryServices.DirectoryEntry de) {
            return new LFDirectoryEntryDirectoryEntryWrapper(de);
        }

        public static LFDirectoryEntry Create(Container container) {
            return new LFContainerDirectoryEntryWrapper(container);
        }

        public static LFDirectoryEntry Create(Database database, string path) {
            return new LFUnknownDirectoryEntryWrapper(database, path);
        }

        public abstract System.Collections.IEnumerable Children { get; }

        public abstract string Name { get; }

        public abstract LFDirectoryEntry Parent { get; }

        public abstract string Path { get; }

        public abstract LFPropertyCollection Properties { get; }

        public abstract string SchemaClassName { get; }

        public abstract object Object { get; }
    }

    /// <summary>
    /// Represents an underlying directory entity
    /// </summary>
    public class LFDirectoryEntryDirectoryEntryWrapper : LFDirectoryEntry {
        private System.DirectoryServices.DirectoryEntry m_DirectoryEntry;

        internal LFDirectoryEntryDirectoryEntryWrapper(System.DirectoryServices.DirectoryEntry de) {
            this.m_DirectoryEntry = de;
        }

        public override System.Collections.IEnumerable Children {
            get {
                // Builds the list only once; each child DirectoryEntry gets its own new wrapper.
                if (this.m_Children == null) {
                    this.m_Children = new List<LFDirectoryEntry>();
                    foreach (System.DirectoryServices.DirectoryEntry de in m_DirectoryEntry.Children) {
                        this.m_Children.Add(new LFDirectoryEntryDirectoryEntryWrapper(de));
                    }
                }
                return this.m_Children;
            }
        }

        public override string Name {
            get { return m_DirectoryEntry.Name; }
        }

        public override LFDirectoryEntry Parent {
            get {
                if (this.m_Parent == null) {
                    // Wraps whatever the underlying Parent returns, without a check, and caches
                    // that wrapper.
                    this.m_Parent = new LFDirectoryEntryDirectoryEntryWrapper(this.m_DirectoryEntry.Parent);
                }
                return this.m_Parent;
            }
        }

        public override string Path {
            get { return this.m_DirectoryEntry.Path; }
        }

        public override LFPropertyCollection Properties {
            get {
                if (this.m_Properties == null) {
                    // The collection is created from the raw entry only on first access.
                    this.m_Properties = LFPropertyCollection.Create(this.m_DirectoryEntry);
                }
                return this.m_Properties;
            }
        }

        public override string SchemaClassName {
            get { return this.m_DirectoryEntry.SchemaClassName; }
        }

        public override object Object {
            // Returns the wrapped DirectoryEntry reference itself, not a wrapper.
            get { return m_DirectoryEntry; }
        }
    }

    /// <summary>
    /// Base class for directory service wrappers
    /// </summary>
    public abstract class LFDSDirectoryEntryWrapperBase : LFDirectoryEntry {

        /// <summary>
        /// Subclasses must assign this field; if they don't, SchemaClassName returns null, the
        /// field's default.
        /// </summary>
        protected string m_SchemaClassName;

        protected string m_Path;

        public override string SchemaClassName {
            get { return this.m_SchemaClassName; }
        }
    }
}
