/*
 * Defines string constants naming data fields of License Manager database tables. The class holds
 * no state and has only these constants.
 */
namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Data fields of various tables in the License Manager database.
    /// </summary>
    public class SqlQueryField
    {
        /// <summary>
        /// Being const, these values are copied into calling assemblies at compile time, so
        /// changing one requires rebuilding those callers.
        /// </summary>
        public const string Name = "name";
        public const string ID = "id";
        public const string SID = "sid";
        public const string Uuid = "uuid";
        public const string Host = "host";
        public const string UserLicense = "user_license";
        public const string ObjectSID = "object_sid";
        public const string URI = "uri";
        public const string MACAddress = "mac_address";
        public const string ConfigValue = "config_value";
        public const string ContainerID = "container_id";
        public const string ProviderID = "provider_id";
        public const string NamespaceID = "namespace_id";
        public const string Type = "type";
    }
}
