using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The entry access rights of the repository's newer API: their names, abbreviations and
    /// categories as the access rights pages, the effective rights columns and the security reports
    /// show them, and the access rights summary of an entry.
    /// </summary>
    public partial class AccessRightsHelpers
    {
        public enum AccessRightCategory { View, Add, Modify, Delete, SeeThroughRedactions, RecordsManagement, ManageSecurity, Discussions, Integration }

        class EntryRightDef
        {
            public readonly string DisplayName;
            public readonly string Abbreviation;
            public readonly AccessRightCategory Category;

            public EntryRightDef(string displayName, string abbreviation, AccessRightCategory category)
            {
                DisplayName = displayName;
                Abbreviation = abbreviation;
                Category = category;
            }
        }

        // in the order the pages list them
        static readonly KeyValuePair<EntryRights, EntryRightDef>[] s_entryRights =
        {
            Def(EntryRights.Browse, "ACCESS_RIGHT_BROWSE_DESC", "Brs", AccessRightCategory.View),
            Def(EntryRights.Rea, "ACCESS_RIGHT_READ_DESC", "Rea", AccessRightCategory.View),
            Def(EntryRights.SAn, "ACCESS_RIGHT_SEEANNOTATIONS_DESC", "SAn", AccessRightCategory.View),
            Def(EntryRights.ADa, "ACCESS_RIGHT_ADDPAGE_DESC", "ADa", AccessRightCategory.Add),
            Def(EntryRights.CrD, "ACCESS_RIGHT_CREATEDOCUMENT_DESC", "CrD", AccessRightCategory.Add),
            Def(EntryRights.CrF, "ACCESS_RIGHT_CREATEFOLDER_DESC", "CrF", AccessRightCategory.Add),
            Def(EntryRights.MCn, "ACCESS_RIGHT_WRITECONTENT_DESC", "MCn", AccessRightCategory.Modify),
            Def(EntryRights.Ren, "ACCESS_RIGHT_RENAME_DESC", "Ren", AccessRightCategory.Modify),
            Def(EntryRights.Ann, "ACCESS_RIGHT_ANNOTATE_DESC", "Ann", AccessRightCategory.Modify),
            Def(EntryRights.WMe, "ACCESS_RIGHT_WRITEMETADATA_DESC", "WMe", AccessRightCategory.Modify),
            Def(EntryRights.Del, "ACCESS_RIGHT_DELETE_DESC", "Del", AccessRightCategory.Delete),
            Def(EntryRights.DPg, "ACCESS_RIGHT_REMOVEPAGE_DESC", "DPg", AccessRightCategory.Delete),
            Def(EntryRights.Red, "ACCESS_RIGHT_SEETHROUGHREDACTIONS_DESC", "Red", AccessRightCategory.SeeThroughRedactions),
            Def(EntryRights.SRD, "ACCESS_RIGHT_SETREVIEWDATE_DESC", "SRD", AccessRightCategory.RecordsManagement),
            Def(EntryRights.Frz, "ACCESS_RIGHT_FREEZE_DESC", "Frz", AccessRightCategory.RecordsManagement),
            Def(EntryRights.EvT, "ACCESS_RIGHT_SETEVENTDATE_DESC", "EvT", AccessRightCategory.RecordsManagement),
            Def(EntryRights.Cls, "ACCESS_RIGHT_CLOSE_DESC", "Cls", AccessRightCategory.RecordsManagement),
            Def(EntryRights.RAc, "ACCESS_RIGHT_READPERMISSIONS_DESC", "RAc", AccessRightCategory.ManageSecurity),
            Def(EntryRights.WAc, "ACCESS_RIGHT_CHANGEPERMISSIONS_DESC", "WAc", AccessRightCategory.ManageSecurity),
            Def(EntryRights.COw, "ACCESS_RIGHT_TAKEOWNERSHIP_DESC", "COw", AccessRightCategory.ManageSecurity),
        };

        // the discussions rights, offered as integration rights: value, resource key, abbreviation
        static readonly Tuple<DiscussionsRights, string, string>[] s_integrationRights =
        {
            Tuple.Create(DiscussionsRights.Read, "DISCUSSIONS_RIGHT_READ_DESC", "DRd"),
            Tuple.Create(DiscussionsRights.Create, "DISCUSSIONS_RIGHT_CREATE_DESC", "DCr"),
            Tuple.Create(DiscussionsRights.Edit, "DISCUSSIONS_RIGHT_EDIT_DESC", "DEd"),
        };

        static KeyValuePair<EntryRights, EntryRightDef> Def(EntryRights right, string displayName, string abbreviation, AccessRightCategory category)
        {
            return new KeyValuePair<EntryRights, EntryRightDef>(right, new EntryRightDef(displayName, abbreviation, category));
        }

        static EntryRightDef DefOf(EntryRights right)
        {
            foreach (var def in s_entryRights)
                if (def.Key == right)
                    return def.Value;
            throw new KeyNotFoundException(right.ToString());
        }

        /// <summary>The rights of the repository's entries; the records management rights only where the repository has that feature.</summary>
        public static IEnumerable<EntryRights> GetValidEntryAccessRights(Server server)
        {
            bool rm = server.Features.Contains("Records Management");
            return s_entryRights.Where(d => rm || d.Value.Category != AccessRightCategory.RecordsManagement).Select(d => d.Key);
        }

        public static IEnumerable<EntryRights> GetValidEntryAccessRights(Server server, AccessRightCategory category)
        {
            return GetValidEntryAccessRights(server).Where(r => GetEntryAccessRightCategory(r) == category);
        }

        public static string GetEntryAccessRightDisplayName(EntryRights right)
        {
            return StringTable.GetString(DefOf(right).DisplayName);
        }

        public static string GetEntryAccessRightAbbreviation(EntryRights right)
        {
            return DefOf(right).Abbreviation;
        }

        /// <summary>The right of an abbreviation such as "Rea"; None for any other text.</summary>
        public static EntryRights LookupEntryAccessRightAbbreviation(string abbreviation)
        {
            foreach (var def in s_entryRights)
                if (def.Value.Abbreviation == abbreviation)
                    return def.Key;
            return EntryRights.None;
        }

        public static AccessRightCategory GetEntryAccessRightCategory(EntryRights right)
        {
            return DefOf(right).Category;
        }

        public static string GetEntryAccessRightCategoryDisplayName(EntryRights right)
        {
            return GetEntryAccessRightCategoryDisplayName(GetEntryAccessRightCategory(right));
        }

        public static string GetEntryAccessRightCategoryDisplayName(AccessRightCategory category)
        {
            switch (category)
            {
                case AccessRightCategory.SeeThroughRedactions: return StringTable.GetString("CATEGORY_SEETHRUREDACTIONS");
                case AccessRightCategory.RecordsManagement: return StringTable.GetString("CATEGORY_RECORDS_MANAGEMENT");
                case AccessRightCategory.ManageSecurity: return StringTable.GetString("CATEGORY_MANAGE_SECURITY");
                case AccessRightCategory.Integration: return StringTable.GetString("INTEGRATIONS");
                default: return StringTable.GetString("CATEGORY_" + category.ToString().ToUpperInvariant());
            }
        }

        /// <summary>
        /// Whether a right means something on an entry of that type: documents hold no entries,
        /// and a shortcut has no content of its own.
        /// </summary>
        public static bool ValidRightForEntryType(EntryRights right, EntryType type)
        {
            switch (type)
            {
                case EntryType.Document:
                    return right != EntryRights.CrD && right != EntryRights.CrF;
                case EntryType.Shortcut:
                    return right == EntryRights.Browse || right == EntryRights.Del || right == EntryRights.Ren || right == EntryRights.WMe
                        || right == EntryRights.RAc || right == EntryRights.WAc || right == EntryRights.COw;
                default:
                    return true;
            }
        }

        public static string GetScopeDisplayName(EntryAccessScope scope)
        {
            switch (scope)
            {
                case EntryAccessScope.ThisEntryOnly: return StringTable.GetString("SCOPE_THISENTRY_DESC");
                case EntryAccessScope.ThisEntryAndSubEntries: return StringTable.GetString("SCOPE_ALL_DESC");
                case EntryAccessScope.ThisEntryAndSubFolders: return StringTable.GetString("SCOPE_FOLDERS_DESC");
                case EntryAccessScope.ThisEntryAndSubfiles: return StringTable.GetString("SCOPE_IMMEDIATE_DESC");
                case EntryAccessScope.SubEntriesOnly: return StringTable.GetString("SCOPE_NOTTHISENTRY_DESC");
                case EntryAccessScope.SubFoldersOnly: return StringTable.GetString("SCOPE_FOLDERSONLY_DESC");
                case EntryAccessScope.SubFilesOnly: return StringTable.GetString("SCOPE_DOCUMENTSONLY_DESC");
                default: return StringTable.GetString("SCOPE_IMMEDIATECHILDREN_DESC");
            }
        }

        /// <summary>The integration (discussions) rights the effective rights columns offer.</summary>
        public static IEnumerable<int> GetValidIntegrationAccessRights(Server server, AccessRightCategory category)
        {
            return category == AccessRightCategory.Integration ? s_integrationRights.Select(r => (int)r.Item1) : Enumerable.Empty<int>();
        }

        public static string GetIntegrationAccessRightDisplayName(int right)
        {
            return StringTable.GetString(s_integrationRights.First(r => (int)r.Item1 == right).Item2);
        }

        public static string GetIntegrationAccessRightAbbreviation(int right)
        {
            return s_integrationRights.First(r => (int)r.Item1 == right).Item3;
        }

        /// <summary>The integration right of an abbreviation; null for any other text.</summary>
        public static IntegrationAccessRight LookupIntegrationAccessRightAbbreviation(string abbreviation)
        {
            var right = s_integrationRights.FirstOrDefault(r => r.Item3 == abbreviation);
            return right == null ? null : new IntegrationAccessRight((int)right.Item1, typeof(DiscussionsRights));
        }

        /// <summary>
        /// What the access rights page shows of an entry: its name and path, whether the user may
        /// read and change its security, and whether it inherits the rights of its folders.
        /// </summary>
        public static EntryARInfo GetEntryARInfo(WARepository repo, EntryInfo entry)
        {
            EntryRights rights = entry.GetEffectiveRights();
            var info = new EntryARInfo
            {
                entryId = entry.Id,
                entryFullPath = entry.Id == 1 ? repo.DisplayName : entry.Path,
                entryName = entry.Id == 1 ? repo.DisplayName : entry.Name,
                // documents and shortcuts hold no entries, so their rules apply to them alone
                thisEntryOnly = entry.EntryType != EntryType.Folder && entry.EntryType != EntryType.RecordSeries,
                canReadSecurity = (rights & EntryRights.RAc) != 0,
                canWriteSecurity = (rights & EntryRights.WAc) != 0,
                entrySecurity = new EntrySecurityObject
                {
                    EntryType = entry.EntryType.ToString(),
                    Flags = entry.Flags,
                    Rights = ((int)rights).ToString(),
                    AllowEntryRename = entry.Id != 1 && (rights & EntryRights.Ren) != 0,
                    AllowEntryDelete = entry.Id != 1 && (rights & EntryRights.Del) != 0,
                },
                entryInfo = new Dictionary<string, object> { { "id", entry.Id }, { "name", entry.Name }, { "path", entry.Path }, { "type", entry.EntryType.ToString() } },
            };
            if (info.canReadSecurity)
                info.inheritParents = !entry.GetAccessControl().AreAccessRulesProtected;
            return info;
        }

        /// <summary>
        /// Whether the account may read, create and edit discussions on the entry (1 or 0 each, in
        /// that order): a right counts when one of its scopes allows it and none denies it.
        /// </summary>
        public static List<int> GetDiscussionsEffectiveReadCreateEdit(WARepository repo, EntryInfo entry, string sid, SocialBPMAPIHelper helper)
        {
            List<WAIntegrationSecurity> values = helper.GetDiscussionsSecurity(entry.Id, sid).SecurityValues;
            Func<Func<WAIntegrationSecurity, int>, int> effective = right => values.Any(v => right(v) == 1) && !values.Any(v => right(v) == 0) ? 1 : 0;
            return new List<int> { effective(v => v.Read), effective(v => v.Create), effective(v => v.Edit) };
        }
    }
}
