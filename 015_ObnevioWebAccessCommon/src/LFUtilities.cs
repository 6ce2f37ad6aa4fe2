/*
 * Copies repository objects from two APIs (LFSO91Lib and Obnevio.RepositoryAccess) into plain
 * classes with public fields. It renders a connection's privileges and feature rights as strings
 * of '*' and '-'. It also builds a RepositoryInfo summary for a configured repository.
 * RepositoryInfo.Create reads System.Web.HttpContext.Current, so it needs an active web request.
 */
using System;
using System.Linq;
using System.Text;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public class FieldFormRuleInfo
    {
        //whether this field should be validated when the template is submitted
        public bool Validate;

        // FieldIDs of fields that are ancestors of this one in the form rule tree
        public int[] AncestorFieldIDs;

        /// <summary>
        /// Defaults to no validation and an empty ancestor array, so callers can iterate
        /// AncestorFieldIDs without a null check.
        /// </summary>
        public FieldFormRuleInfo()
        {
            this.Validate = false;
            AncestorFieldIDs = new int[0];
        }
    }

    public class RepositoryMetadata
    {
        public TemplateDefinition[] templates;
        public FieldDefinition[] fields;
    }

    public class AllTemplateInfo
    {
        public TemplateDefinition template;
        public FieldDefinition[] fields;
    }

    public partial class TagDefinition
    {
        public int id;
        public string name;
        public string description;
        public bool isSecure;

        public TagDefinition()
        {
        }
        public TagDefinition(LFTag tag)
        {
            id = tag.ID;
            name = tag.Name;
            description = tag.Description;
            isSecure = tag.IsSecure;
        }
        public TagDefinition(Obnevio.RepositoryAccess.TagInfo tag)
        {
            id = tag.Id;
            name = tag.Name;
            description = tag.Description;
            isSecure = tag.IsSecure;
        }
        /// <summary>
        /// AssignedTag supplies no description, so description stays null for tags built this way.
        /// </summary>
        public TagDefinition(Obnevio.RepositoryAccess.AssignedTag tag)
        {
            id = tag.TagId;
            name = tag.TagName;
            isSecure = tag.IsSecure;
        }
    }

    public class LinkDefinition
    {
        public int id;
        public string sourceName;
        public string targetName;

        public LinkDefinition()
        {
        }
        public LinkDefinition(Obnevio.RepositoryAccess.EntryLinkTypeInfo link)
        {
            id = link.Id;
            sourceName = link.SourceLabel;
            targetName = link.TargetLabel;
        }
        public LinkDefinition(LFLinkType link)
        {
            id = link.ID;
            sourceName = link.SourceName;
            targetName = link.TargetName;
        }
    }

    public static class PrivilegeStrings
    {
        /// <summary>
        /// Writes one character per Privilege value, incrementing the enum from LF_PRIV_SHUTDOWN
        /// through LF_PRIV_JUST_MY_STUFF. A held privilege gives '*' and any other gives '-'. For
        /// example, three values with only the second held give "-*-".
        /// </summary>
        public static string GetPrivilegeString(LFConnection conn)
        {
            StringBuilder sb = new StringBuilder();
            for (Privilege p = Privilege.LF_PRIV_SHUTDOWN; p <= Privilege.LF_PRIV_JUST_MY_STUFF; p++)
            {
                if (conn.HasPrivilege[p])
                {
                    sb.Append('*');
                }
                else
                {
                    sb.Append('-');
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same '*'/'-' encoding, one character per Feature_Right value from
        /// LF_FR_MAP_EDIT through LF_FR_READONLY_USER_ADMIN in enum order.
        /// </summary>
        public static string GetFeatureRightString(LFConnection conn)
        {
            StringBuilder sb = new StringBuilder();
            for (Feature_Right fr = Feature_Right.LF_FR_MAP_EDIT; fr <= Feature_Right.LF_FR_READONLY_USER_ADMIN; fr++)
            {
                if (conn.HasFeatureRight[fr])
                {
                    sb.Append('*');
                }
                else
                {
                    sb.Append('-');
                }
            }
            return sb.ToString();
        }

        public static string GetRightsString(ILFEntry entry)
        {
            // The rights text comes directly from the entry's EffectiveRights object and is not
            // built here.
            LFEffectiveRights er = entry.EffectiveRights;
            return er.RightsString;
        }
    }

    public class RepositoryInfo
    {
        public string displayName;
        public string childUrl;
        public bool autoLogon;

        public string userName;
        public bool hasRecordsManagement;
        public bool useRecycleBin;

        public string serverVersion;

        public static RepositoryInfo Create(RepositoryConfiguration rep, LFDatabase db)
        {
            RepositoryInfo ri = new RepositoryInfo();
            // The name is HTML-encoded for display here and URL-encoded separately for the query
            // string below; the link always opens folder id 1.
            ri.displayName = System.Web.HttpContext.Current.Server.HtmlEncode(rep.RepositoryName);
            ri.childUrl = string.Format("FolderContents.aspx?repo={0}&id=1", System.Web.HttpContext.Current.Server.UrlEncode(rep.RepositoryName));
            // This is true whenever any AutoLogon setting is present, whatever it contains.
            ri.autoLogon = rep.AutoLogon != null;

            // With no database, hasRecordsManagement stays false and serverVersion stays null.
            if (db != null)
            {
                ILFServer server = db.Server;
                ri.hasRecordsManagement = server.HasFeature(LFFeature.LF_FEATURE_RECORDS_MANAGEMENT);
                ri.serverVersion = server.Version;
            }

            // User-specific values are read only for a logged-in connection; otherwise userName is
            // an empty string and useRecycleBin stays false.
            if (db != null && ConnectionManager.IsLoggedIn(db))
            {
                LFConnection conn = db.CurrentConnection;
                ri.userName = conn.UserName;
                ri.useRecycleBin = db.DatabaseOptions.UseRecycleBin;
            }
            else
            {
                ri.userName = "";
            }

            return ri;
        }
    }
}
