/*
 * Installer custom actions that prepare a web client's site. They resolve a login account to a SID
 * and grant it rights on a folder, upgrade the site's web.config section by section, create a
 * local group, and move WCF client settings out of web.config into separate config files. Each
 * public entry point logs, calls one private helper and returns Success, and exceptions inside
 * those helpers are logged instead of being returned as a failure. Data moves between steps only
 * through session properties: SetDU writes SET_PERMS_SID for SetPerm, and
 * CopyConfigEndpointSettings stores section XML and app settings that
 * CopyConfigEndpointSettingsToConfigSourceFiles later writes out. The web.config helpers share no
 * in-memory document; each one reloads and saves the file, so call order decides what each of them
 * sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.IO;
using System.Security.AccessControl;
using System.Web.Configuration;
using System.Configuration;
using System.Xml;
using System.Diagnostics;
using Microsoft.Win32;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using System.DirectoryServices;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Threading;

namespace WAManagedCA
{
    /// <summary>
    /// Methods marked [CustomAction] are the entry points the installer calls by name. Each
    /// receives the installer Session, which carries the properties used to pass data and the log
    /// that every step writes to.
    /// </summary>
    public class CustomActions
    {
        /// <summary>
        /// Resolves LOGIN_USERNAME to a SID for SetPerm. It returns Success even when the lookup
        /// fails; in that case SET_PERMS_SID is left empty and SetPerm then does nothing.
        /// </summary>
        [CustomAction]
        public static ActionResult SetDU(Session session)
        {
            
            session.Log("Begin SetDU");
            SetUserDomain_Perms(session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Grants the SID stored by SetDU rights on SET_PERMS_FOLDER, so it has to run after SetDU
        /// in the same session.
        /// </summary>
        [CustomAction]
        public static ActionResult SetPerm(Session session)
        {
            SetFolderPermissionsEx(session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Upgrades the site's web.config in place. The result is always Success, and any section
        /// that fails to update is only logged.
        /// </summary>
        [CustomAction]
        public static ActionResult UpdateWebConfig(Session session)
        {
            session.Log("Begin UpdateWebConfig");
            UpdateWebConfigHelper(session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Creates the local management group when it is missing. An existing group is left
        /// untouched.
        /// </summary>
        [CustomAction]
        public static ActionResult CreateAdministratorGroup(Session session)
        {
            session.Log("Begin CreateAdministratorGroup");
            CreateAdministratorGroupHelper(session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Reads the WCF client, bindings and behaviors XML and three app settings from the site's
        /// configuration into session properties, where
        /// CopyConfigEndpointSettingsToConfigSourceFiles picks them up later.
        /// </summary>
        [CustomAction]
        public static ActionResult CopyConfigEndpointSettings(Session session)
        {
            session.Log("Begin Copy Config Endpoint Settings");
            // OpenWebConfiguration is evaluated here, before the helper's try block, so an
            // exception raised while opening the configuration is not caught by the helper.
            CopyConfigEndpointSettingsHelper(WebConfigurationManager.OpenWebConfiguration("/Obnevio"), session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Writes what CopyConfigEndpointSettings stored into client.config, bindings.config and
        /// behaviors.config next to web.config, then adds license manager settings to
        /// Config/WebAccessConfig.xml.
        /// </summary>
        [CustomAction]
        public static ActionResult CopyConfigEndpointSettingsToConfigSourceFiles(Session session)
        {
            session.Log("Begin CopyConfigEndpointSettingsToConfigSourceFiles");
            CopyConfigEndpointSettingsToConfigSourceHelper(WebConfigurationManager.OpenWebConfiguration("/Obnevio"), session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Looks up the account by name through NTAccount.Translate. Every path through this method
        /// ends with SET_PERMS_SID holding either a SID string of the form S-1-5-... or an empty
        /// value.
        /// </summary>
        private static void SetUserDomain_Perms(Session session)
        {
            session.Log("Enter SetUserDomain_Perms");
            try
            {
                string username = session["LOGIN_USERNAME"];
                session.Log(string.Format("LOGIN_USERNAME:{0}", username));
                // An empty or missing LOGIN_USERNAME is not treated as an error; the property is
                // cleared instead.
                if (!string.IsNullOrEmpty(username))
                {
                    NTAccount account = new NTAccount(username);
                    // The account name is turned into a SID string that SetFolderPermissionsEx
                    // reads later through the SET_PERMS_SID property. If translation fails, the
                    // exception is logged and the property is cleared.
                    string sid = account.Translate(typeof(SecurityIdentifier)).ToString();
                    session["SET_PERMS_SID"] = sid;
                    session.Log(string.Format("SET_PERMS_SID:{0}", sid));
                }
                else
                {
                    session.Log(string.Format("SetUserDomain_Perms unable to find username"));
                    session["SET_PERMS_SID"] = "";
                }
            }
            catch (Exception ex)
            {
                // Translate throws when the name cannot be mapped to an account, for example when
                // it is mistyped. Clearing the property here makes SetPerm skip its work instead
                // of using an earlier value.
                session.Log(string.Format("SetUserDomain_Perms failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
                session["SET_PERMS_SID"] = "";
            }
            session.Log("Exit SetUserDomain_Perms");
        }

        /// <summary>
        /// Adds one Allow rule for the SID to the folder and to each of its immediate subfolders.
        /// The rights cover read, write, execute and delete, but not ChangePermissions or
        /// TakeOwnership, so this rule does not let the account alter the folder's permissions.
        /// Both properties must be non-empty after their quotes are trimmed; otherwise nothing
        /// changes.
        /// </summary>
        private static void SetFolderPermissionsEx(Session session)
        {
            try
            {
                session.Log("Enter SetFolderPermissionsEx");
                // Only surrounding double quotes are stripped. A value of "C:\Sites\Obnevio"
                // written with quotes becomes C:\Sites\Obnevio, and quotes inside the value stay.
                string dirPath = session["SET_PERMS_FOLDER"].Trim(new char[1] { '\"' });
                string sid = session["SET_PERMS_SID"].Trim(new char[1] { '\"' });
                session.Log(string.Format("folder:{0}", dirPath));
                session.Log(string.Format("sid:{0}", sid));

                if (!string.IsNullOrEmpty(dirPath) && !string.IsNullOrEmpty(sid))
                {
                    session.Log(string.Format("Has Folder + SID"));
                    // SecurityIdentifier throws on text that is not SID syntax. That ends in the
                    // catch below, and no rule is added.
                    SecurityIdentifier user = new SecurityIdentifier(sid);
                    session.Log(string.Format("Got SecurityIdentifier"));
                    DirectorySecurity dirSecurity = Directory.GetAccessControl(dirPath);
                    session.Log(string.Format("Got DirectorySecurity"));
                    // ContainerInherit with ObjectInherit and PropagationFlags.None make the rule
                    // apply to the folder itself and, through inheritance, to its subfolders and
                    // files at every depth.
                    FileSystemAccessRule rule = new FileSystemAccessRule(user,
                        FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes |
                        FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.ReadAttributes |
                        FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);
                    // The rule is only added to the in-memory descriptor here; nothing changes on
                    // disk until SetAccessControl is called.
                    dirSecurity.AddAccessRule(rule);
                    session.Log(string.Format("Added Access Rule"));
                    Directory.SetAccessControl(dirPath, dirSecurity);
                    session.Log(string.Format("Set Access Control"));
                    DirectoryInfo dInfo = new DirectoryInfo(dirPath);
                    // GetDirectories returns only the direct children. Each of them gets the rule
                    // as an explicit entry, while deeper folders rely on inheritance alone.
                    DirectoryInfo[] subFolders = dInfo.GetDirectories();
                    foreach (DirectoryInfo folder in subFolders)
                    {
                        // Each subfolder keeps its own rules and gets only the new one.
                        DirectorySecurity folderSecurity = Directory.GetAccessControl(folder.FullName);
                        folderSecurity.AddAccessRule(rule);
                        Directory.SetAccessControl(folder.FullName, folderSecurity);
                    }
                }
                else
                {
                    session.Log("some of the arguments are empty");
                }

            }
            catch (Exception ex)
            {
                // A failure part way through, for example on one subfolder, leaves the folder and
                // the subfolders already handled with the rule written.
                session.Log(string.Format("SetFolderPermissionsEx failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit SetFolderPermissionsEx");
        }

        /// <summary>
        /// Opens the configuration for virtual path /Obnevio to get the file path and the
        /// appSettings section. Every other section helper edits the file at webConfig.FilePath
        /// directly.
        /// </summary>
        private static void UpdateWebConfigHelper(Session session)
        {
            try
            {
                session.Log("Enter UpdateWebConfigHelper");
                Configuration webConfig = WebConfigurationManager.OpenWebConfiguration("/Obnevio");

                // The order matters because each helper saves before the next one runs. Those that
                // load the file into an XmlDocument read what the earlier ones saved, while
                // UpdateSectionAppSettings works through the Configuration object and writes it
                // back in full, so it runs first. Every helper catches its own errors, so one
                // failing section does not stop the rest.
                UpdateSectionAppSettings(webConfig, session);
                // Points handlers, staticContent and rewrite at external config files and sets the
                // two authentication module entries.
                UpdateSectionSystemWebServer(webConfig, session);
                UpdateSectionSystemIdentityModelServices(webConfig, session);
                UpdateSectionSystemServiceModel(webConfig, session);
                UpdateSectionRuntime(webConfig, session);
                // Runs after the runtime helper has saved, so it loads a file that already holds
                // the assembly binding changes.
                UpdateSystemWebHttpRuntimeNode(webConfig, session);
                UpdateSectionSystemIdentityModel(webConfig, session);
                UpdateLocationNode(webConfig, session);
                UpdateSystemWebCompilationNode(webConfig, session);
                UpdateSectionSystemWeb(webConfig, session);
            }
            catch (Exception ex)
            {
                // This catch is reached mainly when OpenWebConfiguration itself fails, since each
                // section helper handles its own exceptions.
                session.Log(string.Format("OpenWebConfiguration failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
        }

        // A section's raw XML is read from and written to the file at webConfig.FilePath, as the
        // XmlDocument-based helpers do. sectionPath is relative to configuration, and a section
        // that is missing reads as null and is appended to its parent when it is set.
        private static string GetSectionXml(Configuration webConfig, string sectionPath)
        {
            // XmlResolver is set to null so that loading the file resolves no external DTDs or
            // entities.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(webConfig.FilePath);
            // Example: sectionPath system.serviceModel/client selects
            // /configuration/system.serviceModel/client. Only the first match is returned, and ?.
            // turns a missing element into null.
            return doc.SelectSingleNode("/configuration/" + sectionPath)?.OuterXml;
        }

        /// <summary>
        /// Reloads the file, so the section is written into whatever the file holds at this moment,
        /// and saves right away.
        /// </summary>
        private static void SetSectionXml(Configuration webConfig, string sectionPath, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(webConfig.FilePath);
            string xpath = "/configuration/" + sectionPath;
            XmlNode section = doc.SelectSingleNode(xpath);
            // Example: if system.serviceModel/behaviors is missing, the path is cut at its last
            // slash to /configuration/system.serviceModel, and the xml becomes the last child
            // there. For a top-level section the parent is /configuration. If the parent is
            // missing too, a NullReferenceException reaches the calling helper's catch.
            XPathNavigator nav = (section ?? doc.SelectSingleNode(xpath.Substring(0, xpath.LastIndexOf('/')))).CreateNavigator();
            if (section == null)
            {
                nav.AppendChild(xml);
            }
            else
            {
                // ReplaceSelf replaces the whole element, its attributes and children included,
                // with the nodes parsed from the xml string.
                nav.ReplaceSelf(xml);
            }
            doc.Save(webConfig.FilePath);
        }

        /// <summary>
        /// Makes sure system.web/httpCookies exists with requireSSL="true", so ASP.NET marks its
        /// cookies as Secure. An existing value such as false is overwritten, and the element's
        /// other attributes are kept.
        /// </summary>
        private static void UpdateSectionSystemWeb(Configuration webConfig, Session session)
        {
            session.Log("Enter UpdateSectionSystemWeb");
            try
            {
                string xpath = $"/configuration/system.web/httpCookies";
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(webConfig.FilePath);

                XmlNode httpCookies = doc.SelectSingleNode(xpath);
                // If system.web itself is missing, systemWebNode is null and AppendChild throws;
                // the catch logs it and the file is not saved.
                if (httpCookies == null)
                {
                    session.Log("Creating new httpCookies element");
                    XmlElement httpCookiesElement = doc.CreateElement("httpCookies");
                    session.Log("Retrieving system.web node");
                    XmlNode systemWebNode = doc.SelectSingleNode("/configuration/system.web");
                    session.Log("Adding httpCookies element");
                    systemWebNode.AppendChild(httpCookiesElement);
                    httpCookies = httpCookiesElement;
                }
                else
                {
                    session.Log("Found existing httpCookies element");
                }

                session.Log("Retrieving requireSSL attribute");
                XmlAttribute requireSslAttribute = httpCookies.Attributes["requireSSL"];
                if (requireSslAttribute == null) 
                {
                    session.Log("Creating new requireSSL attribute");
                    requireSslAttribute = doc.CreateAttribute("requireSSL");
                    httpCookies.Attributes.Append(requireSslAttribute);
                }
                // Set unconditionally, so a second run writes the same value again and leaves the
                // file otherwise unchanged.
                requireSslAttribute.Value = "true";

                session.Log("Saving web.config");
                doc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionSystemWeb failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionSystemWeb");
        }

        /// <summary>
        /// Edits a copy of system.webServer in its own XmlDocument and writes it back whole through
        /// SetSectionXml. It walks the section's direct children once: modules gets the two
        /// authentication entries, while handlers, staticContent and rewrite are each replaced by
        /// references to external files, which drops their inline content from web.config.
        /// </summary>
        private static void UpdateSectionSystemWebServer(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSectionSystemWebServer");
                //<modules>
                string xml = GetSectionXml(webConfig, "system.webServer");
                XmlDocument doc = new XmlDocument();
                // The section is parsed on its own, so the document element of doc is
                // system.webServer, and the two moves that follow depend on that.
                doc.InnerXml = xml;
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//system.webServer
                // If system.webServer has no children, this move fails. The loop body then runs
                // once on system.webServer itself, matches none of the names, and the loop ends
                // because the root has no siblings.
                nav.MoveToFirstChild();
                do
                {
                    // string.Equals compares ordinally, so element names must match case exactly,
                    // just as XML does.
                    if (string.Equals(nav.Name, "modules"))
                    {
                        string addWSFederationAuthenticationModule = @"<add name=""WSFederationAuthenticationModule"" type=""Obnevio.IdentityModel.LFWSFederationAuthenticationModule, Obnevio.IdentityModel"" preCondition=""managedHandler"" />";
                        // The select is relative to modules, so only its direct add children
                        // count. When one exists, only the first match is replaced and its type
                        // and preCondition are reset to these values.
                        XPathNodeIterator iter = nav.Select("add[@name='WSFederationAuthenticationModule']");
                        if (iter.Count == 0)
                        {
                            nav.AppendChild(addWSFederationAuthenticationModule);
                            session.Log("Added WSFederationAuthenticationModule");
                        }
                        else
                        {
                            // MoveNext has to be called before Current refers to the first match.
                            iter.MoveNext();
                            iter.Current.ReplaceSelf(addWSFederationAuthenticationModule);
                            session.Log("Modified WSFederationAuthenticationModule");
                        }

                        string addSessionAuthenticationModule = @"<add name=""SessionAuthenticationModule"" type=""Obnevio.IdentityModel.LFDSSessionAuthenticationModule, Obnevio.IdentityModel"" preCondition=""managedHandler"" />";
                        iter = nav.Select("add[@name='SessionAuthenticationModule']");
                        if (iter.Count == 0)
                        {
                            nav.AppendChild(addSessionAuthenticationModule);
                            session.Log("Added SessionAuthenticationModule");
                        }
                        else
                        {
                            iter.MoveNext();
                            iter.Current.ReplaceSelf(addSessionAuthenticationModule);
                            session.Log("Modified SessionAuthenticationModule");
                        }
                    }
                    else if (string.Equals(nav.Name, "handlers"))
                    {
                        // The whole element is swapped, so handler entries written inline leave
                        // web.config and the site reads them from handlers.config.
                        nav.ReplaceSelf(@"<handlers configSource=""handlers.config"" />");
                        session.Log("Done updating system.webServer/handlers to point to handlers.config");
                    }
                    else if (string.Equals(nav.Name, "staticContent"))
                    {
                        nav.ReplaceSelf(@"<staticContent configSource=""staticContent.config"" />");
                        session.Log("Done updating system.webServer/staticContent to point to staticContent.config");
                    }
                    else if (string.Equals(nav.Name, "rewrite"))
                    {
                        // rewrite gets two children, each pointing its rules at its own file; any
                        // other content under rewrite is dropped.
                        nav.ReplaceSelf(@"<rewrite><rules configSource=""rules.config"" /><outboundRules configSource=""outboundRules.config"" /></rewrite>");
                        session.Log("Done updating system.webServer/rewrite to point to rules.config and outboundRules.config");
                    }
                }
                while (nav.MoveToNext());
                // doc.InnerXml serializes the edited section, and SetSectionXml puts it in place
                // of the section in the file.
                SetSectionXml(webConfig, "system.webServer", doc.InnerXml);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionSystemWebServer failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionSystemWebServer");
        }

        /// <summary>
        /// Works on the whole file. Assembly binding elements are in the
        /// urn:schemas-microsoft-com:asm.v1 namespace, so every XPath here uses the asm prefix;
        /// unprefixed names would match nothing. The method raises the Newtonsoft.Json redirect
        /// target and adds a LicenseManagerObjects redirect when none exists.
        /// </summary>
        private static void UpdateSectionRuntime(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSectionRuntime");
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(webConfig.FilePath);
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                // Create an XmlNamespaceManager for resolving namespaces.
                XmlNamespaceManager nsmgr = new
                    XmlNamespaceManager(new NameTable());
                // The prefix is bound only in this manager. Whatever prefix the file itself uses,
                // usually none, does not matter to the selects.
                nsmgr.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");
                // Selects bindingRedirect elements whose sibling assemblyIdentity names
                // Newtonsoft.Json; the .. step goes back up to dependentAssembly to test that
                // sibling.
                XPathNodeIterator newtonSoftBindingRedirectIterator = nav.Select("/configuration/runtime/asm:assemblyBinding/asm:dependentAssembly/asm:bindingRedirect[../asm:assemblyIdentity[@name='Newtonsoft.Json']]", nsmgr);


                if (newtonSoftBindingRedirectIterator.Count > 0)
                {
                    session.Log("Found bindingRedirect node");
                    newtonSoftBindingRedirectIterator.MoveNext();
                    // Only newVersion changes, and oldVersion keeps its range. Nothing is written
                    // when the redirect has no newVersion attribute, and only the first matching
                    // redirect is touched.
                    if(newtonSoftBindingRedirectIterator.Current.MoveToAttribute("newVersion", ""))
                    {
                        newtonSoftBindingRedirectIterator.Current.SetValue("12.0.0.0");
                        session.Log("updated newVersion");
                    }
                }

                XmlElement assemblyBindingElement = doc.SelectSingleNode("/configuration/runtime/asm:assemblyBinding", nsmgr) as XmlElement;
                if (assemblyBindingElement != null)
                {
                    session.Log("Found assemblyBinding node");
                    XmlElement licNode = doc.SelectSingleNode("/configuration/runtime/asm:assemblyBinding/asm:dependentAssembly[asm:assemblyIdentity[@name='LicenseManagerObjects']]", nsmgr) as XmlElement;
                    if (licNode == null)
                    {
                        // The new element takes the namespace of assemblyBinding, so it is written
                        // without an xmlns reset. The asm-prefixed lookup above can then find it
                        // on a later run, which stops a second copy from being added.
                        licNode = doc.CreateElement("dependentAssembly", assemblyBindingElement.NamespaceURI);
                        assemblyBindingElement.AppendChild(licNode);
                        licNode.InnerXml = "<assemblyIdentity name=\"LicenseManagerObjects\" publicKeyToken=\"3f98b3eaee6c16a6\" culture=\"neutral\" /><bindingRedirect oldVersion=\"0.0.0.0-10.3.2.0\" newVersion=\"10.3.2.0\" />";
                        session.Log("Set text of new element to: ");
                        session.Log(licNode.OuterXml);
                    }
                }

                // The file is saved on every run, even when nothing matched.
                doc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionRuntime failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionRuntime");
        }

        /// <summary>
        /// Uses the Configuration object instead of raw XML. It ensures the
        /// UseAlternativeLicenseManagerService key exists, with an empty value when it is added,
        /// and removes HideLocalAgent and HideWebtools from the comma-separated HiddenFeatures
        /// value.
        /// </summary>
        private static void UpdateSectionAppSettings(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateAppSettingsNode");
                AppSettingsSection appSettingsSection = webConfig.AppSettings;
                bool changed = false;
                // An existing value is left as it is; only a missing key is added.
                if (appSettingsSection.Settings["UseAlternativeLicenseManagerService"] == null)
                {
                    appSettingsSection.Settings.Add("UseAlternativeLicenseManagerService", "");
                    changed = true;
                }

                if (appSettingsSection.Settings["HiddenFeatures"] != null)
                {
                    // Example: "HideLocalAgent, Foo ,HideWebtools" splits and trims to
                    // HideLocalAgent, Foo and HideWebtools, and removing the two names leaves Foo.
                    // Matching is exact and case-sensitive, so hidelocalagent would stay.
                    List<string> hiddenFeatures = appSettingsSection.Settings["HiddenFeatures"].Value.Split(',').Select(x => x.Trim()).ToList();
                    if (hiddenFeatures.RemoveAll(y => y == "HideLocalAgent" || y == "HideWebtools") > 0)
                    {
                        // The list is joined with commas and no spaces, so spacing in the old
                        // value is not kept. Empty entries, such as the one in "A,,B", remain.
                        string newVal = String.Join(",", hiddenFeatures);
                        // Remove followed by Add replaces the value under the same key.
                        appSettingsSection.Settings.Remove("HiddenFeatures");
                        appSettingsSection.Settings.Add("HiddenFeatures", newVal);
                        changed = true;
                    }
                }

                // The file is saved only when a setting changed: Mono writes a section that was
                // read but not changed as empty, which would drop appSettings from the file.
                if (changed)
                {
                    webConfig.Save();
                }
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateAppSettingsNode failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateAppSettingsNode");
        }

        /// <summary>
        /// Handles three parts of system.serviceModel one after another. Each part is read from the
        /// file, edited in its own document and saved with SetSectionXml before the next part is
        /// read, so a failure in a later part leaves the earlier ones saved. Additions are guarded
        /// by a presence check, so a second run does not add the blocks again.
        /// </summary>
        private static void UpdateSectionSystemServiceModel(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSectionSystemServiceModel");
                string xml = GetSectionXml(webConfig, "system.serviceModel/bindings");
                XmlDocument doc = new XmlDocument();
                doc.InnerXml = xml;
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//bindings
                // maxReceivedMessageSize and the reader quotas are set to 2147483647, which is
                // Int32.MaxValue.
                string lmo_bindings = @"<!-- LMO/IM block --><ws2007HttpBinding>  <binding name=""WS2007HttpBinding_ILicenseManager"" maxReceivedMessageSize=""2147483647"">    <readerQuotas maxStringContentLength=""2147483647"" maxArrayLength=""2147483647"" />    <security mode=""Message"">    </security>  </binding>  <binding name=""WS2007HttpBinding_ILFSecurityTokenService"" maxReceivedMessageSize=""2147483647"">    <readerQuotas maxStringContentLength=""2147483647"" maxArrayLength=""2147483647"" />    <security mode=""Message"">    </security>  </binding></ws2007HttpBinding>";
                // Any ws2007HttpBinding element counts here. If one exists, the block is not added
                // even when it lacks the two named bindings.
                XPathNodeIterator iter = nav.Select("ws2007HttpBinding");
                if (iter.Count == 0)
                {
                    nav.AppendChild(lmo_bindings);
                    session.Log("Added LMO binding");
                }
                SetSectionXml(webConfig, "system.serviceModel/bindings", doc.InnerXml);


                xml = GetSectionXml(webConfig, "system.serviceModel/client");
                doc = new XmlDocument();
                doc.InnerXml = xml;
                nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//client
                // All three endpoints point at port 5048 on localhost. Two of them share the
                // ILicenseManager binding configuration, and the third uses the token service
                // binding.
                string lmo_client_endpoints = @"<!-- LMO/IM block --><endpoint address=""http://localhost:5048/LicenseManager/service"" binding=""ws2007HttpBinding"" bindingConfiguration=""WS2007HttpBinding_ILicenseManager"" contract=""LicenseManagerService.ILicenseManager"" name=""LicenseManagerService"">  <identity></identity></endpoint><endpoint address=""http://localhost:5048/LicenseManager/service"" binding=""ws2007HttpBinding"" bindingConfiguration=""WS2007HttpBinding_ILicenseManager"" contract=""LicenseManagerService.ILicenseManager2"" name=""LicenseManagerService2"">  <identity></identity></endpoint><endpoint address=""http://localhost:5048/LicenseManager/sts"" binding=""ws2007HttpBinding"" bindingConfiguration=""WS2007HttpBinding_ILFSecurityTokenService"" contract=""LicenseManagerSTS.ILFSecurityTokenService"" name=""LicenseManagerSTS"">  <identity></identity></endpoint>";
                // Only the endpoint named LicenseManagerService is checked; when it is absent, all
                // three endpoints are appended together.
                iter = nav.Select("endpoint[@name='LicenseManagerService']");
                if (iter.Count == 0)
                {
                    nav.AppendChild(lmo_client_endpoints);
                    session.Log("Added LMO endpoints");
                }
                SetSectionXml(webConfig, "system.serviceModel/client", doc.InnerXml);

                string endpointBehaviorText = @"    <behavior name=""AltServiceBehavior"">      <clientCredentials>        <clientCertificate storeLocation=""LocalMachine"" x509FindType=""FindByThumbprint"" />      </clientCredentials>    </behavior>";
                string endpointBehaviorsText = "<endpointBehaviors>\n" + endpointBehaviorText + "\n</endpointBehaviors>";
                string behaviorsText = "<behaviors>\n<!-- LMO/IM block -->\n" + endpointBehaviorsText + "</behaviors>";

                xml = GetSectionXml(webConfig, "system.serviceModel/behaviors");
                // A missing behaviors section reads as null, and the full block is then appended
                // under system.serviceModel.
                if (string.IsNullOrEmpty(xml))
                {
                    SetSectionXml(webConfig, "system.serviceModel/behaviors", behaviorsText);
                }
                else
                {
                    doc = new XmlDocument();
                    doc.InnerXml = xml;
                    nav = doc.CreateNavigator();
                    nav.MoveToRoot();
                    nav.MoveToFirstChild();//behaviors
                    iter = nav.Select("endpointBehaviors");
                    if (iter.Count == 0)
                    {
                        //need to create endpointBehaviors node
                        nav.AppendChild(endpointBehaviorsText);
                        session.Log("Added LMO endpointBehaviors");
                    }
                    else
                    {
                        //endpointBehaviors node already exists
                        iter.MoveNext();//move to endpointBehaviors
                        // nav moves to the existing endpointBehaviors element so that the select
                        // and the append below work inside it.
                        nav = iter.Current;
                        iter = nav.Select("behavior[@name='AltServiceBehavior']");
                        if (iter.Count == 0)
                        {
                            nav.AppendChild(endpointBehaviorText);
                            session.Log("Added AltServiceBehavior");
                        }
                    }
                    SetSectionXml(webConfig, "system.serviceModel/behaviors", doc.InnerXml);
                }
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionSystemServiceModel failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionSystemServiceModel");
        }

        /// <summary>
        /// Edits identityConfiguration inside system.identityModel. It sets the session token cache
        /// type and moves issuerTokenResolver and issuerNameRegistry from the old types in
        /// Obnevio.IdentityModel.LFDS to the types in Obnevio.IdentityModel. Instead of
        /// SetSectionXml, it reloads the file and replaces system.identityModel; when the file has
        /// no such element, it is saved unchanged.
        /// </summary>
        private static void UpdateSectionSystemIdentityModel(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSectionSystemIdentityModel");
                string xml = GetSectionXml(webConfig, "system.identityModel");
                XmlDocument doc = new XmlDocument();
                doc.InnerXml = xml;
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                //move to identityConfiguration
                nav.MoveToFirstChild();//system.identityModel
                // The first child is taken as identityConfiguration without checking its name, so
                // the edits go into whichever element comes first.
                nav.MoveToFirstChild();//identityConfiguration
                string lfdsCaches = @"<caches>  <sessionSecurityTokenCache type=""Obnevio.IdentityModel.LFDSSessionSecurityTokenCache, Obnevio.IdentityModel"" /></caches>";
                XPathNodeIterator iter = nav.Select("caches");
                if (iter.Count == 0)
                {
                    nav.AppendChild(lfdsCaches);
                    session.Log("Added identityConfiguration/caches");
                }
                else
                {
                    iter.MoveNext();
                    iter.Current.ReplaceSelf(lfdsCaches);
                    session.Log("Modified identityConfiguration/caches");
                }

                //issuerTokenResolver
                iter = nav.Select("issuerTokenResolver[@type='Obnevio.IdentityModel.LFDS.LFDSSecurityTokenResolver, Obnevio.IdentityModel.LFDS']");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    iter.Current.ReplaceSelf(@"<issuerTokenResolver type=""Obnevio.IdentityModel.LFDSSecurityTokenResolver, Obnevio.IdentityModel"" />");
                    session.Log("Modified identityConfiguration/issuerTokenResolver");
                }

                // The registry follows the same rule: only the old LFDS type string is replaced.
                iter = nav.Select("issuerNameRegistry[@type='Obnevio.IdentityModel.LFDS.LFDSIssuerNameRegistry, Obnevio.IdentityModel.LFDS']");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    iter.Current.ReplaceSelf(@"<issuerNameRegistry type=""Obnevio.IdentityModel.LFIssuerNameRegistry, Obnevio.IdentityModel"" />");
                    session.Log("Modified identityConfiguration/issuerNameRegistry");
                }

                XmlDocument webConfigDoc = new XmlDocument();
                webConfigDoc.XmlResolver = null;
                webConfigDoc.Load(webConfig.FilePath);
                nav = webConfigDoc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//configuration
                // Because the select starts at configuration, it finds system.identityModel only
                // as a direct child.
                iter = nav.Select("system.identityModel");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    // doc.InnerXml holds the whole edited system.identityModel element, so it
                    // takes the place of the old one.
                    iter.Current.ReplaceSelf(doc.InnerXml);
                }
                webConfigDoc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionSystemIdentityModel failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionSystemIdentityModel");
        }

        /// <summary>
        /// Ensures federationConfiguration exists in system.identityModel.services. When it is
        /// missing, a full default with cookie handler, WS-Federation and configuration elements is
        /// appended. When it is present, only its configuration child is set, and cookieHandler and
        /// wsFederation stay as they were.
        /// </summary>
        private static void UpdateSectionSystemIdentityModelServices(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSectionSystemIdentityModelServices");
                string xml = GetSectionXml(webConfig, "system.identityModel.services");
                XmlDocument doc = new XmlDocument();
                doc.InnerXml = xml;
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                //move to system.identityModel.services
                nav.MoveToFirstChild();//system.identityModel.services
                // The default cookie handler requires SSL on path /obnevio, and passive redirects
                // are turned off.
                string federationConfigurationText = @"<federationConfiguration><cookieHandler requireSsl=""true"" name=""LFAuth"" path=""/obnevio"" /><wsFederation persistentCookiesOnPassiveRedirects=""true"" passiveRedirectEnabled=""false"" issuer=""https://lfds"" realm=""https://lfds"" homeRealm=""urn:obnevio:lfdsdb:lfds"" requireHttps=""true"" /><configuration enableReferenceMode=""true"" autoStsRedirect=""false""></configuration></federationConfiguration>";
                string federationConfigurationSubsetText = @"<configuration enableReferenceMode=""true"" autoStsRedirect=""false""></configuration>";

                XPathNodeIterator iter = nav.Select("federationConfiguration");
                if (iter.Count == 0)
                {
                    nav.AppendChild(federationConfigurationText);
                    session.Log("Added federationConfiguration");
                }
                else
                {
                    iter.MoveNext();
                    nav = iter.Current;//federationConfiguration
                    // The select is relative to federationConfiguration, so only its own
                    // configuration child is found, not the document root.
                    iter = nav.Select("configuration");
                    if (iter.Count == 0)
                    {
                        nav.AppendChild(federationConfigurationSubsetText);
                        session.Log("Added federationConfiguration/configuration");
                    }
                    else
                    {
                        iter.MoveNext();
                        // ReplaceSelf drops any other attributes the old configuration element
                        // had.
                        iter.Current.ReplaceSelf(federationConfigurationSubsetText);
                        session.Log("Updated federationConfiguration/configuration");
                    }
                }
                SetSectionXml(webConfig, "system.identityModel.services", doc.InnerXml);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSectionSystemIdentityModelServices failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSectionSystemIdentityModelServices");
        }

        /// <summary>
        /// Renames the path of the first location element for ImportDialogUploader.aspx to
        /// UploadFile.aspx, keeping its children and other attributes.
        /// </summary>
        private static void UpdateLocationNode(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateLocationNode");
                //see if ImportDialogUploader.aspx is present; it is now named UploadFile.aspx
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(webConfig.FilePath);
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//configuration
                //search for <location path = "ImportDialogUploader.aspx" >
                XPathNodeIterator iter = nav.Select("location[@path='ImportDialogUploader.aspx']");
                //if found, replace with <location path = "UploadFile.aspx" >  (children/attributes remain the same
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    // Clone gives a separate navigator, so moving it onto the attribute does not
                    // move the iterator's Current.
                    XPathNavigator locationNav = iter.Current.Clone();
                    if (locationNav.MoveToAttribute("path", ""))
                    {
                        locationNav.SetValue("UploadFile.aspx");
                        session.Log("Updated path to \"UploadFile.aspx\"");
                    }
                }
                // The file is saved on every run, even when no matching location exists.
                doc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateLocationNode failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateLocationNode");
        }

        /// <summary>
        /// Replaces the system.web/compilation element under configuration with a configSource
        /// reference to compilation.config, so its inline content leaves web.config.
        /// </summary>
        private static void UpdateSystemWebCompilationNode(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSystemWebCompilationNode");
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(webConfig.FilePath);
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//<configuration>
                // The path is relative to configuration, so compilation elements inside location
                // elements are not selected.
                XPathNodeIterator iter = nav.Select("system.web/compilation");
                if (iter.Count > 0)
                {
                    iter.MoveNext();
                    iter.Current.ReplaceSelf(@"<compilation configSource=""compilation.config"" />");
                }
                doc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSystemWebCompilationNode failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSystemWebCompilationNode");
        }

        /// <summary>
        /// Sets targetFramework on system.web/httpRuntime to 4.7.2. When the file has no
        /// httpRuntime element, nothing is added.
        /// </summary>
        private static void UpdateSystemWebHttpRuntimeNode(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter UpdateSystemWebHttpRuntimeNode");
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(webConfig.FilePath);
                XPathNavigator nav = doc.CreateNavigator();
                nav.MoveToRoot();
                nav.MoveToFirstChild();//<configuration>
                XPathNodeIterator iter = nav.Select("system.web/httpRuntime");
                if (iter.Count > 0)
                {
                    // After MoveNext, Current is the httpRuntime element. When MoveToAttribute
                    // finds no attribute, it leaves the navigator on that element, so
                    // CreateAttribute adds the attribute there.
                    iter.MoveNext();
                    // A site set up for an earlier framework has the attribute already: its value is replaced.
                    if (iter.Current.MoveToAttribute("targetFramework", ""))
                        iter.Current.SetValue("4.7.2");
                    else
                        iter.Current.CreateAttribute("", "targetFramework", "", "4.7.2");
                }
                doc.Save(webConfig.FilePath);
            }
            catch (Exception ex)
            {
                session.Log(string.Format("UpdateSystemWebHttpRuntime failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit UpdateSystemWebHttpRuntime");
        }

        /// <summary>
        /// Creates the local group through the WinNT provider on this machine, with a description,
        /// when no group of that name exists. Name matching uses string.Equals, which is
        /// case-sensitive.
        /// </summary>
        private static void CreateAdministratorGroupHelper(Session session)
        {
            try
            {
                session.Log("Enter CreateAdministratorGroup");
                // The WinNT path names this computer's local account store, and ,Computer gives
                // the class of the object bound.
                DirectoryEntry de = new DirectoryEntry("WinNT://" + Environment.MachineName + ",Computer");

                // The computer's children include users and services as well, so the class name is
                // checked along with the name.
                bool groupExists = de.Children.Cast<DirectoryEntry>().Any(d => d.SchemaClassName.Equals("Group") && d.Name.Equals("Obnevio Web Configuration Managers"));
                if (!groupExists)
                {
                    DirectoryEntry newGroup = de.Children.Add("Obnevio Web Configuration Managers", "Group");
                    // Put sets Description on the underlying ADSI object. Nothing is stored until
                    // CommitChanges writes the group and its description.
                    newGroup.Invoke("Put", new object[] { "Description", "Users who have access to the configuration page and other management features of the Obnevio web client." });
                    newGroup.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                session.Log(string.Format("CreateAdministratorGroup failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit CreateAdministratorGroup");
        }

        /// <summary>
        /// Stores three serviceModel sections as raw XML and three app settings as session
        /// properties for CopyConfigEndpointSettingsToConfigSourceFiles. A section is stored only
        /// when its root has at least one child element, so an empty &lt;client /&gt; leaves
        /// ConfigClientEndpoints as it was. Properties for absent app settings are not touched.
        /// </summary>
        private static void CopyConfigEndpointSettingsHelper(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter  CopyConfigEndpointSettingsHelper");
                ConfigurationSection clientConfigSection = webConfig.GetSection("system.serviceModel/client");
                // GetRawXml gives the section's own XML text with the section element as root, and
                // InnerXml parses it into a separate document.
                string clientSettingsXml = clientConfigSection.SectionInformation.GetRawXml();
                XmlDocument clientDoc = new XmlDocument();
                clientDoc.InnerXml = clientSettingsXml;
                XPathNavigator clientNav = clientDoc.CreateNavigator();
                clientNav.MoveToRoot();
                clientNav.MoveToFirstChild();
                // SelectSingleNode("*") looks for any child element; comments and whitespace alone
                // do not count.
                if (clientNav.SelectSingleNode("*") != null)
                {
                    session["ConfigClientEndpoints"] = clientSettingsXml;
                }

                ConfigurationSection wsBindingsSection = webConfig.GetSection("system.serviceModel/bindings");
                string wsBindingsXml = wsBindingsSection.SectionInformation.GetRawXml();
                XmlDocument bindingsDoc = new XmlDocument();
                bindingsDoc.InnerXml = wsBindingsXml;
                XPathNavigator bindingsNav = bindingsDoc.CreateNavigator();
                bindingsNav.MoveToRoot();
                bindingsNav.MoveToFirstChild();
                if (bindingsNav.SelectSingleNode("*") != null)
                {
                    session["ConfigWsBindings"] = wsBindingsXml;
                }

                ConfigurationSection behaviorsSection = webConfig.GetSection("system.serviceModel/behaviors");
                string behaviorsXml = behaviorsSection.SectionInformation.GetRawXml();
                XmlDocument behaviorsDoc = new XmlDocument();
                behaviorsDoc.InnerXml = behaviorsXml;
                XPathNavigator behaviorsNav = behaviorsDoc.CreateNavigator();
                behaviorsNav.MoveToRoot();
                behaviorsNav.MoveToFirstChild();
                if (behaviorsNav.SelectSingleNode("*") != null)
                {
                    session["ConfigEndpointBehaviors"] = behaviorsXml;
                }

                session.Log("Enter UpdateAppSettingsNode");
                AppSettingsSection appSettingsSection = webConfig.AppSettings;
                // Values are copied as they are, empty strings included.
                if (appSettingsSection.Settings["UseAlternativeLicenseManagerService"] != null)
                {
                    session["UseAlternativeLicenseManagerService"] = appSettingsSection.Settings["UseAlternativeLicenseManagerService"].Value;
                }
                if (appSettingsSection.Settings["UseSsl"] != null)
                {
                    session["UseSsl"] = appSettingsSection.Settings["UseSsl"].Value;
                }
                if (appSettingsSection.Settings["LicenseManagerServerAddress"] != null)
                {
                    session["LicenseManagerServerAddress"] = appSettingsSection.Settings["LicenseManagerServerAddress"].Value;
                }
            }
            catch (Exception ex)
            {
                session.Log(string.Format("CopyConfigEndpointSettingsHelper failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }

            session.Log("Exit CopyConfigEndpointSettingsHelper");
        }

        /// <summary>
        /// Writes each stored section into its own file beside web.config and adds a
        /// LicenseManagerSettings element to Config/WebAccessConfig.xml. A section file is written
        /// only when it already exists, and then its whole content is replaced by the stored XML. A
        /// property that CopyConfigEndpointSettings did not set makes the matching step log a
        /// message and skip.
        /// </summary>
        private static void CopyConfigEndpointSettingsToConfigSourceHelper(Configuration webConfig, Session session)
        {
            try
            {
                session.Log("Enter CopyConfigEndpointSettingsToConfigSourceHelper");
                // The folder is found by cutting the length of "web.config" off the end of the
                // full path, so this depends on the file name being exactly that length. For
                // "C:\inetpub\Obnevio\web.config" it gives "C:\inetpub\Obnevio\", which keeps
                // its trailing separator for Path.Combine.
                string webConfigLocation = webConfig.FilePath.Substring(0, webConfig.FilePath.Length - "web.config".Length);

                string configClientEndpoints = session["ConfigClientEndpoints"];
                if (!string.IsNullOrEmpty(configClientEndpoints))
                {
                    string clientConfigPath = Path.Combine(webConfigLocation, "client.config");
                    session.Log(clientConfigPath);
                    // File.Exists guards the write, so this step never creates client.config; it
                    // only overwrites it.
                    if (File.Exists(clientConfigPath))
                    {
                        XmlDocument xdoc = new XmlDocument();
                        // The stored string is parsed again before saving. XML that does not parse
                        // throws and ends the method in the catch, skipping every file and setting
                        // after it.
                        xdoc.InnerXml = configClientEndpoints;
                        xdoc.Save(clientConfigPath);
                        session.Log("saved xml to client.config");
                    }
                    else
                    {
                        session.Log("could not find path for client.config");
                    }
                }
                else
                {
                    session.Log("session[ConfigClientEndpoint] was null or empty"); 
                }

                string configWsBindings = session["ConfigWsBindings"];
                if (!string.IsNullOrEmpty(configWsBindings))
                {
                    string clientWsBindingsPath = Path.Combine(webConfigLocation, "bindings.config");
                    if (File.Exists(clientWsBindingsPath))
                    {
                        XmlDocument xdoc = new XmlDocument();
                        xdoc.InnerXml = configWsBindings;
                        xdoc.Save(clientWsBindingsPath);
                        session.Log("saved xml to bindings.config");
                    }
                    else
                    {
                        session.Log("could not find path for bindings.config");
                    }
                }
                else
                {
                    session.Log("session[ConfigWsBindings] was null or empty");
                }

                string configEndpointBehaviors = session["ConfigEndpointBehaviors"];
                if (!string.IsNullOrEmpty(configEndpointBehaviors))
                {
                    string clientEndpointEndpointBehaviorsPath = Path.Combine(webConfigLocation, "behaviors.config");
                    if (File.Exists(clientEndpointEndpointBehaviorsPath))
                    {
                        XmlDocument xdoc = new XmlDocument();
                        xdoc.InnerXml = configEndpointBehaviors;
                        xdoc.Save(clientEndpointEndpointBehaviorsPath);
                    }
                    else
                    {
                        session.Log("could not find path for behaviors.config");
                    }
                }
                else
                {
                    session.Log("session[ConfigEndpointBehaviors] was null or empty");
                }

                // Example: with folder C:\inetpub\Obnevio\ this gives
                // C:\inetpub\Obnevio\Config\WebAccessConfig.xml.
                string webAccessConfigPath = Path.Combine(webConfigLocation, "Config", "WebAccessConfig.xml");
                string xpathString = $"/WebAccessConfiguration/LicenseManagerSettings";
                if (!string.IsNullOrEmpty(webAccessConfigPath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    // Load throws when the file is missing, and that ends in the catch below.
                    doc.Load(webAccessConfigPath);
                    var existingSettingsNode = doc.SelectSingleNode(xpathString);
                    // An existing LicenseManagerSettings element, even an empty one, means nothing
                    // is changed, so earlier values are never overwritten.
                    if(existingSettingsNode == null)
                    {
                        // The element is built detached and appended at the end. Children are
                        // added only for properties that hold a value, and the element is appended
                        // even when it gets no children.
                        XmlElement licenseManagerSettingsNode = doc.CreateElement("LicenseManagerSettings");
                        string licenseManagerServerAddress = session["LicenseManagerServerAddress"];
                        if (!string.IsNullOrEmpty(licenseManagerServerAddress))
                        {
                            session.Log("licenseManagerServerAddress set");
                            var serverAddrNode = doc.SelectSingleNode($"/WebAccessConfiguration/LicenseManagerSettings/{"LicenseManagerServerAddress"}") as XmlElement;
                            if (serverAddrNode == null)
                            {
                                serverAddrNode = doc.CreateElement("LicenseManagerServerAddress");
                                // The server address and UseSsl are stored in a value attribute,
                                // while the alternative service flag uses Enabled.
                                serverAddrNode.SetAttribute("value", licenseManagerServerAddress);
                                licenseManagerSettingsNode.AppendChild(serverAddrNode);
                            }
                        }
                        
                        string useSsl = session["UseSsl"];
                        if (!string.IsNullOrEmpty(useSsl))
                        {
                            session.Log("UseSsl set");
                            var useSslNode = doc.SelectSingleNode($"/WebAccessConfiguration/LicenseManagerSettings/{"UseSsl"}") as XmlElement;
                            if (useSslNode == null)
                            {
                                useSslNode = doc.CreateElement("UseSsl");
                                useSslNode.SetAttribute("value", useSsl);
                                licenseManagerSettingsNode.AppendChild(useSslNode);
                            }
                        }

                        string useAltLMS = session["UseAlternativeLicenseManagerService"];
                        if (!string.IsNullOrEmpty(useAltLMS))
                        {
                            session.Log("UseAlternativeLicenseManagerService set");
                            var useAltLMSNode = doc.SelectSingleNode($"/WebAccessConfiguration/LicenseManagerSettings/{"UseAlternativeLicenseManagerService"}") as XmlElement;
                            if (useAltLMSNode == null)
                            {
                                useAltLMSNode = doc.CreateElement("UseAlternativeLicenseManagerService");
                                useAltLMSNode.SetAttribute("Enabled", useAltLMS);
                                licenseManagerSettingsNode.AppendChild(useAltLMSNode);
                            }
                        }
                        // Appends under the document element WebAccessConfiguration. If the root
                        // has another name, SelectSingleNode returns null and this call throws.
                        doc.SelectSingleNode("/WebAccessConfiguration").AppendChild(licenseManagerSettingsNode);
                        doc.Save(webAccessConfigPath);
                    }
                    else
                    {
                        session.Log("licenseManagerSettings node had some value");
                    }
                }
                else
                {
                    session.Log("webaccessconfig.xml path not found");
                }
            }
            catch (Exception ex)
            {
                session.Log(string.Format("CopyConfigEndpointSettingsToConfigSourceHelper failed") + (string.IsNullOrEmpty(ex.Message) ? "" : (": " + ex.Message)));
                session.Log(ex.StackTrace);
            }

            session.Log("Exit CopyConfigEndpointSettingsToConfigSourceHelper");
        }
    }
}
