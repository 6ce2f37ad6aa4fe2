/*
 * Builds lookup tables that turn the numeric values of several enums into display text from
 * StringTable, each keyed by the enum's integer value written as a decimal string. Each public
 * method walks every value of one enum, picks a resource key through an if-chain or switch, and
 * stores the looked-up text. Values the chain does not name fall back to a generic key, which is
 * usually MANAGEMENT_UNKNOWN. Feature rights and privileges produce nested dictionaries holding
 * Name, Description and sometimes PropertyName instead of a single string. A few texts depend on
 * OperationMode.Mode, which is read on every call, and every call builds a fresh dictionary, so
 * nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Enumerations abstraction for Javascript
    /// </summary>
    public class ManagementDataFormatHelper
    {
        /// <summary>
        /// Gets a dictionary containing a string for each operation.
        /// </summary>
        /// <returns>Dictionary of strings keyed by operation value</returns>
        public static Dictionary<string, string> GetLongOperationType()
        {
            // A new dictionary is created on each call, so the caller owns the result and may
            // change it without affecting later calls.
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            // Enum.GetValues yields every defined member, including any names that share one
            // number; such aliases map to the same key, and the later write replaces the earlier
            // one.
            foreach (WebOperationType operationType in Enum.GetValues(typeof(WebOperationType)))
            {
                // Set on every branch of the chain below, including the final else, so it is
                // always assigned before the lookup.
                string resourceKey;
                // Each member is matched one by one. SystemDeleteFiles reuses the
                // MANAGEMENT_DELETING_ENTRIES text of EntryDelete. Any member not named in the
                // chain ends in the final else and shows the same text as Multiple rather than an
                // unknown label.
                if (operationType == WebOperationType.Multiple) resourceKey = "MANAGEMENT_MULTIPLE";
                else if (operationType == WebOperationType.None) resourceKey = "MANAGEMENT_NONE";
                else if (operationType == WebOperationType.LdapQueryAll) resourceKey = "MANAGEMENT_QUERYING_LDAP";
                else if (operationType == WebOperationType.LdapQueryChildren) resourceKey = "MANAGEMENT_QUERYING_LDAP_FOR_CHILDREN";
                else if (operationType == WebOperationType.Search) resourceKey = "MANAGEMENT_SEARCHING";
                else if (operationType == WebOperationType.LfQuery) resourceKey = "MANAGEMENT_PERFORMING_LFQL_QUERY";
                else if (operationType == WebOperationType.VolumeExport) resourceKey = "MANAGEMENT_EXPORTING_VOLUME";
                else if (operationType == WebOperationType.VolumeImport) resourceKey = "MANAGEMENT_IMPORTING_VOLUME";
                else if (operationType == WebOperationType.VolumeUpdate) resourceKey = "MANAGEMENT_UPDATING_VOLUME";
                else if (operationType == WebOperationType.BriefcaseExport) resourceKey = "MANAGEMENT_EXPORTING_BRIEFCASE";
                else if (operationType == WebOperationType.BriefcaseImport) resourceKey = "MANAGEMENT_IMPORTING_BRIEFCASE";
                else if (operationType == WebOperationType.EntryCopy) resourceKey = "MANAGEMENT_COPYING_ENTRIES";
                else if (operationType == WebOperationType.EntryDelete) resourceKey = "MANAGEMENT_DELETING_ENTRIES";
                else if (operationType == WebOperationType.EntryMigrate) resourceKey = "MANAGEMENT_MIGRATING_ENTRIES";
                else if (operationType == WebOperationType.EntryRestore) resourceKey = "MANAGEMENT_RESTORING_ENTRIES";
                else if (operationType == WebOperationType.SystemPurgeRecycleBin) resourceKey = "MANAGEMENT_PURGING_ENTRIES";
                else if (operationType == WebOperationType.SystemRemoveExpiredLocks) resourceKey = "MANAGEMENT_REMOVING_EXPIRED_LOCKS";
                else if (operationType == WebOperationType.SystemDeleteFiles) resourceKey = "MANAGEMENT_DELETING_ENTRIES";
                else if (operationType == WebOperationType.SystemGenerateThumbnails) resourceKey = "MANAGEMENT_GENERATEING_THUMBNAILS";
                else if (operationType == WebOperationType.SystemSendEmails) resourceKey = "MANAGEMENT_SENDING_EMAILS";
                else if (operationType == WebOperationType.VolumeVerifyChecksums) resourceKey = "MANAGEMENT_VERIFYING_CHECKSUMS";
                else resourceKey = "MANAGEMENT_MULTIPLE";

                // The key is the member's integer value, so a member whose value is 3 is stored
                // under "3". The indexer is used rather than Add, so a repeated key overwrites the
                // entry instead of throwing.
                retVal[((int)operationType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a dictionary containing a string for each license type.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetLicenseType()
        {
            // Follows the same pattern as GetLongOperationType, but a switch chooses the resource
            // key.
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            foreach (WebLicenseType licenseType in Enum.GetValues(typeof(WebLicenseType)))
            {
                string resourceKey;
                // Only ReadOnly and FullUser have their own text. Every other license value,
                // whatever its number, is labelled with MANAGEMENT_UNKNOWN.
                switch (licenseType)
                {
                    case WebLicenseType.ReadOnly:
                        resourceKey = "MANAGEMENT_RETRIEVAL_USER";
                        break;
                    case WebLicenseType.FullUser:
                        resourceKey = "MANAGEMENT_FULL_FEATURED_USER";
                        break;
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }

                // Keyed by the integer value as a string, in the same way as the other tables, so
                // a client can look up the text directly with the number it already holds.
                retVal[((int)licenseType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a dictionary containing a string for each authentication type.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetAuthenticationTypeStrings()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            // Every defined authentication value gets an entry, including NoSet.
            foreach (WebAuthenticationType authenticationType in Enum.GetValues(typeof(WebAuthenticationType)))
            {
                string resourceKey;
                switch (authenticationType)
                {
                    case WebAuthenticationType.Trust:
                        resourceKey = "MANAGEMENT_TRUST";
                        break;
                    case WebAuthenticationType.Deny:
                        resourceKey = "MANAGEMENT_DENY";
                        break;
                    case WebAuthenticationType.Inherit:
                        resourceKey = "MANAGEMENT_INHERIT";
                        break;
                    // The default label is stacked on the NoSet case. Any authentication value not
                    // listed therefore reads as MANAGEMENT_NOT_SET rather than MANAGEMENT_UNKNOWN,
                    // unlike the other tables in this class.
                    default:
                    case WebAuthenticationType.NoSet:
                        resourceKey = "MANAGEMENT_NOT_SET";
                        break;
                }

                // Keyed by the integer value as a string, in the same way as the other tables.
                retVal[((int)authenticationType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }
        /// <summary>
        /// Gets a dictionary containing a string for each trustee type.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetTrusteeType()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            // Produces short source labels. GetTrusteeFullType, below, distinguishes users from
            // groups for the same enum.
            foreach (WebTrusteeType trusteeType in Enum.GetValues(typeof(WebTrusteeType)))
            {
                string resourceKey;
                // The user and group of each source share one label, so the four pairs give four
                // distinct texts. ObnevioUser and ObnevioGroup map to REPOSITORY, while LfdsUser
                // and LfdsGroup map to OBNEVIO.
                switch (trusteeType)
                {
                    case WebTrusteeType.ObnevioUser:
                    case WebTrusteeType.ObnevioGroup:
                        resourceKey = "REPOSITORY";
                        break;
                    case WebTrusteeType.WindowsUser:
                    case WebTrusteeType.WindowsGroup:
                        resourceKey = "WINDOWS";
                        break;
                    case WebTrusteeType.LdapUser:
                    case WebTrusteeType.LdapGroup:
                        resourceKey = "LDAP";
                        break;
                    case WebTrusteeType.LfdsUser:
                    case WebTrusteeType.LfdsGroup:
                        resourceKey = "OBNEVIO";
                        break;
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }
                // Keyed by the integer value as a string, so the keys match those of
                // GetTrusteeFullType for the same trustee value.
                retVal[((int)trusteeType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a dictionary containing a full description for each trustee type.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetTrusteeFullType()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            // Walks the same enum as GetTrusteeType, but gives each of the eight named members its
            // own user or group text.
            foreach (WebTrusteeType trusteeType in Enum.GetValues(typeof(WebTrusteeType)))
            {
                string resourceKey;
                switch (trusteeType)
                {
                    case WebTrusteeType.ObnevioUser:
                        resourceKey = "REPOSITORY_USER";
                        break;
                    case WebTrusteeType.ObnevioGroup:
                        resourceKey = "REPOSITORY_GROUP";
                        break;
                    case WebTrusteeType.WindowsUser:
                        resourceKey = "WINDOWS_USER";
                        break;
                    case WebTrusteeType.WindowsGroup:
                        resourceKey = "WINDOWS_GROUP";
                        break;
                    case WebTrusteeType.LdapUser:
                        resourceKey = "LDAP_USER";
                        break;
                    case WebTrusteeType.LdapGroup:
                        resourceKey = "LDAP_GROUP";
                        break;
                    case WebTrusteeType.LfdsUser:
                        resourceKey = "OBNEVIO_USER";
                        break;
                    case WebTrusteeType.LfdsGroup:
                        resourceKey = "OBNEVIO_GROUP";
                        break;
                    // Trustee values not named above are labelled with MANAGEMENT_UNKNOWN.
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }
                retVal[((int)trusteeType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a dictionary containing a string for each named user status.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetNamedUserStatus()
        {
            // Maps each NamedUserStatus value to a short status label.
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            foreach (NamedUserStatus status in Enum.GetValues(typeof(NamedUserStatus)))
            {
                string resourceKey;
                // The Read status uses the RETRIEVAL key rather than a key named after the member.
                // Values not listed fall to MANAGEMENT_UNKNOWN.
                switch (status)
                {
                    case NamedUserStatus.None:
                        resourceKey = "NONE";
                        break;
                    case NamedUserStatus.Read:
                        resourceKey = "RETRIEVAL";
                        break;
                    case NamedUserStatus.Full:
                        resourceKey = "FULL";
                        break;
                    case NamedUserStatus.Restricted:
                        resourceKey = "RESTRICTED";
                        break;
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }
                retVal[((int)status).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Maps each NamedUsersDevicesType value to a label. LFNamedUser reads as
        /// REPOSITORY_NAMED_USER, NamedUser as DIRECTORY_NAMED_USER, and NamedDevice as
        /// NAMED_DEVICE. Anything else is MANAGEMENT_UNKNOWN. Entries are keyed by the integer
        /// value as a string, like the other tables.
        /// </summary>
        public static Dictionary<string, string> GetNamedUsersDevicesType()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            foreach (NamedUsersDevicesType devicesType in Enum.GetValues(typeof(NamedUsersDevicesType)))
            {
                string resourceKey;
                switch (devicesType)
                {
                    case NamedUsersDevicesType.LFNamedUser:
                        resourceKey = "REPOSITORY_NAMED_USER";
                        break;
                    case NamedUsersDevicesType.NamedUser:
                        resourceKey = "DIRECTORY_NAMED_USER";
                        break;
                    case NamedUsersDevicesType.NamedDevice:
                        resourceKey = "NAMED_DEVICE";
                        break;
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }
                retVal[((int)devicesType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }
        /// <summary>
        /// Gets a dictionary containing a string for each LDAP schema type.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetLdapSchemaType()
        {
            // Maps each LDAP schema type to a label. Generic, ActiveDirectory and NovellEDirectory
            // have their own keys, and any other value is unknown.
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            foreach (WebLdapSchemaType schemaType in Enum.GetValues(typeof(WebLdapSchemaType)))
            {
                string resourceKey;
                switch (schemaType)
                {
                    case WebLdapSchemaType.Generic:
                        resourceKey = "GENERIC";
                        break;
                    case WebLdapSchemaType.ActiveDirectory:
                        resourceKey = "ACTIVE_DIRECTORY";
                        break;
                    case WebLdapSchemaType.NovellEDirectory:
                        // The resource key is spelled NOVEL_E_DIRECTORY. A renamed key would have
                        // to match the entry in the string table exactly.
                        resourceKey = "NOVEL_E_DIRECTORY";
                        break;
                    default:
                        resourceKey = "MANAGEMENT_UNKNOWN";
                        break;
                }
                retVal[((int)schemaType).ToString()] = StringTable.GetString(resourceKey);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a dictionary containing a name and description for each feature right.
        /// </summary>
        /// <returns>Dictionary of name and description entries keyed by feature right value</returns>
        public static Dictionary<string, Dictionary<string, string>> GetFeatureRights()
        {
            // The outer key is the feature right's integer value as a string. Each value is an
            // inner dictionary that holds at least Name and Description.
            Dictionary<string, Dictionary<string, string>> retVal = new Dictionary<string, Dictionary<string, string>>();

            foreach (WebFeatureRights featureRight in Enum.GetValues(typeof(WebFeatureRights)))
            {
                // A new inner dictionary is created for each feature right, so entries never share
                // or overwrite each other's text.
                Dictionary<string, string> item = new Dictionary<string, string>();

                // Both keys are filled with the unknown text before the switch. Every entry
                // therefore has Name and Description even when the default branch leaves them
                // untouched, and a consumer can read both without checking.
                item["Name"] = StringTable.GetString("MANAGEMENT_UNKNOWN");
                item["Description"] = StringTable.GetString("MANAGEMENT_UNKNOWN");

                switch (featureRight)
                {
                    case WebFeatureRights.Scan:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_SCAN");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_SCAN_DESCRIPTION");
                        break;
                    case WebFeatureRights.Import:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_IMPORT");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_IMPORT_DESCRIPTION");
                        break;
                    case WebFeatureRights.Search:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_SEARCH");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_SEARCH_DESCRIPTION");
                        break;
                    case WebFeatureRights.Print:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_PRINT");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_PRINT_DESCRIPTION");
                        break;
                    case WebFeatureRights.Export:
                        // OperationMode.Mode is read at call time. In Cloud mode, Export is shown
                        // with the print-and-export name and description. In any other mode it
                        // uses the plain export text.
                        if (OperationMode.Mode == Util.Mode.Cloud)
                        {
                            item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_PRINT_EXPORT");
                            item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_PRINT_EXPORT_DESCRIPTION");
                        }
                        else
                        {
                            item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_EXPORT");
                            item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_EXPORT_DESCRIPTION");
                        }
                        break;
                    case WebFeatureRights.Edit:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_EDIT");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_EDIT_DESCRIPTION");
                        break;
                    case WebFeatureRights.Move:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_MOVE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_MOVE_DESCRIPTION");
                        break;
                    // Only the description depends on the mode here. The name is the same in Cloud
                    // and other modes, and a separate _CLOUD description key is used when the mode
                    // is Cloud.
                    case WebFeatureRights.Process:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_PROCESS");
                        if (OperationMode.Mode == Util.Mode.Cloud)
                            item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_PROCESS_DESCRIPTION_CLOUD");
                        else
                            item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_PROCESS_DESCRIPTION");
                        break;
                    // GetInformation is labelled with the MANAGEMENT_FEATURE_EXTENDED keys rather
                    // than keys derived from the member name.
                    case WebFeatureRights.GetInformation:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_EXTENDED");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_EXTENDED_DESCRIPTION");
                        break;
                    case WebFeatureRights.Delete:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_DELETE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_DELETE_DESCRIPTION");
                        break;
                    case WebFeatureRights.Migrate:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_MIGRATE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_MIGRATE_DESCRIPTION");
                        break;
                    // ApplyWatermarks uses the OPTIONALWATERMARK keys.
                    case WebFeatureRights.ApplyWatermarks:
                        item["Name"] = StringTable.GetString("MANAGEMENT_FEATURE_OPTIONALWATERMARK");
                        item["Description"] = StringTable.GetString("MANAGEMENT_FEATURE_OPTIONALWATERMARK_DESCRIPTION");
                        break;
                    // Feature rights with no case keep the unknown placeholders set before the
                    // switch, and are still added to the result.
                    default:
                        break;
                }

                // Keyed by the integer value as a string. With flag-style members, each defined
                // member gets its own entry, and combined values that are not defined as members
                // get no entry.
                retVal[((int)featureRight).ToString()] = item;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the email properties that can be offered for a field of the given type, each
        /// mapped to its display text. The list of properties comes from RepositoryOptionHandler.
        /// </summary>
        public static Dictionary<string, string> GetEmailPropertyOptions(EmailFieldType type)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            EmailProperty[] options = null;
            // Only None, String and Date select an array of options. Any other field type leaves
            // options null and falls through.
            switch (type)
            {
                case EmailFieldType.None:
                    options = RepositoryOptionHandler.NoneTypeOptions;
                    break;
                case EmailFieldType.String:
                    options = RepositoryOptionHandler.StringTypeOptions;
                    break;
                case EmailFieldType.Date:
                    options = RepositoryOptionHandler.DateTypeOptions;
                    break;
            }

            // If options is null, or the field type has no array, the result is an empty
            // dictionary rather than null, so callers can always iterate the result.
            if (options != null)
            {
                for (int i = 0; i < options.Length; i++)
                {
                    // Entries are keyed by the property's integer value. The array's order does
                    // not affect the keys, and a property listed twice simply writes the same text
                    // again.
                    retVal[((int)options[i]).ToString()] = GetEmailProperty(options[i]);
                }
            }


            return retVal;
        }
        /// <summary>
        /// Maps one email property to display text with a single StringTable lookup after the
        /// switch.
        /// </summary>
        private static string GetEmailProperty(EmailProperty property)
        {
            // Starts as MANAGEMENT_UNKNOWN, so a property that matches no case, including through
            // the default branch, resolves to the unknown text.
            string resource = "MANAGEMENT_UNKNOWN";

            switch (property)
            {
                case EmailProperty.NONE:
                    resource = "MANAGEMENT_NONE";
                    break;
                case EmailProperty.SENDER:
                    resource = "MANAGEMENT_SENDER";
                    break;
                case EmailProperty.SENDER_EMAIL:
                    resource = "MANAGEMENT_SENDER_EMAIL";
                    break;
                // QFA_RECIPIENTS uses the plain MANAGEMENT_RECIPIENTS key.
                case EmailProperty.QFA_RECIPIENTS:
                    resource = "MANAGEMENT_RECIPIENTS";
                    break;
                case EmailProperty.CCS:
                    resource = "MANAGEMENT_CCS";
                    break;
                case EmailProperty.BCCS:
                    resource = "MANAGEMENT_BCCS";
                    break;
                // Both the member name and the resource key are spelled EMIAL. A renamed key would
                // have to match the string table entry exactly.
                case EmailProperty.RECIPIENT_EMIAL:
                    resource = "MANAGEMENT_RECIPIENT_EMIAL";
                    break;
                case EmailProperty.SUBJECT:
                    resource = "MANAGEMENT_SUBJECT";
                    break;
                case EmailProperty.TIME_SENT:
                    resource = "MANAGEMENT_TIME_SENT";
                    break;
                case EmailProperty.TIME_RECEIVED:
                    resource = "MANAGEMENT_TIME_RECEIVED";
                    break;
                case EmailProperty.PRIORITY:
                    resource = "MANAGEMENT_PRIORITY";
                    break;
                case EmailProperty.CONVERSATION_ID:
                    resource = "MANAGEMENT_CONVERSATION_ID";
                    break;
                case EmailProperty.MESSAGE_ID:
                    resource = "MANAGEMENT_MESSAGE_ID";
                    break;
                case EmailProperty.CC_EMAILS:
                    resource = "MANAGEMENT_CC_EMAILS";
                    break;
                case EmailProperty.BCC_EMAILS:
                    resource = "MANAGEMENT_BCC_EMAILS";
                    break;
                default:
                    break;
            }
            // Only one lookup is made, after the key is settled, whichever branch chose it.
            string name = StringTable.GetString(resource);

            return name;
        }

        /// <summary>
        /// Gets a dictionary containing a name and description for each privilege.
        /// </summary>
        /// <returns>Dictionary of privilege entries keyed by privilege value</returns>
        public static Dictionary<string, Dictionary<string, string>> GetPrivileges()
        {
            // Has the same outer shape as GetFeatureRights: the key is the privilege's integer
            // value as a string, and the value is a dictionary of strings.
            Dictionary<string, Dictionary<string, string>> retVal = new Dictionary<string, Dictionary<string, string>>();

            foreach (WebPrivileges privilege in Enum.GetValues(typeof(WebPrivileges)))
            {
                // A new inner dictionary is created for each privilege, so entries are
                // independent.
                Dictionary<string, string> item = new Dictionary<string, string>();

                // Name and Description are always present. PropertyName is added only in some
                // cases: Volume, ConfigureSearch, ViewActivityLog, BypassFilters, BypassBrowse and
                // the default branch leave it out. Consumers must therefore check for the key
                // before reading it.
                item["Name"] = StringTable.GetString("MANAGEMENT_UNKNOWN");
                item["Description"] = StringTable.GetString("MANAGEMENT_UNKNOWN");

                switch (privilege)
                {
                    case WebPrivileges.Trustee:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_TRUSTEE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_TRUSTEE_DESCRIPTION");
                        // PropertyName is a fixed literal, not a StringTable lookup. It stays the
                        // same in every language, and changing the string changes what every
                        // consumer receives.
                        item["PropertyName"] = "ManageTrustee";
                        break;
                    // Volume has no PropertyName entry, unlike Trustee above.
                    case WebPrivileges.Volume:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_VOLUME");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_VOLUME_DESCRIPTION");
                        break;
                    case WebPrivileges.EntryAccess:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_ENTRY");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_ENTRY_DESCRIPTION");
                        item["PropertyName"] = "ManageEntry";
                        break;
                    case WebPrivileges.Metadata:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_METADATA");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_METADATA_DESCRIPTION");
                        item["PropertyName"] = "ManageTemplatesAndFields";
                        break;
                    case WebPrivileges.CreateField:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CREATEMETADATA");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CREATEMETADATA_DESCRIPTION");
                        item["PropertyName"] = "CreateTemplatesAndFields";
                        break;
                    case WebPrivileges.Stamp:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_STAMPS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_STAMPS_DESCRIPTION");
                        item["PropertyName"] = "ManageStamp";
                        break;
                    case WebPrivileges.Tag:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_TAGS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_TAGS_DESCRIPTION");
                        item["PropertyName"] = "ManageTags";
                        break;
                    case WebPrivileges.EntryLink:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_LINKS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_LINKS_DESCRIPTION");
                        item["PropertyName"] = "ManageLink";
                        break;
                    case WebPrivileges.SetPrivileges:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_SETTRUSTEE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_SETTRUSTEE_DESCRIPTION");
                        item["PropertyName"] = "ManagePrivileges";
                        break;
                    case WebPrivileges.Connection:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CONNECTIONS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CONNECTIONS_DESCRIPTION");
                        item["PropertyName"] = "ManageConnection";
                        break;
                    // The name is the same in both modes. In Cloud mode the description comes from
                    // the _CLOUD key. The PropertyName is ManageRepoConfig in both modes.
                    case WebPrivileges.ConfigureSettings:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY");
                        if (OperationMode.Mode == Util.Mode.Cloud)
                            item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION_CLOUD");
                        else
                            item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION");
                        item["PropertyName"] = "ManageRepoConfig";
                        break;
                    case WebPrivileges.PurgeEntries:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_PURGE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_PURGE_DESCRIPTION");
                        item["PropertyName"] = "Purge";
                        break;
                    // ConfigureSearch, ViewActivityLog, BypassFilters and BypassBrowse only set
                    // Name and Description.
                    case WebPrivileges.ConfigureSearch:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CONFIGURE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_CONFIGURE_DESCRIPTION");
                        break;
                    case WebPrivileges.ViewActivityLog:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_LOG");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_LOG_DESCRIPTION");
                        break;

                    case WebPrivileges.BypassFilters:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_BYPASSFILTER");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_BYPASSFILTER_DESCRIPTION");
                        break;
                    case WebPrivileges.BypassBrowse:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_BROWSE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_BROWSE_DESCRIPTION");
                        break;
                    // FilterExpressions uses the MANAGEFILTER keys and the FilterExp property
                    // name.
                    case WebPrivileges.FilterExpressions:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGEFILTER");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGEFILTER_DESCRIPTION");
                        item["PropertyName"] = "FilterExp";
                        break;
                    case WebPrivileges.ExternalTable:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL_DESCRIPTION");
                        item["PropertyName"] = "ManageExternalTable";
                        break;
                    case WebPrivileges.ViewAudit:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_AUDIT");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_AUDIT_DESCRIPTION");
                        item["PropertyName"] = "ViewAudit";
                        break;
                    case WebPrivileges.ConfigureAudit:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_AUDITSETTING");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_AUDITSETTING_DESCRIPTION");
                        item["PropertyName"] = "ManageAudit";
                        break;
                    case WebPrivileges.RecordManager:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_RM");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_RM_DESCRIPTION");
                        item["PropertyName"] = "ManageRM";
                        break;
                    case WebPrivileges.Certificates:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE_DESCRIPTION");
                        item["PropertyName"] = "ManageCert";
                        break;
                    case WebPrivileges.SetEntryComment:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_SETCOMMENT");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_SETCOMMENT_DESCRIPTION");
                        item["PropertyName"] = "EditVersionComment";
                        break;
                    case WebPrivileges.DeleteRevision:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS_DESCRIPTION");
                        item["PropertyName"] = "DeleteVersion";
                        break;
                    // The description key is
                    // MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_DESCRIPTION, which is not formed
                    // by adding _DESCRIPTION to the name key as the other cases do.
                    case WebPrivileges.ClassificationLevels:
                        item["Name"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_LEVELS");
                        item["Description"] = StringTable.GetString("MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_DESCRIPTION");
                        item["PropertyName"] = "ManageClassificationLevels";
                        break;
                    // Privileges with no case keep the unknown Name and Description, have no
                    // PropertyName, and are still stored.
                    default:
                        break;
                }

                // Keyed by the integer value as a string. Aliased members write to the same key,
                // and the later one wins.
                retVal[((int)privilege).ToString()] = item;
            }
            return retVal;
        }
    }
}
