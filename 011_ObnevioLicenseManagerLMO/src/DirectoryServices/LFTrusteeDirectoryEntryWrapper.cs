/*
 * Presents a database user or group as a leaf directory entry. The constructor called sets schema
 * class "user" or "group". Both kinds are held through ITrustee, so Name, Parent, Path and
 * Properties behave the same for either. Parent, Path and Properties are built on first access and
 * cached in the base class fields.
 */
using System;
using System.Collections;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFTrusteeDirectoryEntryWrapper : LFDSDirectoryEntryWrapperBase
    {
        private ITrustee m_Trustee;

        internal LFTrusteeDirectoryEntryWrapper(User user)
        {
            m_SchemaClassName = "user";
            m_Trustee = user;
        }

        internal LFTrusteeDirectoryEntryWrapper(Group group)
        {
            m_SchemaClassName = "group";
            m_Trustee = group;
        }

        public override IEnumerable Children
        {
            get
            {
                return null;
            }
        }

        public override string Name
        {
            get
            {
                return m_Trustee.Name;
            }
        }

        public override LFDirectoryEntry Parent
        {
            get
            {
                if (m_Parent == null)
                {
                    // The parent is the trustee's container, looked up by ContainerID in the
                    // trustee's own database.
                    m_Parent = new LFContainerDirectoryEntryWrapper(m_Trustee.Database.GetContainer(m_Trustee.ContainerID));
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
                    m_Path = String.Format("{0}\\{1}", m_Trustee.GetContainer().GetFullPath(), m_Trustee.Name);
                }
                return m_Path;
            }
        }

        public override LFPropertyCollection Properties
        {
            get
            {
                if (m_Properties == null)
                {
                    // The collection merges the trustee's claims and attributes. An attribute
                    // overrides a claim of the same name.
                    m_Properties = LFPropertyCollection.Create(m_Trustee);
                }

                return m_Properties;
            }
        }

        public override object Object
        {
            get
            {
                return m_Trustee;
            }
        }
    }
}
