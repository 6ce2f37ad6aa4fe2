/*
 * Wraps two configuration sections. BPMServerSettings maps Enabled and Url straight onto node
 * attributes. CloudImportServicesSettings keeps its Url as an attribute, but stores its OneDrive
 * and Google Drive values in the Cloud Import Services ServiceConfig.xml, found through the
 * install path in the registry. Setters that change something set m_somethingChanged, and
 * RestartCIS acts only on that flag, so callers set the properties first and call RestartCIS
 * afterwards.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Web;
using Obnevio.RepositoryAccess;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Obnevio.WebAccess;
using Obnevio.WebAccess.Common.Util;
using Microsoft.Win32;

namespace Obnevio.WebAccess.Common
{
  class BPMServerSettings : ConfigNode, IBPMServerSettings
  {
    public BPMServerSettings(XPathNavigator node) : base(node) { }

    /// <summary>
    /// Enabled is parsed with false as the default, and the setter stores the bool's ToString text.
    /// </summary>
    public bool Enabled { get => StringUtil.GetBooleanValue(GetAttribute("Enabled"), false); set => SetAttribute("Enabled", value.ToString()); }
    
    public string Url { get => GetAttribute("Url"); set => SetAttribute("Url", value); }
  }





  public class CloudImportServicesSettings : ConfigNode, ICloudImportServicesSettings
  {
    public CloudImportServicesSettings(XPathNavigator node) : base(node) { }

    private bool m_somethingChanged=false;

    public string Url
    {
      get
      {
        // Falls back from the Url attribute to the CloudServicesIntegrationUrl app setting and
        // then to "", and adds a trailing slash, so a value ending in "cis" reads back ending in
        // "cis/".
        string url = GetAttribute("Url");
        if (string.IsNullOrEmpty(url))
        {
          url = System.Configuration.ConfigurationManager.AppSettings["CloudServicesIntegrationUrl"];
        }
        if (string.IsNullOrEmpty(url))
        {
          return "";
        }
        if (!url.EndsWith("/"))
        {
          url += "/";
        }
        return url;
      }
      set
      {
        string url = value;
        if (!string.IsNullOrEmpty(url) && !url.EndsWith("/"))
        {
          url += "/";
        }
        // Compares against the getter's normalised result, so setting the same address without its
        // trailing slash still flags a change.
        if (Url != value)
        {
          m_somethingChanged = true;
        }
        SetAttribute("Url", value);
      }
    }

    #region Config Values

    public string InstallPath
    {
      get
      {
        try
        {
          // A missing key makes OpenSubKey return null and the next call throw; that, like any
          // registry error, ends in the catch and gives "". CurrentVersion defaults to "10.0" when
          // absent, and the path is returned only if its directory exists.
          using (RegistryKey localKey = Registry.LocalMachine.OpenSubKey("Software\\Obnevio\\CloudImportServices"))
          {
            string strVersion = localKey.GetValue("CurrentVersion", "10.0").ToString();
            using (RegistryKey version = localKey.OpenSubKey(strVersion))
            {
              if (version != null)
              {
                string strPath = version.GetValue("InstallPath").ToString();
                if (!string.IsNullOrEmpty(strPath) && System.IO.Directory.Exists(strPath))
                {
                  return strPath;
                }
              }
            }
          }
        }
        catch
        {
          // do nothing
        }
        return "";
      }
    }

    /// <summary>
    /// Returns the text of the first child of /ConfigurationData/section/nodeName in
    /// ServiceConfig.xml. It returns "" when the install path, the file or the node is missing, or
    /// when the file fails to load, which is logged.
    /// </summary>
    private string GetCSIConfigValue(string section, string nodeName)
    {
      string strPath = InstallPath;
      if (string.IsNullOrEmpty(strPath))
      {
        return "";
      }
      string strConfigFile = strPath + @"\ServiceConfig.xml";
      if (!System.IO.File.Exists(strConfigFile))
      {
        return "";
      }
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.Load(strConfigFile);
        XmlNode node = doc.SelectSingleNode("/ConfigurationData/" + section + "/" + nodeName);
        if (node != null && node.FirstChild != null)
        {
          return node.FirstChild.Value;
        }
      }
      catch (Exception e)
      {
        Logger.LogImportantException(e);        
      }      
      return "";
    }

    /// <summary>
    /// Returns false and writes nothing when the install path or the file is missing, or when the
    /// value equals the stored one, with null and empty counted as equal. Otherwise it creates the
    /// section if needed, replaces the element with a new one at the end of the section, saves the
    /// file and flags the change.
    /// </summary>
    private bool SetCSIConfigValue(string section, string nodeName, string value)
    {
      if (string.IsNullOrEmpty(InstallPath))
      {
        return false;
      }
      string strConfigFile = InstallPath + @"\ServiceConfig.xml";
      if (!System.IO.File.Exists(strConfigFile))
      {
        return false;
      }
      if (string.IsNullOrEmpty(value))
      {
        value = "";
      }
      string oldValue = GetCSIConfigValue(section, nodeName);
      if (string.IsNullOrEmpty(oldValue))
      {
        oldValue = "";
      }
      if (value == oldValue)
      {
        return false;
      }
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.Load(strConfigFile);
        XmlNode history = doc.SelectSingleNode("/ConfigurationData/" + section);
        if (history == null)
        {
          history = doc.CreateNode(XmlNodeType.Element, section, "");
          XmlNode root = doc.SelectSingleNode("/ConfigurationData");
          root.AppendChild(history);
        }
        if (history != null)
        {
          XmlNode node = doc.SelectSingleNode("/ConfigurationData/" + section + "/" + nodeName);
          if (node != null)
          {
            history.RemoveChild(node);
            node = null;
          }
          XmlElement newNode = doc.CreateElement(nodeName);
          // An empty value leaves an empty element, which GetCSIConfigValue reads back as ""
          // because it has no first child.
          if (!string.IsNullOrEmpty(value))
          {
            newNode.InnerText = value;
          }
          history.AppendChild(newNode);
          doc.Save(strConfigFile);
          this.m_somethingChanged = true;
          return true;
        }
      }
      catch (Exception e)
      {
        Logger.LogImportantException(e);
      }
      return false;
    }
    #endregion
    
    #region OneDrive
    /// <summary>
    /// The setter also writes the fixed AADInstance template each time; SetCSIConfigValue skips
    /// values that haven't changed.
    /// </summary>
    public bool OneDriveEnabled { get => StringUtil.GetBooleanValue(GetCSIConfigValue("Office365Configuration", "Enabled"), false); set { SetCSIConfigValue("Office365Configuration", "Enabled", value ? "1" : "0"); SetCSIConfigValue("Office365Configuration", "AADInstance", @"https://login.microsoftonline.com/{0}{1}"); } }

    public string OneDriveClientID { get => GetCSIConfigValue("Office365Configuration", "ClientId"); set => SetCSIConfigValue("Office365Configuration", "ClientId", value); }

    public string OneDriveAppKey { get => GetCSIConfigValue("Office365Configuration", "AppKey"); set => SetCSIConfigValue("Office365Configuration", "AppKey", value); }
    
    public string OneDriveRedirectURI { get => GetCSIConfigValue("Office365Configuration", "RedirectUri"); set => SetCSIConfigValue("Office365Configuration", "RedirectUri", value); }
    #endregion
    
    #region GoogleDrive
    public bool GoogleDriveEnabled { get => StringUtil.GetBooleanValue(GetCSIConfigValue("GoogleDriveConfiguration", "Enabled"), false); set => SetCSIConfigValue("GoogleDriveConfiguration", "Enabled", value ? "1" : "0"); }

    public string GoogleDriveClientID { get => GetCSIConfigValue("GoogleDriveConfiguration", "ClientId"); set => SetCSIConfigValue("GoogleDriveConfiguration", "ClientId", value); }

    public string GoogleDriveAppKey { get => GetCSIConfigValue("GoogleDriveConfiguration", "AppKey"); set => SetCSIConfigValue("GoogleDriveConfiguration", "AppKey", value); }
    #endregion

    /// <summary>
    /// Sends a GET with no body to the service's RestartWebsite path. Only a 200 counts as success;
    /// any thrown error is logged and returns false.
    /// </summary>
    private bool RestartCIS(string url)
    {
      try
      {
        string strUrl = url + "/Home/RestartWebsite";
        Logger.LogMessage(Logger.LogLevel.Debug, @"Restarting Cloud Import Services (url: {0})", new object[] { strUrl });
        WebRequest request = WebRequest.Create(strUrl);
        request.Method = "GET";
        request.ContentLength = 0;
        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        if (response.StatusCode != HttpStatusCode.OK)
        {
          Logger.LogMessage(Logger.LogLevel.Debug, "Error restarting Cloud Import Services: {0} {1}", new object[] { response.StatusCode, response.StatusDescription });
          return false;
        }
        return true;
      }
      catch (Exception e)
      {
        Logger.LogInformationalException(e);
      }
      return false;
    }
    public void RestartCIS()
    {
      // Acts only when a setter flagged a change and a Url is configured, and retries at the
      // localhost address if the first request fails. It clears the flag whatever the outcome, so
      // a failed restart isn't retried by a later call unless something changes again.
      if (m_somethingChanged && !String.IsNullOrEmpty(Url))
      {
        if (!RestartCIS(Url))
        {
          RestartCIS("http://localhost/CloudImportServices");
        }
        m_somethingChanged = false;
      }
    }
  }
}
