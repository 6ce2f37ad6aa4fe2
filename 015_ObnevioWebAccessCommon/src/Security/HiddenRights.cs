using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common.Security
{
    /// <summary>
    /// Methods to duplicate FeatureRights / Privileges properties in the WA Server
    /// </summary>
    public class HiddenRights
    {
        // <summary>
        // Does not contain rights that we don't expect the user to manipulate using the WA security control
        // </summary>
        private static FeatureRights[] AllFeatureRights = {FeatureRights.LF_FEATURE_ADMINISTER, FeatureRights.LF_FEATURE_AUDITTRAIL, FeatureRights.LF_FEATURE_BROWSE, FeatureRights.LF_FEATURE_IMPORT,
                                                        FeatureRights.LF_FEATURE_QUERY, FeatureRights.LF_FEATURE_REPORT, FeatureRights.LF_FEATURE_AUTHOR, FeatureRights.LF_FEATURE_PUBLISH,
                                                        FeatureRights.LF_FEATURE_RECORDMANAGEMENT, FeatureRights.LF_FEATURE_LICENSEMANAGER, FeatureRights.LF_FEATURE_VOLUMEATTRIBUTES, FeatureRights.LF_FEATURE_DOCSIGNER };
        public static FeatureRights[] GetAllFeatureRights()
        {
            // Returns the shared static array itself, so a caller that writes into it changes the
            // list for every later caller.
            return AllFeatureRights;
        }

        public static FeatureRights[] GetVisibleFeatureRights()
        {
            // Works on a copy so the removals below never alter the shared AllFeatureRights array.
            var visibleFeatureRights = AllFeatureRights.ToList();

            // we don't expect admin users to have 'import' rights so it's misleading for the user to select these options
            if (OperationMode.Mode == Mode.Admin)
            {
                // List.Remove ignores a value that is absent, so these removals are safe to repeat
                // or reorder.
                visibleFeatureRights.Remove(FeatureRights.LF_FEATURE_IMPORT);
            }

            // This permission has nothing to do with saving items to the Volumes folder. Rather, it allows for creation of Volume attributes.
            // We don't want users available to set these outside of an admin-provided administrator.
            // Note that this has also been removed when users are saving.
            if (HiddenFeatures.GetHiddenFeatures().HideVolumes || OperationMode.Mode == Mode.Admin)
            {
                // Hidden in Admin mode even when volumes are not hidden, because either condition
                // alone removes it.
                visibleFeatureRights.Remove(FeatureRights.LF_FEATURE_VOLUMEATTRIBUTES);
            }

            return visibleFeatureRights.ToArray();
        }

        // <summary>
        // Does not contain privileges that we don't expect the user to manipulate using the WA security control
        // </summary>
        private static Privileges[] AllPrivileges = {  Privileges.LF_PRIV_DELETE, Privileges.LF_PRIV_VOLUME, Privileges.LF_PRIV_CREATE_FOLDER, Privileges.LF_PRIV_DELETE_DOCUMENT,
                                                        Privileges.LF_PRIV_REPORTS, Privileges.LF_PRIV_HANDOFF_FROM, Privileges.LF_PRIV_FOLDER_ATTRIB, Privileges.LF_PRIV_DELETE_MARK, 
                                                        Privileges.LF_PRIV_TEMPLATES,Privileges.LF_PRIV_HANDOFF_TO, Privileges.LF_PRIV_FOLDER_ANNOTATION, Privileges.LF_PRIV_VOLUME_ATTRIB, 
                                                        Privileges.LF_PRIV_RM_FLAG_UNFLAG_FOLDER, Privileges.LF_PRIV_TEMPLATE_FIELDDEFS, Privileges.LF_PRIV_TEMPLATES_SEC, Privileges.LF_PRIV_RM_SEC, 
                                                        Privileges.LF_PRIV_SD_ADVANCED_QUERY, Privileges.LF_PRIV_MANAGE_FOLDER_TYPE_XML_SETTING, Privileges.LF_PRIV_RM_PERMANENT_OBJECTS, Privileges.LF_PRIV_ADD_DOCUMENT, 
                                                        Privileges.LF_PRIV_RM_AUTHOR_FOLDER, Privileges.LF_PRIV_SIGNATURES, Privileges.LF_PRIV_SANITIZATION, Privileges.LF_PRIV_CUSTOM_ACTION_RUN, 
                                                        Privileges.LF_PRIV_RM_CLASSIFICATION_LEVELS
        };
        public static Privileges[] GetAllPrivileges()
        {
            // Same shared array as AllPrivileges; callers must not modify it in place.
            return AllPrivileges;
        }

        /// <summary>
        /// Represents the list of privileges that should appear on the permission dialog.
        /// </summary>
        /// <param name="repo"></param>
        /// <returns>The list of privileges that should appear on the permission dialog.</returns>
        public static Privileges[] GetVisiblePrivilegesFiltered(WARepository repo)
        {
            // Starts from the mode and hidden-feature filtering, then applies the licence check on
            // top.
            var visiblePrivileges = GetVisiblePrivileges();

            // The feature name is matched as an exact string, so a differently spelled or cased
            // entry leaves the privilege visible.
            if (!repo.Server.Features.Contains("Records Management"))
            {
                // Anything involving RM should be removed
                visiblePrivileges.Remove(Privileges.LF_PRIV_RM_AUTHOR_FOLDER);
            }

            return visiblePrivileges.ToArray();
        }

        /// <summary>
        /// Represents the list of privileges that should appear on the permission dialog.
        /// </summary>
        /// <remarks>
        /// Aside from the basic filtering of privileges that don't appear across
        /// the application, there are a couple of privileges to hide from users.
        /// The most important rule to remember when converting internal WA
        ///   Server code is that if execution flow doesn't go down that branch,
        ///   then it is safe to be hidden. If it is expected, expose it through a
        ///   public method or property. (Ex. Editing metadata attributes requires
        ///   permission to edit the template, not set template field defaults.)
        /// The functionality of many of these privileges are either happening
        ///   automatically or are no longer available through the UI.
        /// </remarks>
        /// <returns></returns>
        public static Privileges[] GetVisiblePrivilegesNoFilter()
        {
            // Skips the licence check, so a privilege only removed for an unlicensed feature still
            // appears here.
            return GetVisiblePrivileges().ToArray();
        }

        /// <summary>
        /// Represents the list of privileges that should appear on the permission dialog.
        /// </summary>
        /// <remarks>
        /// Aside from the basic filtering of privileges that don't appear across
        /// the application, there are a couple of privileges to hide from users.
        /// The most important rule to remember when converting internal WA
        ///   Server code is that if execution flow doesn't go down that branch,
        ///   then it is safe to be hidden. If it is expected, expose it through a
        ///   public method or property. (Ex. Editing metadata attributes requires
        ///   permission to edit the template, not set template field defaults.)
        /// The functionality of many of these privileges are either happening
        ///   automatically or are no longer available through the UI.
        /// </remarks>
        /// <returns></returns>
        public static List<Privileges> GetVisiblePrivileges()
        {
            // A fresh list each call, so GetVisiblePrivilegesFiltered can remove more entries
            // without touching AllPrivileges.
            var visiblePrivileges = AllPrivileges.ToList();

            if (OperationMode.Mode == Mode.Admin)
            {
                // Only allow administer privileges for admin users
                visiblePrivileges.Remove(Privileges.LF_PRIV_RM_FLAG_UNFLAG_FOLDER);
                // In Admin mode all six of these are dropped together; LF_PRIV_VOLUME is dropped
                // separately below.
                visiblePrivileges.Remove(Privileges.LF_PRIV_HANDOFF_TO);
                visiblePrivileges.Remove(Privileges.LF_PRIV_MANAGE_FOLDER_TYPE_XML_SETTING);
                visiblePrivileges.Remove(Privileges.LF_PRIV_DELETE);
                visiblePrivileges.Remove(Privileges.LF_PRIV_TEMPLATES);
                visiblePrivileges.Remove(Privileges.LF_PRIV_RM_PERMANENT_OBJECTS);
            }

            // HiddenFeatures is read again for each check, so the four checks may see different
            // values if it changes between calls.
            if (HiddenFeatures.GetHiddenFeatures().HideVolumes || OperationMode.Mode == Mode.Admin)
            {
                visiblePrivileges.Remove(Privileges.LF_PRIV_VOLUME);
            }

            if (HiddenFeatures.GetHiddenFeatures().HideSignatures)
            {
                visiblePrivileges.Remove(Privileges.LF_PRIV_SIGNATURES);
            }

            if (HiddenFeatures.GetHiddenFeatures().HideClassificationLevels)
            {
                visiblePrivileges.Remove(Privileges.LF_PRIV_RM_CLASSIFICATION_LEVELS);
            }

            if (HiddenFeatures.GetHiddenFeatures().HideFolderFilters)
            {
                visiblePrivileges.Remove(Privileges.LF_PRIV_TEMPLATES_SEC);
                // Both of these go together when folder filters are hidden.
                visiblePrivileges.Remove(Privileges.LF_PRIV_SD_ADVANCED_QUERY);
            }

            return visiblePrivileges;
        }
    }
}
