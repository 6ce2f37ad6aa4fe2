/*
 * Windows Installer custom actions that set up or remove IIS configuration for the AuditTrail web
 * applications. Each public entry point logs on entry and exit and delegates to a helper. The IIS
 * 6 helpers edit the metabase through DirectoryEntry ADSI paths. The IIS 7 helper runs appcmd.exe
 * with the site name read from the DEFAULTWEBSITENAME property. The compression setup first merges
 * js and css into the GZIP and DEFLATE scheme extension lists, then turns on static compression
 * for two virtual directories and for the compression filters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using System.DirectoryServices;
using Microsoft.Deployment.WindowsInstaller;
using System.IO;

namespace ATManagedCA
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult EnableASPNETExtensionIIS6(Session session)
        {
            session.Log("Enter EnableASPNETExtension");

            // Deferred custom actions get their input only through CustomActionData, and here the
            // whole value is taken as the web service extension name.
            String aspnetExtName = session["CustomActionData"];
            session.Log("{0}:{1}", "ASPNET Extension Name", aspnetExtName);
            // No try/catch here, so a metabase failure escapes the custom action instead of being
            // logged and returning Success.
            EnableASPNETExtensionEx(aspnetExtName, session);

            session.Log("Finished EnableASPNETExtension");
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult EnableHttpCompressionIIS6(Session session)
        {
            session.Log("Enter EnableHttpCompressionIIS6");
            EnableHttpCompressionIIS6Ex(session);
            session.Log("Finished EnableHttpCompressionIIS6");
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult CleanupVirtualDirectoriesIIS6(Session session)
        {
            session.Log("Enter CleanupVirtualDirectoriesIIS6");
            try
            {
                // Each removal catches and logs its own exception, so a missing directory does not
                // stop the next one from being tried.
                RemoveVirtualDirectoryIIS6("AuditTrail", session);
                RemoveVirtualDirectoryIIS6("AuditTrailConfig", session);
                RemoveVirtualDirectoryIIS6("AuditTrailDocumentation", session);
            }
            catch(Exception ex)
            {
                session.Log("Exception during CleanupVirtualDirectoriesIIS6: " + ex.ToString());
            }
            session.Log("Exit CleanupVirtualDirectoriesIIS6");
            return ActionResult.Success;
        }

        [CustomAction]
        public static ActionResult CleanupVirtualDirectoriesIIS7(Session session)
        {
            session.Log("Enter CleanupVirtualDirectoriesIIS7");
            try
            {
                RemoveVirtualDirectoryIIS7("AuditTrail", session);
                RemoveVirtualDirectoryIIS7("AuditTrailConfig", session);
                RemoveVirtualDirectoryIIS7("AuditTrailDocumentation", session);
            }
            catch (Exception ex)
            {
                session.Log("Exception during CleanupVirtualDirectoriesIIS7: " + ex.ToString());
            }
            session.Log("Exit CleanupVirtualDirectoriesIIS7");
            return ActionResult.Success;
        }

        private static void RemoveVirtualDirectoryIIS6(String Name, Session session)
        {
            try
            {
                session.Log("Checking " + Name);
                // The path is fixed to site number 1's ROOT. DeleteTree removes the entry together
                // with any child nodes under it.
                DirectoryEntry dir = new DirectoryEntry("IIS://localhost/W3SVC/1/ROOT/" + Name);
                dir.DeleteTree();
                session.Log("Cleaned up the following virtual directory: " + Name);
            }
            catch(Exception ex)
            {
                session.Log("Message during CleanupVirtualDirectoriesIIS6 for " + Name + ": " + ex.ToString());
            }
        }

        private static void RemoveVirtualDirectoryIIS7(String vdirName, Session session)
        {
            try
            {
                session.Log("RemoveVirtualDirectory " + vdirName);
                // Resolves to the inetsrv folder under the system directory, for example
                // C:\Windows\System32\inetsrv\appcmd.exe.
                string command = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System),
                    "inetsrv\\appcmd.exe");
                string siteName = session["DEFAULTWEBSITENAME"];
                // With siteName "Default Web Site" and vdirName "AuditTrail" this gives delete app
                // "Default Web Site/AuditTrail". The quotes keep the spaces in the site name
                // inside one argument.
                string args = string.Format("delete app \"{0}/{1}\"", siteName, vdirName);
                session.Log("\tlaunching {0} {1}", command, args);
                Process exe = Process.Start(new ProcessStartInfo(command, args) { CreateNoWindow = true });
                // Waits at most 15 seconds. The exit code is not read, and on timeout the method
                // returns while appcmd may still be running.
                exe.WaitForExit(15000);
            }
            catch (Exception ex)
            {
                session.Log("Message during CleanupVirtualDirectoriesIIS7 for " + vdirName + ": " + ex.ToString());
            }
        }

        protected static void EnableASPNETExtensionEx(String aspnetExtName, Session session)
        {
            var dirInfo = new DirectoryEntry("IIS://localhost/W3SVC/Info");
            // The major version is read from W3SVC/Info, and EnableWebServiceExtension is invoked
            // only when it is 6 or higher.
            Int32 iis_ver = (Int32)dirInfo.InvokeGet("MajorIIsVersionNumber");
            if( iis_ver >= 6 )
            {
                DirectoryEntry DirEnt = new DirectoryEntry("IIS://localhost/W3SVC");
                DirEnt.Invoke("EnableWebServiceExtension", new object[] { aspnetExtName });
            }
        }
        
        protected static void EnableHttpCompressionIIS6Ex(Session session)
        {
            // Entries are bare extensions without a leading dot, and the same list is merged into
            // both the GZIP and DEFLATE schemes.
            String[] extensionsToCompress = new String[] { "js", "css" };

            DirectoryEntry GzipEntry = new DirectoryEntry("IIS://localhost/w3svc/Filters/Compression/GZIP");
            AddExtensionsToEntry(GzipEntry, extensionsToCompress);

            DirectoryEntry DeflateEntry = new DirectoryEntry("IIS://localhost/w3svc/Filters/Compression/DEFLATE");
            AddExtensionsToEntry(DeflateEntry, extensionsToCompress);

            // These DoStaticCompression flags apply per virtual directory, only under site 1's
            // root.
            DirectoryEntry Entry = new DirectoryEntry("IIS://localhost/w3svc/1/root/AuditTrail");
            Entry.Properties["DoStaticCompression"].Value = true;
            Entry.CommitChanges();

            Entry = new DirectoryEntry("IIS://localhost/w3svc/1/root/AuditTrailConfig");
            Entry.Properties["DoStaticCompression"].Value = true;
            Entry.CommitChanges();

            Entry = new DirectoryEntry("IIS://localhost/w3svc/Filters/Compression/Parameters");
            Entry.Properties["HcDoStaticCompression"].Value = true;
            Entry.CommitChanges();

            Entry = new DirectoryEntry("IIS://localhost/w3svc/Filters/Compression/GZIP");
            Entry.Properties["HcDoStaticCompression"].Value = true;
            Entry.CommitChanges();

            Entry = new DirectoryEntry("IIS://localhost/w3svc/Filters/Compression/DEFLATE");
            Entry.Properties["HcDoStaticCompression"].Value = true;
            Entry.CommitChanges();
        }

        static private void AddExtensionsToEntry(DirectoryEntry dirEnt, String[] extensionToCompress)
        {
            // The existing list is copied so each candidate can be tested with Contains. Strings
            // compare by value and case-sensitively.
            PropertyValueCollection extList = dirEnt.Properties["HcFileExtensions"];
            List<object> extListItems = new List<object>((object[])extList.Value);
            List<object> extensionsToAdd = new List<object>();

            // If the list holds htm and js, only css is collected. A repeated run adds nothing, so
            // the list does not grow duplicates.
            foreach (String s in extensionToCompress)
            {
                if (!extListItems.Contains(s))
                {
                    extensionsToAdd.Add(s);
                }
            }

            if (extensionsToAdd.Count != 0)
            {
                // AddRange appends to the live property collection, and the change is written only
                // by the CommitChanges call below.
                extList.AddRange(extensionsToAdd.ToArray());
            }

            // Commits even when nothing was added, which rewrites the unchanged list.
            dirEnt.CommitChanges();
        }
    }
}
