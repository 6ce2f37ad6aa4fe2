namespace Obnevio.LicenseManager.LMO {

  using System;
  using System.Collections.Specialized;
  using System.Net;

  using Service = Obnevio.LicenseManager.LMO.LicenseManagerService;


  /// <summary>
  /// Represents a certificate used to sign security tokens issued by identity providers
  /// </summary>
  public class TokenSigningCertificate {

    /// <summary> Indicates which fields have been modified since the last Register/Update </summary>
    [Flags]
    private enum ChangeFlags {
      Notes = 0x00000001
    }

    /// <summary>
    /// Protected so that subclasses can reach the database and wrapped entry directly.
    /// </summary>
    protected Database m_Database;

    protected Service.TokenSigningCertificate m_TokenSigningCertificate;

    /// <summary>
    /// Only Notes is tracked, because only Notes is sent on Update; the other properties can change
    /// locally without any record.
    /// </summary>
    private ChangeFlags m_Dirty;

    /// <summary> Gets the Database object that this certificate is part of. </summary>
    public Database Database {
      get {
        return m_Database;
      }
    }

    /// <summary> Gets the ID of the provider responsible for this certificate. </summary>
    public int ProviderID {
      get {
        return m_TokenSigningCertificate.ProviderID;
      }
      set {
        // Provider ID and thumbprint together name the certificate on the server, so changing
        // either after Register makes Unregister and Update address a different entry.
        m_TokenSigningCertificate.ProviderID = value;
      }
    }

    /// <summary> Gets or sets the cryptographic thumbprint that identifies the certificate. </summary>
    public string Thumbprint {
      get {
        return m_TokenSigningCertificate.Thumbprint;
      }
      set {
        m_TokenSigningCertificate.Thumbprint = value;
      }
    }

    /// <summary> Gets or sets the subject of the certificate. </summary>
    public string Subject {
      get {
        return m_TokenSigningCertificate.Subject;
      }
      set {
        m_TokenSigningCertificate.Subject = value;
      }
    }

    /// <summary> Gets or sets additional information regarding this certificate. </summary>
    public string Notes {
      get {
        return m_TokenSigningCertificate.Notes;
      }
      set {
        m_TokenSigningCertificate.Notes = value;
        m_Dirty |= ChangeFlags.Notes;
      }
    }

    /// <summary> Gets or sets the expiration date of the certificate. </summary>
    public DateTime? Expiration {
      get {
        return m_TokenSigningCertificate.Expiration;
      }
      set {
        m_TokenSigningCertificate.Expiration = value;
      }
    }

    internal TokenSigningCertificate(Database database) {
      m_Database = database;
      m_TokenSigningCertificate = new Service.TokenSigningCertificate();
    }

    internal TokenSigningCertificate(Database database, Service.TokenSigningCertificate certificate) {
      m_Database = database;
      m_TokenSigningCertificate = certificate;
    }

    /// <summary> Create a new TokenSigningCertificate object. </summary>
    public static TokenSigningCertificate Create(Database database) {
      return new TokenSigningCertificate(database);
    }

    /// <summary> Adds this certificate to the list of registered signing certificates. </summary>
    public int Register() {
      try {
        UriBuilder uriBld = m_Database.GetUriBuilder(@"/lflicmgr/identityprovider/registercertificate");
        
        // Unlike Host.Register, the reply is an integer and the local entry is not replaced from
        // it.
        using (HttpWebResponse response = WebUtils.SendRequest("POST", uriBld.Uri, m_TokenSigningCertificate)) {
          int ret = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
          m_Dirty = 0;
          
          return ret; 
        }
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> Removes this certificate from the list of registered signing certificates. </summary>
    public int Unregister() {
      try {
        NameValueCollection queryString = new NameValueCollection();
        queryString["thumbprint"]       = m_TokenSigningCertificate.Thumbprint;
        queryString["providerid"]       = m_TokenSigningCertificate.ProviderID.ToString();

        UriBuilder uriBld               = m_Database.GetUriBuilder(@"/lflicmgr/identityprovider/unregistercertificate", queryString);
        
        using (HttpWebResponse response = WebUtils.SendRequest("DELETE", uriBld.Uri)) {
          return WebUtils.IsSuccessStatusCode(response.StatusCode) ? 0 : -1;
        }
      } catch (Exception e) {
        throw Utils.ConvertLMException(e);
      }
    }

    /// <summary> Alters the information about this certificate. </summary>
    public int Update() {
      // With no Notes change, no request is made and 0 is returned as if the update had succeeded.
      if ((m_Dirty & ChangeFlags.Notes) != ChangeFlags.Notes)
        return 0;

      // Update has no try block, so failures here reach the caller without going through
      // Utils.ConvertLMException, unlike the other methods.
      Service.TokenSigningCertificateUpdateHelper helper = new Service.TokenSigningCertificateUpdateHelper();
      helper.ProviderID = m_TokenSigningCertificate.ProviderID;
      helper.Thumbprint = m_TokenSigningCertificate.Thumbprint;
      helper.Notes      = m_TokenSigningCertificate.Notes;

      NameValueCollection queryString = new NameValueCollection();
      queryString["thumbprint"]       = m_TokenSigningCertificate.Thumbprint;
      queryString["providerid"]       = m_TokenSigningCertificate.ProviderID.ToString();
      UriBuilder uriBld               = m_Database.GetUriBuilder(@"/lflicmgr/identityprovider/updatecertificate", queryString);
      
      using (HttpWebResponse response = WebUtils.SendRequest("PUT", uriBld.Uri, helper)) {
        int ret = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
        // The flag is cleared only after a reply is read, so a failed request leaves Notes pending
        // for the next Update.
        m_Dirty = 0;
        return ret;
      }
    }
  }
}
