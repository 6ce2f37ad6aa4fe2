using System;
using System.Net;
using System.Collections.Specialized;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents a device.  A device identifies a machine by its MAC Address.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Each bit marks one property changed since the last Register or Update, so Update sends
        /// only those fields.
        /// </summary>
        [Flags]
        private enum ChangeFlags
        {
            Name = 1,
            Licenses = 2,
            Flags = 4,
            Comments = 8,
            ContainerID = 0x10,
        }

        private Database m_Database;
        private LicenseManagerService.Device m_Device;

        /// <summary>
        /// Cleared only after a successful server round trip; a failed request leaves it set so a
        /// retry resends the same changes.
        /// </summary>
        private ChangeFlags m_Dirty;

        #region Public Properties

        /// <summary>
        /// Returns the database that owns this object.
        /// </summary>
        public Database Database
        {
            get { return m_Database; }
        }

        /// <summary>
        /// Gets the device's unique database ID (read-only).
        /// </summary>
        public int ID
        {
            get { return m_Device.ID; }
        }

        /// <summary>
        /// Gets or sets the device's MAC Address.
        /// </summary>
        public string MACAddress
        {
            get { return m_Device.MACAddress; }
            set
            {
                // A positive ID means the device is already registered. Update never sends the MAC
                // address, so changing it afterwards is refused rather than silently ignored.
                if (m_Device.ID > 0)
                    throw new System.InvalidOperationException();
                m_Device.MACAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the device's human-readable name.
        /// </summary>
        public string Name
        {
            get { return m_Device.Name; }
            set
            {
                m_Device.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        /// <summary>
        /// Gets or sets the device's comments.
        /// </summary>
        public string Comments
        {
            get { return m_Device.Comments; }
            set
            {
                m_Device.Comments = value;
                m_Dirty |= ChangeFlags.Comments;
            }
        }

        /// <summary>
        /// Gets or sets the license GUIDs held by device.  This is a sorted list of license GUIDs.
        /// </summary>
        public Guid[] Licenses
        {
            get { return m_Device.Licenses; }
            set
            {
                m_Device.Licenses = value;
                m_Dirty |= ChangeFlags.Licenses;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the Container to which device belongs.
        /// </summary>
        public int ContainerID
        {
            get { return m_Device.ContainerID; }
            set
            {
                m_Device.ContainerID = value;
                m_Dirty |= ChangeFlags.ContainerID;
            }
        }

        /// <summary>
        /// Gets or sets the device flags.
        /// </summary>
        public int Flags
        {
            get { return m_Device.Flags; }
            set
            {
                m_Device.Flags = value;
                m_Dirty |= ChangeFlags.Flags;
            }
        }

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="database">Owning Database object for this device.</param>
        internal Device(Database database)
        {
            m_Database = database;
            m_Device = new LicenseManagerService.Device();
            // New devices default to container 1. This is not marked dirty, because Register posts
            // the whole object anyway.
            m_Device.ContainerID = Database.kRootContainerID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="database">Owning Database object for this device.</param>
        /// <param name="device">Underlying LicenseManagerService.Device object.</param>
        internal Device(Database database, LicenseManagerService.Device device)
        {
            m_Database = database;
            m_Device = device;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method to produce a new, unpopulated, device instance.
        /// </summary>
        /// <param name="database">Database containing license.</param>
        /// <returns>Newly-created device object.</returns>
        public static Device Create(Database database)
        {
            return new Device(database);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers this device with the license management namespace.
        /// </summary>
        /// <returns>Returns zero on success; non-zero otherwise.</returns>
        public int Register()
        {
            try
            {
                // Sends the whole device, not a change set. The reply replaces the local object,
                // so the server-assigned ID and any normalized values take effect here.
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/device/register", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, m_Device))
                {
                    m_Device = WebUtils.DeserializeFromStream<LicenseManagerService.Device>(response.GetResponseStream());
                    // After registration the local state matches the server, so no field is
                    // pending.
                    m_Dirty = 0;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including HTTP errors raised as exceptions, is rethrown in
                // converted form. Callers see exceptions, not non-zero return codes.
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Unregisters this device from the license management namespace.
        /// </summary>
        /// <returns>Returns non-zero if the system denies the operation; zero otherwise.</returns>
        public int Unregister()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["id"] = m_Device.ID.ToString();
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/device/unregisterbyid", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", uri.Uri))
                {
                    // Only a non-exception, non-success status yields -1; most HTTP failures
                    // arrive through the catch instead.
                    return (WebUtils.IsSuccessStatusCode(response.StatusCode)) ? 0 : -1;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Update the representation of this device in the license management namespace to 
        /// match this object.  Values marked as dirty locally are flushed.
        /// </summary>
        /// <returns>Returns non-zero if the system denies the operation; zero otherwise.</returns>
        public int Update()
        {
            try
            {
                // Fields that are not dirty stay at the helper's defaults. The server presumably
                // treats those as "unchanged", so only dirty fields are copied in.
                LicenseManagerService.DeviceUpdateHelper helper = new LicenseManagerService.DeviceUpdateHelper();
                helper.ID = m_Device.ID;
                if ((m_Dirty & ChangeFlags.Comments) != 0)
                    helper.Comments = m_Device.Comments;
                if ((m_Dirty & ChangeFlags.ContainerID) != 0)
                    helper.ContainerID = m_Device.ContainerID;
                if ((m_Dirty & ChangeFlags.Flags) != 0)
                    helper.Flags = m_Device.Flags;
                if ((m_Dirty & ChangeFlags.Licenses) != 0)
                    helper.Licenses = m_Device.Licenses;
                if ((m_Dirty & ChangeFlags.Name) != 0)
                    helper.Name = m_Device.Name;

                NameValueCollection p = new NameValueCollection();
                p["id"] = helper.ID.ToString();
                UriBuilder uri = m_Database.GetUriBuilder(@"/lflicmgr/device/update", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", uri.Uri, helper))
                {
                    // The server's code is returned as is, but dirty flags are cleared whatever
                    // its value, so a non-zero result does not cause a resend.
                    int nRet = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    m_Dirty = 0;
                    return nRet;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion

        #region Public Methods (relations)

        /// <summary>
        /// Get the container to which this device belongs.
        /// </summary>
        /// <returns>The owning container.</returns>
        public Container GetContainer()
        {
            try
            {
                // The lookup uses the local ContainerID, which may still be an unsaved change if
                // Update has not run.
                return m_Database.GetContainer(m_Device.ContainerID);
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        #endregion
    }
}
