using System;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using Obnevio.LicenseManager.LMO.LicenseManagerService;
using Obnevio.LicenseManager.LMO.Resources;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Collections of license manager services
    /// <br />
    /// <br /><b>Requirements: Trustee Management</b>
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// To list all containers in a license database, use
    /// <a href="PropertyDefinition.html">PropertyDefinition</a>.Search("LF_Container").
    /// Alternately, you may list all containers in the system (recursively) from the root
    /// container:
    /// <code>
    /// Container root = new Container(database);
    /// root.ID = 1;
    /// PropertyValueSetCollection collection = root.Search("LF_Container");
    /// for (int i = 0; i &lt; collection.Count; ++i)
    ///   ... collection[i].Name ...
    /// </code>
    /// </para>
    /// </remarks>

    public class Container
    {
        private Database m_Database;
        private LicenseManagerService.Container m_Container;
        /// <summary>
        /// Tracks which properties changed since the last Register so Update sends only those. A
        /// new flag needs a matching check in Update.
        /// </summary>
        [Flags]
        private enum ChangeFlags
        {
            Name = 0x0001,
            Namespace = 0x0002
        }
        /// <summary>
        /// Bits are set by the Name and Namespace setters and cleared only by Register. Update
        /// reads them but leaves them set, so a later Update sends the same fields again.
        /// </summary>
        private ChangeFlags m_Dirty;


        /// <summary>Create a new container object</summary>
        /// <returns>
        /// A new container object
        /// </returns>
        internal Container(Database database)
        {
            m_Database = database;
            m_Container = new LicenseManagerService.Container();
            // New containers default to parent 1. The other constructor treats ID 1 as the root,
            // so unless ParentID is assigned, Register sends the root as the parent.
            m_Container.ParentID = Database.kRootContainerID;
        }

        /// <summary>Create a container object from an existing container</summary>
        /// <returns>
        /// A new container object
        /// </returns>
        internal Container(Database database, LicenseManagerService.Container container)
        {
            m_Database = database;
            m_Container = container;
            // ID 1 is taken as the root. Its Name is overwritten with the localized resource
            // string, so Name on the root never shows the value the server sent.
            if (m_Container.ID == Database.kRootContainerID)
            {
                //server doesn't know how to localize root container name
                m_Container.Name = Resource.ROOT_CONTAINER;
            }
        }

        /// <summary>
        /// Create a new container object
        /// </summary>
        /// <param name="database">a database object</param>
        /// <returns>
        /// A new container object
        /// </returns>
        public static Container Create(Database database)
        {
            return new Container(database);
        }

        /// <summary>
        /// The database ID of this container
        /// </summary>
        public int ID
        {
            get { return m_Container.ID; }
        }

        /// <summary>
        /// The database for this container
        /// </summary>
        public Database Database
        {
            get { return m_Database; }
        }

        /// <summary>
        /// The database ID of the parent container of this container
        /// </summary>
        public int ParentID
        {
            get { return m_Container.ParentID; }
            set 
            { 
                // ParentID is writable only while ID is zero or negative, as on a fresh object
                // from Create. A positive ID makes the setter throw InvalidOperationException.
                if (m_Container.ID > 0)
                    throw new InvalidOperationException();
                m_Container.ParentID = value;
            }
        }

        /// <summary>
        /// The name of this container
        /// </summary>
        public string Name
        {
            get { return m_Container.Name; }
            set 
            {
                // Setting Name marks it dirty even when the value is unchanged. Unlike ParentID,
                // it stays settable after registration.
                m_Container.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        /// <summary>
        /// The namespace of this container
        /// </summary>
        public string Namespace
        {
            get { return m_Container.Namespace; }
            set 
            { 
                m_Container.Namespace = value;
                // Namespace is marked dirty the same way. EffectiveNamespace has no setter and
                // changes only through the Register or Update reply.
                m_Dirty |= ChangeFlags.Namespace;
            }
        }
        
        /// <summary>
        /// The effective namespace of this container
        /// </summary>
        public string EffectiveNamespace
        {
            get { return m_Container.EffectiveNamespace; }
        }

        /// <summary>
        /// Register this container
        /// </summary>
        /// <returns>registration result</returns>
        public int Register()
        {
            try
            {
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/register", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", builder.Uri, m_Container, null))
                {
                    //response will contain updated container object
                    m_Container = WebUtils.DeserializeFromStream<LicenseManagerService.Container>(
                        response.GetResponseStream());
                    m_Dirty = 0;
                    // Always 0 on return; any failure arrives as an exception passed through
                    // Utils.ConvertLMException.
                    return 0;
                }
            }
            catch (Exception e)
            {
                // Every exception, including a failed deserialization, is passed through
                // Utils.ConvertLMException before being rethrown.
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Unregister this container
        /// </summary>
        /// <returns></returns>
        public int Unregister()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["id"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/unregister", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", builder.Uri, null, null))
                {
                    // A non-success status that reaches this point gives -1 rather than an
                    // exception. The local object keeps its ID either way.
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                        return -1;
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Update this container
        /// </summary>
        /// <returns></returns>
        public int Update()
        {
            try
            {
                //only update the properties that are changed
                ContainerUpdateHelper helper = new ContainerUpdateHelper();
                helper.ID = m_Container.ID;
                if ((m_Dirty & ChangeFlags.Name) != 0)
                    helper.Name = m_Container.Name;
                if ((m_Dirty & ChangeFlags.Namespace) != 0)
                    helper.Namespace = m_Container.Namespace;

                NameValueCollection p = new NameValueCollection();
                // The ID travels both in the query string and in the helper body.
                p["id"] = helper.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/update", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", builder.Uri, helper, null))
                {
                    //response will contain updated effective namespace
                    KeyValuePair<int, string> pair = WebUtils.DeserializeFromStream<KeyValuePair<int, string>>(
                        response.GetResponseStream());
                    // A null Value keeps the cached EffectiveNamespace. Key is returned to the
                    // caller as the result code, and the dirty bits are not reset here.
                    if (pair.Value != null)
                        m_Container.EffectiveNamespace = pair.Value;
                    return pair.Key;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Retrieve the full path of this container, starting from the root container
        /// </summary>
        /// <returns>the full path of this container</returns>
        public string GetFullPath()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                // The query key here is containerID, not the id used by Unregister and Update.
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/lookuppath", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    return WebUtils.DeserializeFromStream<string>(
                        response.GetResponseStream()); ;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Retrieves the ACEs associated with this container
        /// </summary>
        /// <returns>A list of ACEs</returns>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/lookupaces", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    List<LicenseManagerService.AccessControlEntry> ACEs = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(
                        response.GetResponseStream());
                    List<AccessControlEntry> aceList = new List<AccessControlEntry>();
                    // Each service entry is wrapped in the public AccessControlEntry type, and the
                    // server's order is kept.
                    foreach (LicenseManagerService.AccessControlEntry a in ACEs)
                        aceList.Add(new AccessControlEntry(a));
                    return aceList;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Set the ACEs associated with this container
        /// </summary>
        /// <param name="aces">A list of ACEs</param>
        /// <returns>Result of this method</returns>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // aces must not be null, because Count throws before any request is sent and that
                // exception goes through Utils.ConvertLMException. An empty list sends an empty
                // array, and entry order is kept.
                LicenseManagerService.AccessControlEntry[] aceArray = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; ++i)
                    aceArray[i] = aces[i].ACE;

                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/setaces", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", builder.Uri, aceArray, null))
                {
                    return WebUtils.DeserializeFromStream<int>(
                        response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Get license limitations associated with this container
        /// </summary>
        /// <returns>A license block map</returns>
        public LicenseBlockMap GetLimits()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/lookuplimits", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    LicenseManagerService.ContainerLimits limits = WebUtils.DeserializeFromStream<LicenseManagerService.ContainerLimits>(
                        response.GetResponseStream()); ;
                    // A null body yields null rather than an empty map, so callers must check the
                    // result for null.
                    if (limits == null)
                        return null;
                    return new LicenseBlockMap(limits.Limits);
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Set license limitations that applies to this container
        /// </summary>
        /// <param name="limits">A license block map</param>
        /// <returns></returns>
        public int SetLimits(LicenseBlockMap limits)
        {
            try
            {
                LicenseManagerService.ContainerLimits l = new LicenseManagerService.ContainerLimits();
                l.ContainerID = m_Container.ID;
                // limits must not be null. The container ID is sent both in the body and in the
                // query string.
                l.Limits = limits.ToLMMap();

                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/setlimits", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", builder.Uri, l, null))
                {
                    return WebUtils.DeserializeFromStream<int>(
                        response.GetResponseStream()); ;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Get stats associated with this container
        /// </summary>
        /// <returns>stats associated with this container</returns>
        public ContainerStats GetStats()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/lookupstats", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    LicenseManagerService.ContainerStats s = WebUtils.DeserializeFromStream<LicenseManagerService.ContainerStats>(
                        response.GetResponseStream());
                    // ContainerStats derives its effective limits and usage from this reply in its
                    // constructor.
                    return new ContainerStats(m_Database, s);
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Get mail servers associated with this container
        /// </summary>
        /// <returns>A list of <see cref="MailServer"/></returns>
        public List<MailServer> GetMailServers()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/listallserversbycontainer", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    List<LicenseManagerService.MailServer> serverList = WebUtils.DeserializeFromStream<List<LicenseManagerService.MailServer>>(
                        response.GetResponseStream());
                    List<MailServer> targetList = new List<MailServer>();
                    // Each server is wrapped together with this container's Database.
                    foreach (LicenseManagerService.MailServer server in serverList)
                        targetList.Add(new MailServer(m_Database, server));
                    return targetList;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Get mail notification templates associated with this container
        /// </summary>
        /// <returns>A list of <see cref="MailNotificationTemplate"/></returns>
        public List<MailNotificationTemplate> GetMailNotificationTemplates()
        {
            NameValueCollection p = new NameValueCollection();
            p["containerID"] = m_Container.ID.ToString();
            UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/listalltemplatesbycontainer", p, true);
            using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
            {
                List<LicenseManagerService.MailNotificationTemplate> templateList = WebUtils.DeserializeFromStream<List<LicenseManagerService.MailNotificationTemplate>>(
                    response.GetResponseStream());
                List<MailNotificationTemplate> targetList = new List<MailNotificationTemplate>();
                foreach (LicenseManagerService.MailNotificationTemplate template in templateList)
                    targetList.Add(new MailNotificationTemplate(m_Database, template));
                return targetList;
            }
        }

        /// <summary>
        /// Get customized mail notification configurations for this container
        /// </summary>
        /// <returns>
        /// A dictionary of template key and its associated mail notification configuration. 
        /// <br></br>
        /// The dictionary will be empty when there are no customized configurations.
        /// </returns>
        public Dictionary<int, MailNotificationConfiguration> GetMailNotificationConfigurations()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/lookupmailnotificationconfig", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    Dictionary<int, LicenseManagerService.MailNotificationConfiguration> dictionary = WebUtils.DeserializeFromStream<Dictionary<int, LicenseManagerService.MailNotificationConfiguration>>(
                        response.GetResponseStream());
                    Dictionary<int, MailNotificationConfiguration> configs = new Dictionary<int, MailNotificationConfiguration>();
                    // A null reply becomes an empty dictionary, which is how the documented case
                    // of no customized configurations is returned.
                    if (dictionary != null)
                    {
                        foreach (KeyValuePair<int, LicenseManagerService.MailNotificationConfiguration> pair in dictionary)
                            configs[pair.Key] = new MailNotificationConfiguration(pair.Value);
                    }
                    return configs;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Set customized mail notification configurations for this container
        /// </summary>
        /// <param name="configs">
        /// A dictionary of template key and its associated mail notification configuration.
        /// <br></br>
        /// To restore the original configuration for a particular template DO NOT specify
        /// the template key in the dictionary.
        /// <br></br>
        /// </param>
        /// <returns></returns>
        public int SetMailNotificationConfigurations(Dictionary<int, MailNotificationConfiguration> configs)
        {
            try
            {
                Dictionary<int, LicenseManagerService.MailNotificationConfiguration> dictionary = new Dictionary<int, LicenseManagerService.MailNotificationConfiguration>();
                // A null argument is treated like an empty one and an empty dictionary is sent. By
                // the contract above, that restores every template to its original configuration.
                if (configs != null)
                {
                    // Each value must not be null, because its InternalObject is read.
                    foreach (KeyValuePair<int, MailNotificationConfiguration> pair in configs)
                        dictionary[pair.Key] = pair.Value.InternalObject;
                }

                NameValueCollection p = new NameValueCollection();
                p["containerID"] = m_Container.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/container/setmailnotificationconfig", p, true);
                // The whole dictionary goes out in one PUT, and the returned int is the server's
                // result code.
                using (HttpWebResponse response = WebUtils.SendRequest("PUT", builder.Uri, dictionary, null))
                {
                    return WebUtils.DeserializeFromStream<int>(
                        response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
    }
}
