/*
 * Client-side wrapper for a mail notification template stored by the license manager, reached over
 * HTTP at /lflicmgr/mailnotification URLs built by the owning Database. Property setters change a
 * local service template object and record the changed fields in a bit set. Register or
 * RegisterWithACEs sends the whole template and stores the ID the server returns, while Update
 * sends only the changed fields for that ID. Unregister, GetACEs and SetACEs act on the stored ID,
 * which a template made by Create gets only from one of the Register methods. Request failures are
 * rethrown after conversion by Utils.ConvertLMException.
 */
using System;
using System.Collections.Generic;

using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    public class MailNotificationTemplate
    {
        public Database Database { get { return m_Database; } }
        public int ID { get { return m_Template.ID; } }
        public string Name { get { return m_Template.Name; }
            // Each setter marks its field dirty so that Update sends it; the Register methods and
            // Update clear the marks once a response is read.
            set { m_Template.Name = value; m_Dirty |= ChangeFlags.Name; } }
        public string Subject { get { return m_Template.Subject; }
            set { m_Template.Subject = value; m_Dirty |= ChangeFlags.Subject;} }
        public string Text { get { return m_Template.Text; }
            set { m_Template.Text = value; m_Dirty |= ChangeFlags.Text; } }

        /// <summary>
        /// Starts from a new service template with no dirty flags; Create uses this for a template
        /// that is not yet on the server.
        /// </summary>
        internal MailNotificationTemplate(Database database)
        {
            m_Database = database;
            m_Template = new LicenseManagerService.MailNotificationTemplate();
        }

        internal MailNotificationTemplate(Database database, 
            LicenseManagerService.MailNotificationTemplate template)
        {
            m_Database = database;
            m_Template = template;
        }

        private Database m_Database;
        private LicenseManagerService.MailNotificationTemplate m_Template;
        /// <summary>
        /// Bit set of ChangeFlags for the fields set since the last Register, RegisterWithACEs or
        /// Update.
        /// </summary>
        private ChangeFlags m_Dirty;

        private enum ChangeFlags
        {
            Name = 0x01,
            Subject = 0x02,
            Text = 0x04,
            Sender = 0x08,
        }

        public static MailNotificationTemplate Create(Database database)
        {
            return new MailNotificationTemplate(database);
        }

        /// <summary>
        /// Posts the whole template, including unchanged fields, then takes the Int32 in the
        /// response body as the new ID. Returns 0 on success; failures arrive as converted
        /// exceptions, not as return codes.
        /// </summary>
        public int Register()
        {
            try
            {
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/registertemplate", null, true);

                using (var response = WebUtils.SendRequest("POST",
                    builder.Uri,
                    m_Template))
                {
                    m_Template.ID = WebUtils.DeserializeFromStream<Int32>(response.GetResponseStream());
                    m_Dirty = 0;

                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Request body for RegisterWithACEs, so the template and its ACEs travel in one POST.
        /// </summary>
        private class RegisterTemplateWithACEsArgs
        {
            public LicenseManagerService.MailNotificationTemplate Template { get; set; }
            public LicenseManagerService.AccessControlEntry[] ACEs { get; set; }
        }

        public int RegisterWithACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // Each wrapper is unwrapped to the service-level entry it carries; an empty list
                // sends an empty array.
                LicenseManagerService.AccessControlEntry[] _aces = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; ++i)
                {
                    _aces[i] = aces[i].ACE;
                }

                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/registertemplatewithaces", null, true);

                RegisterTemplateWithACEsArgs args = new RegisterTemplateWithACEsArgs()
                {
                    Template = m_Template,
                    ACEs = _aces
                };

                using (var response = WebUtils.SendRequest("POST",
                    builder.Uri,
                    args))
                {
                    m_Template.ID = WebUtils.DeserializeFromStream<Int32>(response.GetResponseStream());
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
                var args = new System.Collections.Specialized.NameValueCollection();
                args["id"] = m_Template.ID.ToString();

                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/unregistertemplate", args, true);

                using (var response = WebUtils.SendRequest("DELETE",
                    builder.Uri,
                    null))
                {
                    // A response with a non-success status code is reported as -1 rather than as
                    // an exception.
                    if (WebUtils.IsSuccessStatusCode(response.StatusCode) == false)
                        return -1;

                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Sends the ID plus only the dirty fields; clean fields are left unset in the helper. A
        /// dirty field that is null is sent as an empty string, so a field that was cleared still
        /// sends a value. Returns the server's Int32 result.
        /// </summary>
        public int Update()
        {
            try
            {
                MailNotificationTemplateUpdateHelper updater = new MailNotificationTemplateUpdateHelper();

                updater.ID = m_Template.ID;

                if ((m_Dirty & ChangeFlags.Name) != 0)
                    updater.Name = m_Template.Name ?? "";

                if ((m_Dirty & ChangeFlags.Subject) != 0)
                    updater.Subject = m_Template.Subject ?? "";

                if ((m_Dirty & ChangeFlags.Text) != 0)
                    updater.Text = m_Template.Text ?? "";

                var args = new System.Collections.Specialized.NameValueCollection();
                args["id"] = m_Template.ID.ToString();

                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/updatetemplate", args, true);

                using (var response = WebUtils.SendRequest("PUT",
                    builder.Uri,
                    updater))
                {
                    var result = WebUtils.DeserializeFromStream<Int32>(response.GetResponseStream());
                    // The dirty marks are cleared only after the response is read; if the request
                    // throws, they stay set so that a later Update resends them.
                    m_Dirty = 0;

                    return result;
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
                var args = new System.Collections.Specialized.NameValueCollection();
                args["id"] = m_Template.ID.ToString();

                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/lookuptemplateaces", args, true);
                
                using (var response = WebUtils.SendRequest("GET",
                    builder.Uri,
                    null))
                {
                    List<LicenseManagerService.AccessControlEntry> aces =
                        WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(response.GetResponseStream());

                    // wrap the ACEs
                    List<AccessControlEntry> ACEs = new List<AccessControlEntry>();

                    // Each service entry is wrapped in the public AccessControlEntry type; an
                    // empty server list yields an empty list.
                    foreach (LicenseManagerService.AccessControlEntry ace in aces)
                    {
                        ACEs.Add(new AccessControlEntry(ace));
                    }

                    return ACEs;
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Sends the given list, unwrapped to service-level entries, as the template's ACEs and
        /// returns the server's Int32 result.
        /// </summary>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                LicenseManagerService.AccessControlEntry[] _aces = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; ++i)
                {
                    _aces[i] = aces[i].ACE;
                }

                var args = new System.Collections.Specialized.NameValueCollection();
                args["id"] = m_Template.ID.ToString();

                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/mailnotification/settemplateaces", args, true);

                using (var response = WebUtils.SendRequest("PUT",
                    builder.Uri,
                    _aces))
                {
                    return WebUtils.DeserializeFromStream<Int32>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }
    }

    /// <summary>
    /// Request body that names a mail server by ID, plus a test message's Recepient, Subject and
    /// Text.
    /// </summary>
    internal class TestExistingMailServerArgs
    {
        public int ID { get; set; }
        public string Recepient { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Request body that carries a full mail server definition and its encoded password, plus the
    /// test message fields.
    /// </summary>
    internal class TestForthcomingMailServerArgs
    {
        public LicenseManagerService.MailServer MailServer { get; set; }
        public string EncodedPassword { get; set; }
        public string Recipient { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }
}
