/*
 * Sends named bit definitions for nine flag columns to the browser as the JavaScript global
 * BIN_FLAG_DEFS. Page_Load registers a script block whose text comes from getBinaryFlagJSObj. That
 * method first fills the static tables once through BuildStaticMembers. It then turns each
 * column's BitMaskDes list into an array of DisplayName/BitName/BitValue dictionaries and
 * serializes the whole map with JavaScriptSerializer. The static tables are shared by every
 * instance and request, while display names are localized again at each serialization.
 */
using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Collections;

namespace WebAuditReport
{
    public partial class FlagSelectionCtrl : System.Web.UI.UserControl
    {
        /// <summary>
        /// One named bit of a flag column. BitName and BitValue are fixed at construction, but only
        /// the localization key is kept, so the display text is produced when it is read.
        /// </summary>
        private class BitMaskDes
        {
            public string BitName;
            public uint BitValue;
            private string _displayNameKey;
            /// <summary>
            /// Calls lString.localize on every read and caches nothing, so each serialization asks
            /// for the text anew.
            /// </summary>
            public string DisplayName { get { return lString.localize(_displayNameKey); } }
            public BitMaskDes(string bitName, string displayNameKey, uint bitValue)
            {
                this.BitName = bitName;
                this._displayNameKey = displayNameKey;
                this.BitValue = bitValue;
            }
        }
        #region " -- binary flag definitions --"
        /// <summary>
        /// Sets which columns get a table and the order in which getBinaryFlagJSObj adds them to
        /// its result. It stays null until BuildStaticMembers first runs.
        /// </summary>
        private static string[] m_binFlagColumns = null;
        /// <summary>
        /// Maps each column name to its bit list. buildMaskArray reads it without a null check, so
        /// BuildStaticMembers must have run before; getBinaryFlagJSObj makes that call first.
        /// </summary>
        private static Dictionary<string, List<BitMaskDes>> m_dict = null;
       
        /// <summary>
        /// Build static members to feed binary flags definitions to JavaScript.
        /// </summary>
        private static void BuildStaticMembers()
        {
            // Each table is built only while null, so every call after the first returns without
            // work. The column array must exist before the dictionary loop below reads it.
            if (m_binFlagColumns == null)
            {
                m_binFlagColumns = new string[]{
                    "auditmask" 
                    ,"old_auditmask"
                    ,"uif"
                    ,"flags"
                    ,"privs"
                    ,"trustee_flags"
                    ,"vol_flags"
                    ,"sec_info"
                    ,"export_flags"
                };
            }

            if (m_dict == null)
            {
                // Built in a local and assigned to m_dict only after every column is added, so
                // m_dict goes from null straight to the full table. The column names are distinct,
                // so dict.Add meets no duplicate key.
                Dictionary<string, List<BitMaskDes>> dict = new Dictionary<string, List<BitMaskDes>>();
                foreach (string flagColumn in m_binFlagColumns)
                {
                    List<BitMaskDes> masks = new List<BitMaskDes>();

                    // Each case adds one column's bits in ascending value order. A name without a
                    // case falls to default and still gets an empty list at the Add below.
                    switch (flagColumn)
                    {
                        // Both audit mask columns get the same 28 entries, each a single bit from
                        // 0x1 up to 0x8000000. Each class sits on an even bit, and its _FAIL twin
                        // sits on the next bit up, so SESSION is 0x1 and SESSION_FAIL is 0x2.
                        case "auditmask":
                        case "old_auditmask":
                            #region " -- auditmask, old_auditmask --"

                            masks.Add(new BitMaskDes("EVTCLASS_SESSION", "BIN_FLAG_EVTCLASS_SESSION", 0x1));
                            masks.Add(new BitMaskDes("EVTCLASS_SESSION_FAIL", "BIN_FLAG_EVTCLASS_SESSION_FAIL", 0x2));
                            masks.Add(new BitMaskDes("EVTCLASS_AUDITING", "BIN_FLAG_EVTCLASS_AUDITING", 0x4));
                            masks.Add(new BitMaskDes("EVTCLASS_AUDITING_FAIL", "BIN_FLAG_EVTCLASS_AUDITING_FAIL", 0x8));
                            masks.Add(new BitMaskDes("EVTCLASS_ACCOUNTS", "BIN_FLAG_EVTCLASS_ACCOUNTS", 0x10));
                            masks.Add(new BitMaskDes("EVTCLASS_ACCOUNTS_FAIL", "BIN_FLAG_EVTCLASS_ACCOUNTS_FAIL", 0x20));
                            masks.Add(new BitMaskDes("EVTCLASS_VOLUME", "BIN_FLAG_EVTCLASS_VOLUME", 0x40));
                            masks.Add(new BitMaskDes("EVTCLASS_VOLUME_FAIL", "BIN_FLAG_EVTCLASS_VOLUME_FAIL", 0x80));
                            masks.Add(new BitMaskDes("EVTCLASS_PRIVILEGED", "BIN_FLAG_EVTCLASS_PRIVILEGED", 0x100));
                            masks.Add(new BitMaskDes("EVTCLASS_PRIVILEGED_FAIL", "BIN_FLAG_EVTCLASS_PRIVILEGED_FAIL", 0x200));
                            masks.Add(new BitMaskDes("EVTCLASS_OBJECT", "BIN_FLAG_EVTCLASS_OBJECT", 0x400));
                            masks.Add(new BitMaskDes("EVTCLASS_OBJECT_FAIL", "BIN_FLAG_EVTCLASS_OBJECT_FAIL", 0x800));
                            masks.Add(new BitMaskDes("EVTCLASS_METADATA", "BIN_FLAG_EVTCLASS_METADATA", 0x1000));
                            masks.Add(new BitMaskDes("EVTCLASS_METADATA_FAIL", "BIN_FLAG_EVTCLASS_METADATA_FAIL", 0x2000));
                            masks.Add(new BitMaskDes("EVTCLASS_RECORDSMGMT", "BIN_FLAG_EVTCLASS_RECORDSMGMT", 0x4000));
                            masks.Add(new BitMaskDes("EVTCLASS_RECORDSMGMT_FAIL", "BIN_FLAG_EVTCLASS_RECORDSMGMT_FAIL", 0x8000));
                            masks.Add(new BitMaskDes("EVTCLASS_SEARCH", "BIN_FLAG_EVTCLASS_SEARCH", 0x10000));
                            masks.Add(new BitMaskDes("EVTCLASS_SEARCH_FAIL", "BIN_FLAG_EVTCLASS_SEARCH_FAIL", 0x20000));
                            masks.Add(new BitMaskDes("EVTCLASS_ANNOT", "BIN_FLAG_EVTCLASS_ANNOT", 0x40000));
                            masks.Add(new BitMaskDes("EVTCLASS_ANNOT_FAIL", "BIN_FLAG_EVTCLASS_ANNOT_FAIL", 0x80000));
                            masks.Add(new BitMaskDes("EVTCLASS_PAGE", "BIN_FLAG_EVTCLASS_PAGE", 0x100000));
                            masks.Add(new BitMaskDes("EVTCLASS_PAGE_FAIL", "BIN_FLAG_EVTCLASS_PAGE_FAIL", 0x200000));
                            masks.Add(new BitMaskDes("EVTCLASS_VIEW", "BIN_FLAG_EVTCLASS_VIEW", 0x400000));
                            masks.Add(new BitMaskDes("EVTCLASS_VIEW_FAIL", "BIN_FLAG_EVTCLASS_VIEW_FAIL", 0x800000));
                            masks.Add(new BitMaskDes("EVTCLASS_EXPORT", "BIN_FLAG_EVTCLASS_EXPORT", 0x1000000));
                            masks.Add(new BitMaskDes("EVTCLASS_EXPORT_FAIL", "BIN_FLAG_EVTCLASS_EXPORT_FAIL", 0x2000000));
                            masks.Add(new BitMaskDes("EVTCLASS_FILEPLAN", "BIN_FLAG_EVTCLASS_FILEPLAN", 0x4000000));
                            masks.Add(new BitMaskDes("EVTCLASS_FILEPLAN_FAIL", "BIN_FLAG_EVTCLASS_FILEPLAN_FAIL", 0x8000000));
                            break;

                            #endregion
                        // Eleven single-bit entries that are not contiguous: 0x40, 0x80 and 0x800
                        // have no entry, so those bits get no name in the browser table.
                        case "uif":
                            #region " -- uif --"
                            masks.Add(new BitMaskDes("LFCR_UIF_SCAN", "BIN_FLAG_LFCR_UIF_SCAN", 0x1));
                            masks.Add(new BitMaskDes("LFCR_UIF_EXPORT", "BIN_FLAG_LFCR_UIF_EXPORT", 0x2));
                            masks.Add(new BitMaskDes("LFCR_UIF_PRINT", "BIN_FLAG_LFCR_UIF_PRINT", 0x4));
                            masks.Add(new BitMaskDes("LFCR_UIF_SEARCH", "BIN_FLAG_LFCR_UIF_SEARCH", 0x8));
                            masks.Add(new BitMaskDes("LFCR_UIF_DELETE", "BIN_FLAG_LFCR_UIF_DELETE", 0x10));
                            masks.Add(new BitMaskDes("LFCR_UIF_IMPORT", "BIN_FLAG_LFCR_UIF_IMPORT", 0x20));
                            masks.Add(new BitMaskDes("LFCR_UIF_MOVE", "BIN_FLAG_LFCR_UIF_MOVE", 0x100));
                            masks.Add(new BitMaskDes("LFCR_UIF_PROCESS", "BIN_FLAG_LFCR_UIF_PROCESS", 0x200));
                            masks.Add(new BitMaskDes("LFCR_UIF_EDIT", "BIN_FLAG_LFCR_UIF_EDIT", 0x400));
                            masks.Add(new BitMaskDes("LFCR_UIF_MIGRATE", "BIN_FLAG_LFCR_UIF_MIGRATE", 0x1000));
                            masks.Add(new BitMaskDes("LFCR_UIF_GETINFO", "BIN_FLAG_LFCR_UIF_GETINFO", 0x2000));
                            break;
                            #endregion
                        // A single entry for bit 0x1.
                        case "flags":
                            #region " -- flags --"
                            masks.Add(new BitMaskDes("AEF_FAILURE", "BIN_FLAG_AEF_FAILURE", 0x1));
                            break;
                            #endregion
                        // Twenty single-bit entries with gaps, such as 0x10, 0x100 and 0x10000,
                        // which have no name.
                        case "privs":
                            #region " -- privs --"
                            masks.Add(new BitMaskDes("LFCR_PRIV_TRUSTEE", "BIN_FLAG_LFCR_PRIV_TRUSTEE", 0x1));
                            masks.Add(new BitMaskDes("LFCR_PRIV_VOLUME", "BIN_FLAG_LFCR_PRIV_VOLUME", 0x2));
                            masks.Add(new BitMaskDes("LFCR_PRIV_PROPERTY", "BIN_FLAG_LFCR_PRIV_PROPERTY", 0x4));
                            masks.Add(new BitMaskDes("LFCR_PRIV_ENTRY_ACCESS", "BIN_FLAG_LFCR_PRIV_ENTRY_ACCESS", 0x8));
                            masks.Add(new BitMaskDes("LFCR_PRIV_RECORD_MGMT", "BIN_FLAG_LFCR_PRIV_RECORD_MGMT", 0x20));
                            masks.Add(new BitMaskDes("LFCR_PRIV_CONNECTION", "BIN_FLAG_LFCR_PRIV_CONNECTION", 0x40));
                            masks.Add(new BitMaskDes("LFCR_PRIV_VIEW_AUDIT", "BIN_FLAG_LFCR_PRIV_VIEW_AUDIT", 0x80));
                            masks.Add(new BitMaskDes("LFCR_PRIV_ADMIN_AUDIT", "BIN_FLAG_LFCR_PRIV_ADMIN_AUDIT", 0x200));
                            masks.Add(new BitMaskDes("LFCR_PRIV_CONFIGURE", "BIN_FLAG_LFCR_PRIV_CONFIGURE", 0x400));
                            masks.Add(new BitMaskDes("LFCR_PRIV_SEARCH_CONFIG", "BIN_FLAG_LFCR_PRIV_SEARCH_CONFIG", 0x800));
                            masks.Add(new BitMaskDes("LFCR_PRIV_SET_PRIV", "BIN_FLAG_LFCR_PRIV_SET_PRIV", 0x1000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_VIEW_ACTLOG", "BIN_FLAG_LFCR_PRIV_VIEW_ACTLOG", 0x2000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_PURGE_ENTRIES", "BIN_FLAG_LFCR_PRIV_PURGE_ENTRIES", 0x4000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_BYPASS_FILTER", "BIN_FLAG_LFCR_PRIV_BYPASS_FILTER", 0x8000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_BYPASS_BROWSE", "BIN_FLAG_LFCR_PRIV_BYPASS_BROWSE", 0x20000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_STAMP", "BIN_FLAG_LFCR_PRIV_STAMP", 0x100000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_MANAGE_FILTER", "BIN_FLAG_LFCR_PRIV_MANAGE_FILTER", 0x200000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_TAG", "BIN_FLAG_LFCR_PRIV_TAG", 0x400000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_CREATE_PROPERTY", "BIN_FLAG_LFCR_PRIV_CREATE_PROPERTY", 0x800000));
                            masks.Add(new BitMaskDes("LFCR_PRIV_LINK", "BIN_FLAG_LFCR_PRIV_LINK", 0x1000000));
                            break;
                            #endregion
                        // Five contiguous bits from 0x1 to 0x10. Four of the localization keys
                        // leave out the TRFLAG part of the bit name, so a key cannot be built from
                        // BitName.
                        case "trustee_flags":
                            #region " -- trustee_flags --"
                            masks.Add(new BitMaskDes("LFCR_TRFLAG_DISABLED", "BIN_FLAG_LFCR_TRFLAG_DISABLED", 0x1));
                            masks.Add(new BitMaskDes("LFCR_TRFLAG_FORCE_PW_CHG", "BIN_FLAG_LFCR_FORCE_PW_CHG", 0x2));
                            masks.Add(new BitMaskDes("LFCR_TRFLAG_PW_EXPIRE_EXEMPT", "BIN_FLAG_LFCR_PW_EXPIRE_EXEMPT", 0x4));
                            masks.Add(new BitMaskDes("LFCR_TRFLAG_PW_DISALLOWED", "BIN_FLAG_LFCR_PW_DISALLOWED", 0x8));
                            masks.Add(new BitMaskDes("LFCR_TRFLAG_PW_CHANGE_DISALLOWED", "BIN_FLAG_LFCR_PW_CHANGE_DISALLOWED", 0x10));
                            break;
                            #endregion
                        // Ten entries; 0x8 and 0x10 are not listed.
                        case "vol_flags":
                            #region " -- vol_flags --"
                            masks.Add(new BitMaskDes("LFCR_VFLAG_READ_ONLY", "BIN_FLAG_LFCR_VFLAG_READ_ONLY", 0x1));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_IMAGE_FIXED", "BIN_FLAG_LFCR_VFLAG_IMAGE_FIXED", 0x2));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_TEXT_FIXED", "BIN_FLAG_LFCR_VFLAG_TEXT_FIXED", 0x4));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_EDOC_FIXED", "BIN_FLAG_LFCR_VFLAG_EDOC_FIXED", 0x20));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_WRITE_ONCE", "BIN_FLAG_LFCR_VFLAG_WRITE_ONCE", 0x40));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_LOGICAL", "BIN_FLAG_LFCR_VFLAG_LOGICAL", 0x80));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_CHECKSUMS", "BIN_FLAG_LFCR_VFLAG_CHECKSUMS", 0x100));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_OFFLINE", "BIN_FLAG_LFCR_VFLAG_OFFLINE", 0x200));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_ENCRYPT", "BIN_FLAG_LFCR_VFLAG_ENCRYPT", 0x400));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_COMPRESS", "BIN_FLAG_LFCR_VFLAG_COMPRESS", 0x800));
                            break;
                            #endregion
                        // Two entries, 0x1 and 0x4; bit 0x2 has no name.
                        case "sec_info":
                            #region " -- sec_info --"
                            masks.Add(new BitMaskDes("LFCR_VFLAG_OWNER_SECURITY_INFORMATION", "BIN_FLAG_LFCR_VFLAG_OWNER_SECURITY_INFORMATION", 0x1));
                            masks.Add(new BitMaskDes("LFCR_VFLAG_DACL_SECURITY_INFORMATION", "BIN_FLAG_LFCR_VFLAG_DACL_SECURITY_INFORMATION", 0x4));
                            break;
                            #endregion
                        // Fifteen contiguous bits from 0x1 to 0x4000.
                        case "export_flags":
                            #region " -- export_flags --"
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_IMAGES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_IMAGES", 0x1));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_TEXT", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEXT", 0x2));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_LOCATIONS", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_LOCATIONS", 0x4));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_ELECTRONIC_FILES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_ELECTRONIC_FILES", 0x8));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_PAGES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_PAGES", 0x10));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_TEMPLATES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEMPLATES", 0x20));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_ANNOTATIONS", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_ANNOTATIONS", 0x40));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_DOCUMENTS", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_DOCUMENTS", 0x80));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_REDACT_FILES", "BIN_FLAG_LFCR_EFLAG_REDACT_FILES", 0x100));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_DONT_FOLLOW_SHORTCUTS", "BIN_FLAG_LFCR_EFLAG_DONT_FOLLOW_SHORTCUTS", 0x200));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_INCLUDE_HIERARCHY", "BIN_FLAG_LFCR_EFLAG_INCLUDE_HIERARCHY", 0x400));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_THUMBNAILS", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_THUMBNAILS", 0x800));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_USER_NAMES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_USER_NAMES", 0x1000));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_INCLUDE_RECORD_MANAGEMENT_DATA", "BIN_FLAG_LFCR_EFLAG_INCLUDE_RECORD_MANAGEMENT_DATA", 0x2000));
                            masks.Add(new BitMaskDes("LFCR_EFLAG_EXCLUDE_ALTERNATE_ELECTRONIC_FILES", "BIN_FLAG_LFCR_EFLAG_EXCLUDE_ALTERNATE_ELECTRONIC_FILES", 0x4000));
                            break;
                            #endregion
                        default: break;
                    }

                    // Every column in the array gets a list here, even an empty one.
                    dict.Add(flagColumn, masks);
                }
                m_dict = dict;
            }
        }
        #endregion

        /// <summary>
        /// Runs on every load. Because the block is registered under a fixed type and key, several
        /// instances of this control on one page still emit the script only once.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            registerBinFlagDefs();
        }

        /// <summary>
        /// Build the flag mask definitions in form of a Dictionary object.
        /// </summary>
        private static object[] buildMaskArray(string column)
        {
            // getBinaryFlagJSObj serializes the returned object[] as a JSON array of objects with
            // the three keys set below.
            ArrayList result = new ArrayList();

            // Only the nine known column names produce entries; any other name returns an empty
            // array. The ContainsKey check also gives an empty array if a column has no list.
            switch (column)
            {
                case "auditmask" :
                case "old_auditmask" :
                case "uif" :
                case "flags" :
                case "privs" :
                case "trustee_flags" :
                case "vol_flags" :
                case "sec_info" :
                case "export_flags" :
                    if (m_dict.ContainsKey(column))
                    {
                        // BitValue goes out as a JSON number, so 0x1 appears as 1 and 0x8000000 as
                        // 134217728. DisplayName is localized at this moment through the property.
                        foreach (object maskDesObj in m_dict[column])
                        {
                            BitMaskDes maskDes = (BitMaskDes) maskDesObj;
                            Dictionary<string, object> current = new Dictionary<string, object>();
                            current["DisplayName"] = maskDes.DisplayName;
                            current["BitName"] = maskDes.BitName;
                            current["BitValue"] = maskDes.BitValue;

                            result.Add(current);
                        }
                    }
                    break;
            }

            return result.ToArray();
        }

        /// <summary>
        /// Get the flag mask definitions expressed in van formed JavaScript code.
        /// </summary>
        public static string getBinaryFlagJSObj()
        {
            // Must come before buildMaskArray, which reads m_dict. After the first request this
            // call is only two null checks.
            BuildStaticMembers();

            Dictionary<string, object> result = new Dictionary<string,object>();
            // Keys follow the column array order. The two audit mask columns each get their own
            // array, with identical contents.
            foreach (string flag_column in m_binFlagColumns)
            {
                object[] masks = buildMaskArray(flag_column);
                result[flag_column] = masks;
            }

            // The result is JSON text shaped like
            // {"auditmask":[{"DisplayName":...,"BitName":"EVTCLASS_SESSION","BitValue":1},...],...,"export_flags":[...]}.
            return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(result);
        }

        /// <summary>
        /// Get the JavaScript code in form of a script html element with all the masks.
        /// </summary>
        private string getBinaryFlagScript()
        {
            // The JSON is inserted directly as a JavaScript expression assigned to BIN_FLAG_DEFS
            // without var, so script on the page reads it as a global. The doubled quotes are
            // escapes for the verbatim string.
            return string.Format(@"<script language=""javascript"">
                BIN_FLAG_DEFS = {0};
            </script>", getBinaryFlagJSObj());
        }

        /// <summary>
        /// Write the JavaScript code in form of a script html element with all the masks to the page.
        /// </summary>
        private void registerBinFlagDefs()
        {
            // ASP.NET ignores a second registration with the same type and key "BIN_FLAG_DEFS". It
            // writes the block inside the form, ahead of the page's controls.
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "BIN_FLAG_DEFS", getBinaryFlagScript());
        }
    }
}
