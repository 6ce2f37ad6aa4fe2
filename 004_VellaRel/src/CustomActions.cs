using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Deployment.WindowsInstaller;

namespace VellaRel
{
    public class CustomActions
    {
        /// <summary>
        /// Will set the SID property based on the logon domain and logon user
        /// </summary>
        /// <param name="session">The current install session.</param>
        /// <returns>Returns if the custom action succeeded.</returns>
        [CustomAction]
        public static ActionResult SetDU(Session session)
        {
            session.Log("Begin SetDU");           
            SetUserDomain_Perms(session);            
            // Success is returned even when the lookup failed, so a failure never stops the
            // install; it shows only in the log.
            return ActionResult.Success;
        }

        /// <summary>
        /// Will set folder permissions for the SID
        /// </summary>
        /// <param name="session">The current install session.</param>
        /// <returns>Returns if the custom action succeeded.</returns>
        [CustomAction]
        public static ActionResult SetPerm(Session session)
        {
            // Reads SET_PERMS_FOLDER and SET_PERMS_SID, so it must run after SetDU has filled in
            // the SID.
            SetFolderPermissionsEx(session);
            return ActionResult.Success;
        }

        /// <summary>
        /// Converts the logon Domain and User into a SID
        /// </summary>
        /// <param name="session">The current install session.</param>
        static void SetUserDomain_Perms(Session session)
        {
            session.Log("Enter SetUserDomain_Perms");
            try
            {
                var logonDomain = session["LOGON_DOMAIN"];
                var logonUser = session["LOGON_USER"];

                session.Log(String.Format("LOGON_DOMAIN:{0}", logonDomain));
                session.Log(String.Format("LOGON_USER:{0}", logonUser));

                if (!string.IsNullOrEmpty(logonDomain) && !string.IsNullOrEmpty(logonUser))
                {
                    // Translate throws when the account cannot be resolved. The catch then clears
                    // SET_PERMS_SID, because the throw comes before either assignment.
                    var sid = new NTAccount(String.Format(@"{0}\{1}", logonDomain, logonUser)).Translate(typeof(SecurityIdentifier));

                    session["SET_PERMS_SID"] = sid.ToString();
                    session.Log(String.Format("SET_PERMS_SID:{0}", sid));
                }
                else
                {
                    // An empty value makes SetPerm skip the folder instead of using a SID left
                    // over from an earlier run.
                    session["SET_PERMS_SID"] = "";
                }
            }
            catch (Exception ex)
            {
                session.Log(String.Format("SetUserDomain_Perms failed: {0}", ex.Message));
                session.Log(ex.StackTrace);
                session["SET_PERMS_SID"] = "";
            }
            session.Log("Exit SetUserDomain_Perms");
        }

        static void SetFolderPermissionsEx(Session session)
        {
            // Every failure is logged and swallowed, so SetPerm always reports success.
            try
            {
                session.Log("Enter SetFolderPermissionsEx");

                // Quotes are trimmed because the property value may arrive wrapped in them. A
                // missing property gives an empty string, so the check below skips the work.
                var directory = session["SET_PERMS_FOLDER"].Trim('"');
                var sidString = session["SET_PERMS_SID"].Trim('"');

                session.Log(String.Format("folder:{0}", directory));
                session.Log(String.Format("sid:{0}", sidString));

                if (!string.IsNullOrEmpty(directory) && !string.IsNullOrEmpty(sidString))
                {
                    session.Log(String.Format("Has Folder + SID"));

                    // Throws if the text is not a valid SID string; the catch below then logs it
                    // and the folder is left unchanged.
                    var sid = new SecurityIdentifier(sidString);
                    session.Log(String.Format("Got SecurityIdentifier"));

                    var directorySecurity = System.IO.Directory.GetAccessControl(directory);
                    session.Log(String.Format("Got DirectorySecurity"));

                    // Container and object inherit with no propagation flags make the rule apply
                    // to this folder, its subfolders and its files. The rights grant read, write
                    // and delete but no right to change permissions or take ownership.
                    FileSystemAccessRule rule;
                    directorySecurity.AddAccessRule(
                        rule = new FileSystemAccessRule(
                            sid,
                            FileSystemRights.ReadData |
                            FileSystemRights.WriteData |
                            FileSystemRights.AppendData |
                            FileSystemRights.ReadExtendedAttributes |
                            FileSystemRights.WriteExtendedAttributes |
                            FileSystemRights.ExecuteFile |
                            FileSystemRights.DeleteSubdirectoriesAndFiles |
                            FileSystemRights.ReadAttributes |
                            FileSystemRights.WriteAttributes |
                            FileSystemRights.Delete |
                            FileSystemRights.ReadPermissions,
                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                            PropagationFlags.None,
                            AccessControlType.Allow)
                        );
                    session.Log(String.Format("Added Access Rule"));

                    System.IO.Directory.SetAccessControl(directory, directorySecurity);
                    session.Log(String.Format("Set Access Control"));

                    DirectoryInfo dInfo = new DirectoryInfo(directory);
                    foreach (DirectoryInfo dirChild in dInfo.GetDirectories())
                    {
                        // Each subfolder keeps its own security descriptor and receives only the
                        // new rule, so rules already set on a subfolder stay. Only direct children
                        // are touched; deeper folders rely on inheritance.
                        var childSecurity = System.IO.Directory.GetAccessControl(dirChild.FullName);
                        childSecurity.AddAccessRule(rule);
                        System.IO.Directory.SetAccessControl(dirChild.FullName, childSecurity);
                    }
                }
                else
                {
                    session.Log("some of the arguments are empty");
                }
                 
            }
            catch (Exception ex)
            {
                session.Log(String.Format("SetFolderPermissionsEx failed: {0}", ex.Message));
                session.Log(ex.StackTrace);
            }
            session.Log("Exit SetFolderPermissionsEx");
        }
    }
}
