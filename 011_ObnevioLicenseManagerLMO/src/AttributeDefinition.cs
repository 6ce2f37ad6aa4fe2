using System;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// An attribute definition defines an attribute on access control lists, containers
    /// and trustees.
    /// </summary>
    public class AttributeDefinition
    {
        private Database m_Database;
        private LicenseManagerService.AttributeDefinition m_Definition;

        /// <summary>
        /// Create an attribute value on a specific database
        /// </summary>
        /// <param name="database">the database to register this attribute on</param>
        /// <returns>attribute value</returns>
        internal AttributeDefinition(Database database)
        {
            m_Database = database;
            m_Definition = new LicenseManagerService.AttributeDefinition();
        }

        /// <summary>
        /// Create an attribute value on a specific database
        /// </summary>
        /// <param name="database">the database to register this attribute on</param>
        /// <param name="definition">the attribute definition to base this attribute definition on</param>
        /// <returns>attribute value</returns>
        internal AttributeDefinition(Database database, LicenseManagerService.AttributeDefinition definition)
        {
            m_Database = database;
            m_Definition = definition;
        }

        /// <summary>
        /// Create an attribute value on a specific database
        /// </summary>
        /// <param name="database">the database to register this attribute on</param>
        /// <returns>new attribute value</returns>
        public static AttributeDefinition Create(Database database)
        {
            return new AttributeDefinition(database);
        }

        /// <summary>
        /// The database ID of this attribute definition
        /// </summary>
        public int ID
        {
            get { return m_Definition.ID; }
        }

        /// <summary>
        /// The data type of this attribute definition
        /// </summary>
        public AttributeValueType DataType
        {
            // The stored int is cast without a range check, so an unknown number comes back as an
            // undefined AttributeValueType value.
            get { return (AttributeValueType)m_Definition.DataType; }
            set
            {   
                // DataType and URI are fixed once ID is positive, so set them before Register.
                if (m_Definition.ID > 0)
                    throw new InvalidOperationException();
                m_Definition.DataType = (int)value;
            }
        }

        /// <summary>
        /// The URI of this attribute definition
        /// </summary>
        public string URI
        {
            get { return m_Definition.URI; }
            set
            {   
                if (m_Definition.ID > 0)
                    throw new InvalidOperationException();
                m_Definition.URI = value;
            }
        }

        /// <summary>
        /// Register this attribute definition on a specific database in the trustee management database
        /// <br />
        /// <br /><b>Requried rights: Core - Management, Admin, and License management</b>
        /// </summary>
        /// <returns>the result code for this action</returns>
        public int Register()
        {
            try
            {
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/registerTrusteeAttributeDefinition", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", builder.Uri, m_Definition, null))
                {
                    // response will be the new id
                    m_Definition.ID = WebUtils.DeserializeFromStream<int>(
                        response.GetResponseStream());
                    
                    // Always 0 on return; failures arrive as exceptions passed through
                    // Utils.ConvertLMException.
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Unregister the attribute definition from a specific database
        /// <br />
        /// <br /><b>Requried rights: Core - Management, Admin, and License management</b>
        /// </summary>
        /// <returns>the result code for this action</returns>
        public int Unregister()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                // Unregister, GetACEs and SetACEs identify the definition by URI, not by ID. URI
                // must therefore be set, and these calls do not check for a positive ID.
                p["uri"] = m_Definition.URI;
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/unregisterTrusteeAttributeDefinition", p, true);
                // The definition is also sent as the DELETE body. A non-success status that
                // reaches here gives -1 instead of an exception.
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", builder.Uri, m_Definition, null))
                {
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
        /// Retrieves the ACEs associated with this attribute definition
        /// </summary>
        /// <returns>A list of ACEs</returns>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection p = new NameValueCollection();
                p["uri"] = m_Definition.URI;
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/lookupTrusteeAttributeDefinitionACEs", p, true);
                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri, null, null))
                {
                    List<LicenseManagerService.AccessControlEntry> ACEs = WebUtils.DeserializeFromStream<List<LicenseManagerService.AccessControlEntry>>(
                        response.GetResponseStream());
                    List<AccessControlEntry> aceList = new List<AccessControlEntry>();
                    // Each returned entry is wrapped in the public AccessControlEntry type.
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
        /// Set the ACEs associated with this attribute definition
        /// </summary>
        /// <param name="aces">A list of ACEs</param>
        /// <returns>Result of this method</returns>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // aces must not be null. An empty list sends an empty array, and entry order is
                // kept.
                LicenseManagerService.AccessControlEntry[] aceArray = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; ++i)
                    aceArray[i] = aces[i].ACE;

                NameValueCollection p = new NameValueCollection();
                p["uri"] = m_Definition.URI;
                UriBuilder builder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/setTrusteeAttributeDefinitionACEs", p, true);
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
    }
}
