/*
 * Presents a database device as a leaf directory entry with schema class "computer", and Children
 * is null. Parent, Path and Properties are built on first access and cached in the base class
 * fields. Parent and Path are both derived from the device's container.
 */
using System;
using System.Collections;
using System.DirectoryServices;

namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    public class LFDeviceDirectoryEntryWrapper : LFDSDirectoryEntryWrapperBase
    {
        private Device m_Device;

        internal LFDeviceDirectoryEntryWrapper(Device device)
        {
            m_SchemaClassName = "computer";
            m_Device = device;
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
                return m_Device.Name;
            }
        }

        public override LFDirectoryEntry Parent
        {
            get
            {
                if (m_Parent == null)
                {
                    // Resolves the container by ContainerID through the device's own database,
                    // keeping the parent in the same database.
                    m_Parent = new LFContainerDirectoryEntryWrapper(m_Device.Database.GetContainer(m_Device.ContainerID));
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
                    // Joins the container's full path and the device name with a backslash. For
                    // example, a container path Sales and a device PC1 give Sales\PC1.
                    m_Path = String.Format("{0}\\{1}", m_Device.GetContainer().GetFullPath(), m_Device.Name);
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
                    // The factory picks LFDevicePropertyCollectionWrapper for a Device argument.
                    m_Properties = LFPropertyCollection.Create(m_Device);
                }

                return m_Properties;
            }
        }

        public override object Object
        {
            get
            {
                return m_Device;
            }
        }
    }
}
