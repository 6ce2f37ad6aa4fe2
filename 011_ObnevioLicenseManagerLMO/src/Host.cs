namespace Obnevio.LicenseManager.LMO {

  using System;
  using System.Collections.Generic;
  using System.Net;
  using System.Collections.Specialized;

  using Service = Obnevio.LicenseManager.LMO.LicenseManagerService;

  /// <summary>
  /// Establishes an identity for a computer peer, indicating whether or not the computer should be able to use
  /// the licensing server.
  /// </summary>
  public class Host {

    /// <summary>
    /// Every public method sends its requests through this database's URI builder, so a host is
    /// tied to the server it was created for.
    /// </summary>
    private Database m_Database;
    private Service.Host m_Host;
    /// <summary>
    /// Only the fields flagged here are copied into the update request, so a setter that skips its
    /// flag never reaches the server on Update.
    /// </summary>
    private ChangeFlags m_Dirty;

    /// <summary> Indicates which fields have been modified since the last Register/Update </summary>
    [Flags]
    private enum ChangeFlags {
      Name = 0x00000001,
      MACAddress = 0x00000002,
      Fingerprint1 = 0x00000004,
      Fingerprint2 = 0x00000008,
      Comments = 0x00000010
    }

    /// <summary> Gets the Database object that this host is part of. </summary>
    public Database Database {
      get {
        return m_Database;
      }
    }

    /// <summary> Gets this host's unique ID. </summary>
    public int ID {
      get {
        return m_Host.ID;
      }
    }

    /// <summary> Gets and sets this host's name. </summary>
    public string Name {
      get {
        return m_Host.Name;
      }
      set {
        m_Host.Name = value;
        m_Dirty |= ChangeFlags.Name;
      }
    }

    /// <summary> Gets and sets this host's MAC address. </summary>
    public string MACAddress {
      get {
        return m_Host.MACAddress;
      }
      set {
        m_Host.MACAddress = value;
        m_Dirty |= ChangeFlags.MACAddress;
      }
    }

    /// <summary> Gets and sets a WAN-specific fingerprint received from the host. </summary>
    public string Fingerprint1 {
      get {
        return m_Host.Fingerprint1;
      }
      set {
        m_Host.Fingerprint1 = value;
        m_Dirty |= ChangeFlags.Fingerprint1;
      }
    }

    /// <summary> Gets and sets a LAN-specific fingerprint received from the host. </summary>
    public string Fingerprint2 {
      get {
        return m_Host.Fingerprint2;
      }
      set {
        m_Host.Fingerprint2 = value;
        m_Dirty |= ChangeFlags.Fingerprint2;
      }
    }

    /// <summary> Gets and sets additional information about the host. </summary>
    public string Comments {
      get {
        return m_Host.Comments;
      }
      set {
        m_Host.Comments = value;
        m_Dirty |= ChangeFlags.Comments;
      }
    }

    /// <summary> Gets and sets the ID of the container that holds this host. </summary>
    public int ContainerID {
      get {
        return m_Host.ContainerID;
      }
      set {
        // A registered host has an ID above zero; the container can only be chosen before
        // Register, and changing it afterwards throws.
        if (m_Host.ID > 0)  // already registered?
          throw new InvalidOperationException();
        m_Host.ContainerID = value;
      }
    }

    internal Host(Database database) {
      m_Database = database;
      m_Host = new Service.Host();
      // New hosts start in container 1 unless ContainerID is set before Register.
      m_Host.ContainerID = Database.kRootContainerID; // Default is 1
    }

    internal Host(Database database, Service.Host host) {
      m_Database = database;
      m_Host = host;
    }

    /// <summary> Factory for the new Host object. </summary>
    public static Host Create(Database database) {
      return new Host(database);
    }

    /// <summary> Adds this host entry to the licensing database. </summary>
    public int Register() {
      try {
        UriBuilder uriBld = m_Database.GetUriBuilder(@"/lflicmgr/host/register");
        using (HttpWebResponse response = WebUtils.SendRequest("POST", uriBld.Uri, m_Host)) {
          // The server's reply replaces the local entry, which is how the new ID is learned; later
          // Unregister, Update and ACE calls depend on it.
          m_Host = WebUtils.DeserializeFromStream<Service.Host>(response.GetResponseStream());
          // Clearing the flags after a register means only edits made from now on are sent by
          // Update.
          m_Dirty = 0;
          return 0;
        }
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> Removes this host entry from the licensing database. </summary>
    public int Unregister() {
      try{
        NameValueCollection queryString = new NameValueCollection();
        queryString["id"]               = m_Host.ID.ToString();
        UriBuilder uriBld               = m_Database.GetUriBuilder(@"/lflicmgr/host/unregister", queryString);
        using (HttpWebResponse response = WebUtils.SendRequest("DELETE", uriBld.Uri)) {
          // A reply that is not a success code gives -1 rather than an exception; transport and
          // server failures still throw through the converter.
          return WebUtils.IsSuccessStatusCode(response.StatusCode) ? 0 : -1;
        }
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> Alters the information about this host. </summary>
    public int Update() {
      try {
        Service.HostUpdateHelper helper = new Service.HostUpdateHelper();
        // Fields left unset in the helper are not flagged, so the request carries only the values
        // changed since the last Register or Update.
        helper.ID = m_Host.ID;
        if ((m_Dirty & ChangeFlags.Comments) == ChangeFlags.Comments)
          helper.Comments = m_Host.Comments;
        if ((m_Dirty & ChangeFlags.Fingerprint1) == ChangeFlags.Fingerprint1)
          helper.Fingerprint1 = m_Host.Fingerprint1;
        if ((m_Dirty & ChangeFlags.Fingerprint2) == ChangeFlags.Fingerprint2)
          helper.Fingerprint2 = m_Host.Fingerprint2;
        if ((m_Dirty & ChangeFlags.MACAddress) == ChangeFlags.MACAddress)
          helper.MACAddress = m_Host.MACAddress;
        if ((m_Dirty & ChangeFlags.Name) == ChangeFlags.Name)
          helper.Name = m_Host.Name;

        NameValueCollection queryString = new NameValueCollection();
        queryString["id"]               = m_Host.ID.ToString();
        UriBuilder uriBld               = m_Database.GetUriBuilder(@"/lflicmgr/host/update", queryString);
        using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBld.Uri, helper)) {
          int ret = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
          // Flags are cleared only after the reply is read; if the request throws, the changes
          // stay flagged and a retry sends them again.
          m_Dirty = 0;
          return ret;
        }
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> Returns the container holding this host entry. </summary>
    public Container GetContainer() {
      try {
        // The container is looked up by the locally held ID, so an unregistered host asks for
        // container 1 or whatever was set before Register.
        return m_Database.GetContainer(m_Host.ContainerID);
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> 
    /// Returns a list of AccessControlEntries listing all trustees and their permissions on this host.
    /// </summary>
    public List<AccessControlEntry> GetACEs() {
      try {
        NameValueCollection queryString = new NameValueCollection();
        queryString["id"] = m_Host.ID.ToString();
        UriBuilder uriBld = m_Database.GetUriBuilder(@"/lflicmgr/host/lookupACEs", queryString);
        using (HttpWebResponse response = WebUtils.SendRequest("GET", uriBld.Uri)) {
          List<Service.AccessControlEntry> aceList = WebUtils.DeserializeFromStream<List<Service.AccessControlEntry>>(response.GetResponseStream());
          List<AccessControlEntry> acesResult = new List<AccessControlEntry>();
          foreach (Service.AccessControlEntry ace in aceList) {
            acesResult.Add(new AccessControlEntry(ace));
          }
          return acesResult;
        }
      }
      catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> 
    /// Sets the list of AccessControlEntries listing all trustees and their permissions on this host.  
    /// This will override all existing entries.
    /// </summary>
    public int SetACEs(List<AccessControlEntry> aces) {
      try {
        // A null list throws here and surfaces as a converted exception; an empty list sends an
        // empty array, which replaces every existing entry.
        Service.AccessControlEntry[] serviceAces = new Service.AccessControlEntry[aces.Count];
        for(int i = 0; i < aces.Count; i++)
        {
          serviceAces[i] = aces[i].ACE;
        }
        NameValueCollection queryString = new NameValueCollection();
        queryString["id"] = m_Host.ID.ToString();
        UriBuilder uriBld = m_Database.GetUriBuilder(@"/lflicmgr/host/setACEs", queryString);
        using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBld.Uri, serviceAces))
        {
          // The integer the server returns is passed back to the caller unchanged.
          return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
        }
      }
      catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }
  }

}
