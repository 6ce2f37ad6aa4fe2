/*
 * Serializable server profile: name, id, schema type, TLS flag, base distinguished name, server
 * name, user name, password, unique attribute and a privilege flag.
 */
using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebServerProfile
    {        
        public String Name;
        public int ID;
        public WebLdapSchemaType SchemaType;
        public bool IsUsingTls;
        public string DistinguishedNameBase;
        public string ServerName;
        public string LfsUsername;
        public string Password;
        public string UniqueAttribute;
        public bool HasPrivilege_Trustee;
    }
}
