using Obnevio.LicenseManager.CrossDomainObject;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using LMS = Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// <para>A class for managing claim definitions.</para>
    /// <para>Once a claim definition is registered, it could be used to populate data into personal cloud.</para>
    /// </summary>
    public class ClaimDefinition
    {
        /// <summary>
        /// ID above zero marks a registered definition; DataType and URI are then locked.
        /// </summary>
        private Database m_Database;
        private LMS.ClaimDefinition m_Definition;

        /// <summary>
        /// Gets the ID of the claim definition. The ID will be assigned by the License Manager server after it is registered.
        /// </summary>
        public int ID
        {
            get { return m_Definition.ID; }
        }

        /// <summary>
        /// <para>Defines the data type associated with this claim definition.</para>
        /// <para>The data type could not be modified after the claim definition has been registered.</para>
        /// </summary>
        public AttributeValueType DataType
        {
            get { return (AttributeValueType)m_Definition.DataType; }
            set
            {
                // Raised only after Register has stored a positive server ID; an ID of zero or
                // below still allows changes.
                if (m_Definition.ID > 0)
                {
                    throw new InvalidOperationException();
                }

                m_Definition.DataType = (int)value;
            }
        }

        /// <summary>
        /// <para>Gets and sets the URI of this claim definition.</para>
        /// <para>The URI could not be modified after the claim definition has been registered.</para>
        /// </summary>
        public string URI
        {
            get { return m_Definition.URI; }
            set
            {
                if (m_Definition.ID > 0)
                {
                    throw new InvalidOperationException();
                }

                m_Definition.URI = value;
            }
        }
        
	    // Constructors
        internal ClaimDefinition(Database database)
        {
            m_Database = database;
            m_Definition = new LMS.ClaimDefinition();
        }

        /// <summary>
        /// Wraps a definition already returned by the server without copying it.
        /// </summary>
        internal ClaimDefinition(Database database, LMS.ClaimDefinition definition)
        {
            m_Database = database;
            m_Definition = definition;
        }

        /// <summary>
        /// Create a new instance of ClaimDefinition class.
        /// </summary>
        /// <param name="database">A Database object that represents the License Manager to be connected to.</param>
        /// <returns>A new instance of the ClaimDefinition class.</returns>
        public static ClaimDefinition Create(Database database)
        {
            return new ClaimDefinition(database);
        }

        // Methods
        /// <summary>
        /// Register the claim definition to populate and extend data in personal cloud.
        /// The value returned by the server is stored in the ID property.
        /// </summary>
        /// <returns>
        /// <para>0 = Success.</para>
        /// </returns>
        public int Register()
        {
            try
            {
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/registerClaimDefinition", null, true);
                using (var response = WebUtils.SendRequest("POST", uriBuilder.Uri, m_Definition, null))
                {
                    // Storing the ID here is what locks DataType and URI afterwards.
                    m_Definition.ID = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return 0;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
        

        /// <summary>
        /// Unregister the claim definition by specifying the claim URI.
        /// </summary>
        /// <returns>
        /// <para>0 = Success.</para>
        /// <para>-1 = Errors occurred while manipulating system, e.g. Database not initialized correctly.</para>
        /// </returns>
        public int Unregister()
        {
            // The claim is found by its URI in the query string, so URI must be set before this
            // call.
            try
            {
                NameValueCollection queryParameters = new NameValueCollection();
                queryParameters["uri"] = m_Definition.URI;

                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/unregisterClaimDefinition", queryParameters, true);
                // The definition is also sent as the body, though the query string already names
                // the claim.
                using (var response = WebUtils.SendRequest("DELETE", uriBuilder.Uri, m_Definition, null))
                {
                    // A non-success status returns -1 unless the request call itself has already
                    // thrown.
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                    {
                        return -1;
                    }

                    return 0;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Retrieve ACEs of a specified claim definition that determine who is able to set claim's value.
        /// </summary>
        /// <returns>A List of ACE.</returns>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                NameValueCollection queryParameters = new NameValueCollection();
                queryParameters["uri"] = m_Definition.URI;

                // GET sends no body; the claim is named only by its uri parameter.
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/lookupClaimDefinitionACEs", queryParameters, true);
                using (var response = WebUtils.SendRequest("GET", uriBuilder.Uri, null, null))
                {
                    var aceList = WebUtils.DeserializeFromStream<List<LMS.AccessControlEntry>>(response.GetResponseStream());

                    List<AccessControlEntry> acl = new List<AccessControlEntry>();
                    // A null list from the server would make this loop throw, and the error would
                    // be converted below.
                    foreach (var ace in aceList)
                    {
                        acl.Add(new AccessControlEntry(ace));
                    }

                    return acl;
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }

        /// <summary>
        /// Sets a list of ACEs of a specified claim definition.
        /// No inheritance is allowed for a claim definition. Call SetInheritACL if inheritance is enabled accidentally.
        /// </summary>
        /// <param name="aces">
        /// A list of access control entry objects.
        /// It will replace all existing ACEs.
        /// To reduce network round trip, do not mix the following operations together:
        /// - Adding or removing ACEs
        /// - Modifying ACE permissions
        /// - Changing ACE inheritable attribute
        /// </param>
        /// <returns>
        /// <para>0 = Success.</para>
        /// <para>-1 = Invalid URI format.</para>
        /// <para>-4100 = SID does not exist in system domain</para>
        /// <para>-2054 = Invalid ACE, Inheritable ACE is not allowed on this claim.</para>
        /// <para>-4101 = Failed due to invalid privilege set, unable to find privilege key</para>
        /// <para>-4103 = Invalid privilege value</para>
        /// </returns>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                // Passing a null list throws here before any request is sent; an empty list sends
                // an empty array, which replaces all ACEs with none.
                LMS.AccessControlEntry[] acl = new LMS.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; i++)
                {
                    acl[i] = aces[i].ACE;
                }

                NameValueCollection queryParameters = new NameValueCollection();
                queryParameters["uri"] = m_Definition.URI;
                UriBuilder uriBuilder = m_Database.GetUriBuilder("/lflicmgr/propertydefinition/setClaimDefinitionACEs", queryParameters, true);
                using (var response = WebUtils.SendRequest("PUT", uriBuilder.Uri, acl, null))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (Exception e)
            {
                throw Utils.ConvertLMException(e);
            }
        }
    }
}
