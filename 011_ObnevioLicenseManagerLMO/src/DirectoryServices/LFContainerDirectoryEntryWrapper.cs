/*
 * Presents a database container as a directory entry with schema class "container", so containers
 * can be browsed and searched like other entries. Children and Parent are each built on first
 * access and cached in the base class fields m_Children and m_Parent. Children wraps the
 * container's users, groups and child containers in the matching trustee or container wrappers.
 * Parent resolves the container's ParentID through the same database.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFContainerDirectoryEntryWrapper : LFDSDirectoryEntryWrapperBase
    {
        private Container m_Container;

        /// <summary>
        /// Starts from the database's root container instead of a container the caller already
        /// holds.
        /// </summary>
        internal LFContainerDirectoryEntryWrapper(Database database)
        {
            m_SchemaClassName = "container";
            m_Container = database.GetRootContainer();
        }

        internal LFContainerDirectoryEntryWrapper(Container container)
        {
            m_SchemaClassName = "container";
            m_Container = container;
        }

        public override IEnumerable Children
        {
            get
            {
                // The child list is built once and reused. Users, groups or containers added to
                // the database afterwards do not appear until a new wrapper is created.
                if (m_Children == null)
                {
                    m_Children = GetChildren();
                }

                return m_Children;
            }
        }

        public override string Name
        {
            get
            {
                return m_Container.Name;
            }
        }

        public override LFDirectoryEntry Parent
        {
            get
            {
                if (m_Parent == null)
                {
                    // Looks up the parent through the container's own database, so the parent
                    // wrapper always belongs to the same database as this entry.
                    m_Parent = new LFContainerDirectoryEntryWrapper(m_Container.Database.GetContainer(m_Container.ParentID));
                }

                return m_Parent;
            }
        }

        public override string Path
        {
            get
            {
                if (m_Path == null)
                {
                    m_Path = m_Container.GetFullPath();
                }

                return m_Container.GetFullPath();
            }
        }

        public override LFPropertyCollection Properties
        {
            get
            {
                return null;
            }
        }

        public override object Object
        {
            get
            {
                return m_Container;
            }
        }

        /// <summary>
        /// Builds the child list in a fixed order: users first, then groups, then child containers.
        /// Callers that enumerate Children see entries in that order.
        /// </summary>
        private List<LFDirectoryEntry> GetChildren()
        {
            if (m_Container == null)
            {
                throw new InvalidOperationException();
            }

            List<LFDirectoryEntry> list = new List<LFDirectoryEntry>();
            
            foreach (User u in m_Container.Database.GetUsersByContainer(m_Container.ID))
            {
                list.Add(new LFTrusteeDirectoryEntryWrapper(u));
            }

            foreach (Group g in m_Container.Database.GetGroupsByContainer(m_Container.ID))
            {
                list.Add(new LFTrusteeDirectoryEntryWrapper(g));
            }

            foreach (Container c in m_Container.Database.GetContainersByParent(m_Container.ID))
            {
                list.Add(new LFContainerDirectoryEntryWrapper(c));
            }

            return list;
        }
    }
}
