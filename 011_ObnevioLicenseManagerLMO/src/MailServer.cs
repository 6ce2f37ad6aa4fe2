/*
 * Wraps a mail server record held by the license manager and talks to that server over HTTP. Each
 * property reads from or writes to an inner service object, and each setter marks a bit in a
 * change mask. Register and RegisterWithACEs post the whole record and store the ID the server
 * returns. Update sends only the changed fields. The remaining methods use the stored ID to
 * unregister the server, test it or manage its access entries, so they need a registered or loaded
 * ID first. Every failure is rethrown through Utils.ConvertLMException.
 */
using Obnevio.LicenseManager.LMO.LicenseManagerService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Runtime.Serialization.Json;

namespace Obnevio.LicenseManager.LMO
{
    public class MailServer
    {
        /// <summary>
        /// Owning database; every request URI is built from it through GetUriBuilder.
        /// </summary>
        private Database m_Database;
        /// <summary>
        /// Kept apart from the wire object, so it is sent only as an encoded field on register or
        /// as a plain field in an update.
        /// </summary>
        private string m_Password;
        /// <summary>
        /// Wire-level record that the properties below read and write directly; the whole object is
        /// the body for Register, RegisterWithACEs and TestForthcoming.
        /// </summary>
        private Obnevio.LicenseManager.LMO.LicenseManagerService.MailServer m_MailServer;
        /// <summary>
        /// Bit mask of the properties set since the last successful Register, RegisterWithACEs or
        /// Update; Update uses it to decide which fields to send.
        /// </summary>
        private ChangeFlags m_Dirty;

        public Database Database => m_Database;

        public int ID => m_MailServer.ID;

        public string Name
        {
            get
            {
                return m_MailServer.Name;
            }
            set
            {
                m_MailServer.Name = value;
                m_Dirty |= ChangeFlags.Name;
            }
        }

        public string Host
        {
            get
            {
                return m_MailServer.Host;
            }
            set
            {
                m_MailServer.Host = value;
                m_Dirty |= ChangeFlags.Host;
            }
        }

        public string Sender
        {
            get
            {
                return m_MailServer.Sender;
            }
            set
            {
                m_MailServer.Sender = value;
                m_Dirty |= ChangeFlags.Sender;
            }
        }

        public int Port
        {
            get
            {
                return m_MailServer.Port;
            }
            set
            {
                m_MailServer.Port = value;
                m_Dirty |= ChangeFlags.Port;
            }
        }

        /// <summary>
        /// Raw bit mask. UseDefaultCredentials and UseSsl are views over single bits of it, so
        /// setting either one also marks Flags as changed.
        /// </summary>
        public int Flags
        {
            get
            {
                return m_MailServer.Flags;
            }
            set
            {
                m_MailServer.Flags = value;
                m_Dirty |= ChangeFlags.Flags;
            }
        }

        public bool UseDefaultCredentials
        {
            get
            {
                return GetFlag(MailServerFlags.kUseDefaultCredentials);
            }
            set
            {
                SetFlag(value, MailServerFlags.kUseDefaultCredentials);
            }
        }

        public bool UseSsl
        {
            get
            {
                return GetFlag(MailServerFlags.kUseSsl);
            }
            set
            {
                SetFlag(value, MailServerFlags.kUseSsl);
            }
        }

        public string Username
        {
            get
            {
                return m_MailServer.Username;
            }
            set
            {
                m_MailServer.Username = value;
                m_Dirty |= ChangeFlags.Username;
            }
        }

        /// <summary>
        /// Write-only: the value is kept in m_Password and is never read back from the server.
        /// </summary>
        public string Password
        {
            set
            {
                m_Password = value;
                m_Dirty |= ChangeFlags.Password;
            }
        }

        /// <summary>
        /// Starts an empty wire record for a server that is not yet registered; Create uses this
        /// path.
        /// </summary>
        internal MailServer(Database database)
        {
            m_Database = database;
            m_MailServer = new Obnevio.LicenseManager.LMO.LicenseManagerService.MailServer();
        }

        /// <summary>
        /// Wraps a record the server already returned, with a clean change mask.
        /// </summary>
        internal MailServer(Database database, Obnevio.LicenseManager.LMO.LicenseManagerService.MailServer mailServer)
        {
            m_Database = database;
            m_MailServer = mailServer;
        }

        public static MailServer Create(Database database)
        {
            return new MailServer(database);
        }

        protected bool GetFlag(MailServerFlags flag)
        {
            // True when any bit of the given flag is set in Flags.
            return (Flags & (int)flag) != 0;
        }

        protected void SetFlag(bool bSet, MailServerFlags flag)
        {
            // Goes through the Flags setter rather than the field, so the change is marked dirty
            // and later sent by Update.
            if (bSet)
            {
                Flags |= (int)flag;
            }
            else
            {
                // Clears only the given bit and leaves every other bit of Flags as it was.
                Flags &= (~(int)flag);
            }
        }

        public int Register()
        {
            try
            {
                // Sends the full record and the encoded password; the response body is the ID the
                // server assigned.
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/registerserver");
                RegisterMailServerArgs args = new RegisterMailServerArgs
                {
                    MailServer = m_MailServer,
                    EncodedPass = WebUtils.EasyEncode(m_Password)
                };
                using (HttpWebResponse webResponse = WebUtils.SendRequest("POST", builder.Uri, args))
                {
                    // The new ID must be stored here, because Unregister, Update, the test methods
                    // and the ACE methods all address the server by this ID.
                    m_MailServer.ID = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // The server now holds every field, so nothing is left pending for Update.
                    m_Dirty = 0;
                    // Returns 0 on every path that reaches this point; failures surface only as
                    // converted exceptions.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int RegisterWithACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // Unwraps each AccessControlEntry to its service form, keeping the list order. A
                // null list fails at aces.Count inside the try block and is converted like any
                // other error.
                Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry[] ls_aces = new Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; i++)
                {
                    ls_aces[i] = aces[i].ACE;
                }
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/registerserverwithaces");
                RegisterMailServerWithACEsArgs args = new RegisterMailServerWithACEsArgs
                {
                    MailServer = m_MailServer,
                    EncodedPass = WebUtils.EasyEncode(m_Password),
                    ACEs = ls_aces
                };
                using (HttpWebResponse webResponse = WebUtils.SendRequest("POST", builder.Uri, args))
                {
                    // Same handling as Register: the stored ID is replaced and the change mask is
                    // cleared.
                    m_MailServer.ID = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    m_Dirty = 0;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int Unregister()
        {
            try
            {
                NameValueCollection args = new NameValueCollection();
                // The ID goes in the query string and the DELETE request has no body.
                args["id"] = m_MailServer.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/unregisterserver", args);
                using (HttpWebResponse webResponse = WebUtils.SendRequest("DELETE", builder.Uri, null))
                {
                    // Returns 0 for a success status code and -1 otherwise. The local ID and the
                    // change mask are left as they are.
                    return WebUtils.IsSuccessStatusCode(webResponse.StatusCode) ? 0 : -1;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int Update()
        {
            try
            {
                // Always carries the ID. Each other field is filled only when its bit is set in
                // m_Dirty, so fields that were not changed are left unset in the payload.
                MailServerUpdateHelper serverHelper = new MailServerUpdateHelper
                {
                    ID = m_MailServer.ID
                };
                // Example: setting Name and then Port gives m_Dirty = 1 | 4 = 5, so only Name and
                // Port are copied into the helper.
                if ((m_Dirty & ChangeFlags.Name) != 0)
                {
                    serverHelper.Name = m_MailServer.Name;
                }
                if ((m_Dirty & ChangeFlags.Host) != 0)
                {
                    serverHelper.Host = m_MailServer.Host;
                }
                if ((m_Dirty & ChangeFlags.Port) != 0)
                {
                    serverHelper.Port = m_MailServer.Port;
                }
                if ((m_Dirty & ChangeFlags.Flags) != 0)
                {
                    serverHelper.Flags = m_MailServer.Flags;
                }
                if ((m_Dirty & ChangeFlags.Username) != 0)
                {
                    serverHelper.Username = m_MailServer.Username;
                }
                // The password is copied from m_Password as it stands, with no EasyEncode step,
                // unlike the register calls.
                if ((m_Dirty & ChangeFlags.Password) != 0)
                {
                    serverHelper.Password = m_Password;
                }
                if ((m_Dirty & ChangeFlags.Sender) != 0)
                {
                    serverHelper.Sender = m_MailServer.Sender;
                }

                NameValueCollection qsParams = new NameValueCollection();
                qsParams["id"] = m_MailServer.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/updateserver", qsParams);
                using (HttpWebResponse webResponse = WebUtils.SendRequest("PUT", builder.Uri, serverHelper))
                {
                    int ret = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // The mask is cleared only after the response is read. If the request throws,
                    // the bits stay set and the next Update sends the same fields again.
                    m_Dirty = 0;
                    // Returns whatever integer the server sent back, not a fixed 0.
                    return ret;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int Test(string sender, string recipient, string subject, string text)
        {
            throw new NotSupportedException();
        }

        public int TestExisting(string recipient, string subject, string text)
        {
            try
            {
                // Tests the copy stored on the server under this ID, so local changes not yet sent
                // by Update do not take part.
                TestExistingMailServerArgs args = new TestExistingMailServerArgs
                {
                    ID = m_MailServer.ID,
                    Recepient = recipient,
                    Subject = subject,
                    Text = text
                };
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/testExistingServer");
                using (HttpWebResponse webResponse = WebUtils.SendRequest("POST", builder.Uri, args))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int TestEx(string password, string sender, string recipient, string subject, string text)
        {
            throw new System.NotSupportedException();
        }

        public int TestForthcoming(string password, string recipient, string subject, string text)
        {
            try
            {
                // Sends the current local record, including unsaved edits, with the password given
                // here rather than m_Password. Nothing is stored and the change mask is not
                // touched.
                TestForthcomingMailServerArgs args = new TestForthcomingMailServerArgs() {
                    MailServer = m_MailServer,
                    EncodedPassword = WebUtils.EasyEncode(password),
                    Recipient = recipient,
                    Subject = subject,
                    Text = text
                };
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/testForthcomingServer");
                using (HttpWebResponse webResponse = WebUtils.SendRequest("POST", builder.Uri, args))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection args = new NameValueCollection();
                args["id"] = m_MailServer.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/lookupmailserveraces", args);
                using (HttpWebResponse webResponse = WebUtils.SendRequest("GET", builder.Uri, null))
                {
                    // The server returns service-level entries, and each one is wrapped in a new
                    // AccessControlEntry in the same order.
                    var response = WebUtils.DeserializeFromStream<List<Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry>>(webResponse.GetResponseStream());
                    List<AccessControlEntry> ret = new List<AccessControlEntry>();
                    foreach (Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry ace in response)
                    {
                        ret.Add(new AccessControlEntry(ace));
                    }
                    return ret;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // Unwraps the entries in list order, as RegisterWithACEs does, before sending them
                // as the PUT body.
                Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry[] ls_aces = new Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; i++)
                {
                    ls_aces[i] = aces[i].ACE;
                }
                NameValueCollection args = new NameValueCollection();
                args["id"] = m_MailServer.ID.ToString();
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/setmailserveraces", args);
                using (HttpWebResponse webResponse = WebUtils.SendRequest("PUT", builder.Uri, ls_aces))
                {
                    // Returns the integer result from the server unchanged.
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Each member is a distinct power of two, so they can be combined with | in m_Dirty and
        /// tested one at a time with &amp;.
        /// </summary>
        enum ChangeFlags
        {
            Name = 1,
            Host = 2,
            Port = 4,
            Flags = 8,
            Username = 16,
            Password = 32,
            Sender = 64
        }

        /// <summary>
        /// Request body for registerserver: the full record plus the encoded password.
        /// </summary>
        class RegisterMailServerArgs
        {
            public Obnevio.LicenseManager.LMO.LicenseManagerService.MailServer MailServer { get; set; }
            public string EncodedPass { get; set; }
        }

        /// <summary>
        /// Request body for registerserverwithaces, which adds the unwrapped access entries to the
        /// fields that Register sends.
        /// </summary>
        class RegisterMailServerWithACEsArgs
        {
            public Obnevio.LicenseManager.LMO.LicenseManagerService.MailServer MailServer { get; set; }
            public string EncodedPass { get; set; }
            public Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry[] ACEs { get; set; }
        }
    }
}
