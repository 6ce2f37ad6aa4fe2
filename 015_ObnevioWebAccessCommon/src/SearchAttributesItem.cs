/*
 * Gathers the search types a user can pick for one repository into three lists: fixed basic
 * searches, records management searches when the server has that feature, and one entry per field
 * definition read from the repository's lf.Prop_def table. The constructor reads the saved
 * settings, the records management feature and the NARA option first, then calls Start, and
 * MainRoutine fills the basic list, then the RM list, then the field list. Each read of Result
 * packs what is ready into a dictionary keyed by the list-name constants. The basic and RM lists
 * are handed over once, after their completion flags are set, while field entries are drained
 * under a lock, so successive reads return only the fields added since the previous read.
 */
using System;
using System.Data;
using System.Web;

using LFSO91Lib;

using Obnevio.WebAccess.Common.Configurations;
using Obnevio.WebAccess.Common.Util;
using System.Collections;
using System.Collections.Generic;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Collects, in the background, the basic, records management and field search attributes
    /// that are available in a repository.
    /// </summary>
    public class SearchAttributesItem : AsynchronousBaseClass
    {
        /// <summary>
        /// Positions of the attribute filter that the saved settings can select; BASIC_INDEX is the
        /// default that ReadSelectedFilterSettings starts from when nothing is saved.
        /// </summary>
        public const int BASIC_INDEX = 1;
        public const int TEMPLATE_INDEX = 2;
        public const int RM_INDEX = 3;

        /// <summary>
        /// Keys both of m_attributeLists and of the dictionary that Result hands back, so a reader
        /// of the result finds each array under the same name used here.
        /// </summary>
        public const string BASIC_ATTRIBUTE_LIST = "BasicAttributelist";
        public const string RM_ATTRIBUTE_LIST = "RMAttributelist";
        public const string FIELD_ATTRIBUTE_LIST = "FieldAttributelist";

        private WebAccessSession m_WASession;
        private string m_repository;
        /// <summary>
        /// m_isNARA picks the label for the permanent records search, and m_hasRM decides whether
        /// any RM searches are added at all; both are set in the constructor before Start.
        /// </summary>
        private bool m_isNARA;
        private bool m_hasRM;

        /// <summary>
        /// Holds the lists under construction. The basic and RM entries are SortedLists keyed by
        /// display name, so they come out alphabetically, while the field entry is a List filled in
        /// query order. Result removes the basic and RM entries once they are handed over; the
        /// field entry stays for the life of the object.
        /// </summary>
        private Dictionary<string,IEnumerable> m_attributeLists;
        /// <summary>
        /// Set to true by the background routine only after the matching list is complete; Result
        /// reads a list only when its flag is set and then clears the flag, so each of these two
        /// lists is delivered at most once.
        /// </summary>
        private bool m_basicAttributeListCompleted;
        private bool m_rmAttributeListCompleted;

        /// <summary>
        /// Initialize and populate the attribute lists required
        /// </summary>
        public SearchAttributesItem(string repository, WebAccessSession session)
            : base(null)
        {
            m_WASession = session;
            m_repository = repository;            
            m_attributeLists = new Dictionary<string, IEnumerable>();
            // Basic and RM searches go into SortedLists, so the order of the add calls does not
            // matter; the field list is a plain List because the query already sorts by prop_name.
            m_attributeLists[BASIC_ATTRIBUTE_LIST] = new SortedList();
            m_attributeLists[RM_ATTRIBUTE_LIST] = new SortedList();
            m_attributeLists[FIELD_ATTRIBUTE_LIST] = new List<AttributeInfo>();
            // Reads the saved attribute filter choice for this user and repository before anything
            // else.
            ReadSelectedFilterSettings();

            //get RM information in advance to avoid communicating with the server asychronously
            LFDatabase rep = m_WASession.ConnectionManager.GetRepositoryByName(m_repository);
            ILFServer server = rep.Server;
            // Without this feature the RM list is left empty but is still marked complete.
            m_hasRM = server.HasFeature("Records Management");

            // Any exception while reading the database options is swallowed and leaves m_isNARA at
            // its default false, so the standard permanent records label is used.
            try
            {
                ILFDatabaseOptions options = rep.DatabaseOptions;
                m_isNARA = options.TransferOrAccessionToNARA;
            }
            catch (Exception)
            {
            }

            // Called last so every field MainRoutine reads, including m_hasRM, m_isNARA and the
            // three lists, is set before it runs.
            Start();            
        }

        /// <see cref="AsynchronousBaseClass.Result"/>
        public override AsynchronousBaseClassResult Result
        {
            get
            {
                // Built fresh on each read. The basic and RM keys appear only on the read that
                // follows their completion, while the field key appears on every read, possibly
                // with an empty array.
                Dictionary<string, Object> writeables = new Dictionary<string, object>();

                m_mainRoutineResult = new SearchAttributesResult(this);

                if (m_basicAttributeListCompleted)
                {
                    m_basicAttributeListCompleted = false;
                    SortedList list = (SortedList)m_attributeLists[BASIC_ATTRIBUTE_LIST];
                    AttributeInfo[] attrs = new AttributeInfo[list.Count];
                    // GetValueList yields values in key order, so the array is sorted by display
                    // name; entries named "Tags" and "Comments" come out as Comments, then Tags.
                    list.GetValueList().CopyTo(attrs, 0);
                    writeables[BASIC_ATTRIBUTE_LIST] = attrs;
                    // Removing the entry means later reads neither copy nor resend this list; the
                    // flag cleared above keeps this block from running again and looking up the
                    // missing key.
                    m_attributeLists.Remove(BASIC_ATTRIBUTE_LIST);
                }
                if (m_rmAttributeListCompleted)
                {
                    m_rmAttributeListCompleted = false;
                    SortedList list = (SortedList)m_attributeLists[RM_ATTRIBUTE_LIST];
                    AttributeInfo[] attrs = new AttributeInfo[list.Count];
                    list.GetValueList().CopyTo(attrs, 0);
                    writeables[RM_ATTRIBUTE_LIST] = attrs;
                    m_attributeLists.Remove(RM_ATTRIBUTE_LIST);
                }
                // The field entry is never removed, so this block runs on every read and drains
                // whatever the field query has added since the last one.
                if (m_attributeLists.ContainsKey(FIELD_ATTRIBUTE_LIST))
                {
                    List<AttributeInfo> list = (List<AttributeInfo>)m_attributeLists[FIELD_ATTRIBUTE_LIST];
                    // Locks the same list object that AddFieldSearches locks when adding, so the
                    // count, the copy and the removal all see one consistent set of items.
                    lock (list)
                    {
                        int count = list.Count;
                        AttributeInfo[] attrs = new AttributeInfo[count];
                        list.CopyTo(0, attrs, 0, count);
                        writeables[FIELD_ATTRIBUTE_LIST] = attrs;
                        // Removes exactly the items copied; if 40 fields were added before the
                        // first read and 25 more before the second, the reads return 40 and then
                        // 25 items.
                        list.RemoveRange(0, count);
                    }
                }

                m_mainRoutineResult.Result = writeables;
                return m_mainRoutineResult;
            }
        }

        /// <summary>
        /// Essential routine of thread.
        /// This will call individual helper thread to populate the listing
        /// </summary>
        protected override void MainRoutine()
        {
            // Order matters for delivery: the basic list is complete before RM searches start, and
            // field entries only begin to arrive after both fixed lists are done.
            AddBasicSearches();
            AddRMSearches();
            AddFieldSearches();             
        }

        /// <summary>
        /// Populate the list with fields search types
        /// </summary>
        private void AddFieldSearches()
        {
            // Looks up the repository again by name; this runs in MainRoutine, after the
            // constructor has finished.
            LFDatabase rep = m_WASession.ConnectionManager.GetRepositoryByName(m_repository);
            Dictionary<int, string> fieldTypes = new Dictionary<int, string>();
            // Maps each Field_Type value to a localized label looked up by the enum member's name;
            // that label ends up in parentheses at the end of each field's description.
            System.Array fields = Enum.GetValues(typeof(Field_Type));
            foreach (Field_Type type in fields)
            {
                fieldTypes[(int)type] = StringTable.GetString(type.ToString());
            }

            string queryString;
            // Columns are read back by 1-based position in the order selected here: name, id,
            // type, description, indexed flag. Rows come sorted by name.
            queryString = string.Format("SELECT prop_name, prop_id, prop_type, prop_descrip, indexed FROM lf.Prop_def ORDER BY prop_name ASC");

            // The query is disposed after all rows have been read.
            LFQuery query = rep.CreateQuery();
            query.Command = queryString;

            query.BeginSearch(true);
            ILFQueryResult queryResult = query.GetResult();
            long querycolumnCount = queryResult.ColumnCount;

            List<AttributeInfo> list = (List<AttributeInfo>)m_attributeLists[FIELD_ATTRIBUTE_LIST];
            // Rows are read only when the result reports at least one column.
            if (querycolumnCount >= 1)
            {
                while (queryResult.Next())
                {
                    // These defaults stand when a column is null; a missing id or name leaves 0 or
                    // "" and the row is skipped below.
                    int fieldId = 0;
                    string fieldName = "";
                    Field_Type fieldType = 0;
                    string fieldDescription = null;
                    bool fieldIsIndexed = false;

                    // Each column is checked both for a null object and for a null value before it
                    // is read.
                    LFQueryColumn queryColumn = (LFQueryColumn)queryResult.GetColumnByIndex(1);
                    if (queryColumn != null && !queryColumn.IsNull)
                    {
                        fieldName = queryColumn.String;
                    }

                    queryColumn = (LFQueryColumn)queryResult.GetColumnByIndex(2);
                    if (queryColumn != null && !queryColumn.IsNull)
                    {
                        // int.Parse throws if the id column holds text that is not a whole number,
                        // which ends the field scan.
                        fieldId = int.Parse(queryColumn.String);
                    }

                    queryColumn = (LFQueryColumn)queryResult.GetColumnByIndex(3);
                    if (queryColumn != null && !queryColumn.IsNull)
                    {
                        // Converts the stored type text through MetadataUtility; fieldType stays 0
                        // when the column is null.
                        fieldType = MetadataUtility.GetFieldType(queryColumn.String);
                    }

                    queryColumn = (LFQueryColumn)queryResult.GetColumnByIndex(4);
                    if (queryColumn != null && !queryColumn.IsNull)
                    {
                        fieldDescription = queryColumn.String;
                    }

                    queryColumn = (LFQueryColumn)queryResult.GetColumnByIndex(5);
                    if (queryColumn != null && !queryColumn.IsNull)
                    {
                        // Only an integer value of exactly 1 counts as indexed.
                        fieldIsIndexed = (queryColumn.Int == 1);
                    }

                    // Skips rows without an id or name and every 64-bit integer field, so those
                    // never appear as search attributes.
                    if (fieldId != 0 && fieldName != "" && fieldType != Field_Type.LONGINT64)
                    {
                        AttributeInfo info = new AttributeInfo();
                        info.Name = fieldName;
                        info.Description = String.Empty;
                        if (!String.IsNullOrEmpty(fieldDescription))
                        {
                            info.Description += fieldDescription + " ";
                        }
                        // A field described as "Invoice number" gets "Invoice number (L)", where L
                        // is the localized label for its type; with no description the text is
                        // just "(L)".
                        info.Description += String.Format("({0})", fieldTypes[(int)fieldType]);
                        info.IsField = true;
                        info.IsIndexed = fieldIsIndexed;

                        // Create a string id in the specified format
                        info.ID = MakeID(fieldType, fieldId);

                        // Each item is added under the list's lock so a concurrent Result read
                        // cannot copy or remove items while the list is changing.
                        lock (list)
                        {
                            list.Add(info);
                        }
                    }
                }
            }
            query.Dispose();
        }

        /// <summary>
        /// Add all basic searches to the available search attribute list
        /// </summary>
        private void AddBasicSearches()
        {
            // Each call below adds one entry keyed by its localized name; SortedList.Add throws if
            // two search types share a display name.
            SortedList list = (SortedList)m_attributeLists[BASIC_ATTRIBUTE_LIST];

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Basic),
                                 StringTable.GetString(StringTable.SearchType_Basic_Description), "Basic");

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Text),
                                 StringTable.GetString(StringTable.SearchType_Text_Description), Constants.TEXT_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_WithIn_Folder),
                                 StringTable.GetString(StringTable.SearchType_WithIn_Folder_Description), "SearchFolder");

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_AnyField),
                                 StringTable.GetString(StringTable.SearchType_AnyField_Description), Constants.ANY_FIELD_SEARCH);
                                
            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Template),
                                 StringTable.GetString(StringTable.SearchType_Template_Description), Constants.TEMPLATE_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Last_Modified),
                                 StringTable.GetString(StringTable.SearchType_Last_Modified_Description), Constants.LAST_MODIFIED);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Created),
                                 StringTable.GetString(StringTable.SearchType_Created_Description), Constants.CREATED);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Comments),
                                 StringTable.GetString(StringTable.SearchType_Comments_Description), Constants.ENTRY_COMMENTS);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Name),
                                 StringTable.GetString(StringTable.SearchType_Name_Description), Constants.ENTRY_NAME);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Pages),
                                 StringTable.GetString(StringTable.SearchType_Pages_Description), Constants.ENTRY_PAGE_COUNT);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_ECF),
                                 StringTable.GetString(StringTable.SearchType_ECF_Description), Constants.ECF_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Tags),
                                 StringTable.GetString(StringTable.SearchType_Tags_Description), Constants.TAG_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Links),
                                 StringTable.GetString(StringTable.SearchType_Links_Description), Constants.LINK_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Annotation_Text),
                                 StringTable.GetString(StringTable.SearchType_Annotation_Text_Description), Constants.ANNOTATION_TEXT_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Stamp_Name),
                                 StringTable.GetString(StringTable.SearchType_Stamp_Name_Description), Constants.ANNOTATION_STAMP_NAME_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_CreatedBy),
                                 StringTable.GetString(StringTable.SearchType_CreatedBy_Description), "Creator");

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Versions),
                                 StringTable.GetString(StringTable.SearchType_Versions_Description), Constants.VERSIONS_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Owner),
                                 StringTable.GetString(StringTable.SearchType_Owner_Description), "Owner");

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_CheckedOutBy),
                                 StringTable.GetString(StringTable.SearchType_CheckedOutBy_Description), Constants.CHECKEDOUT_USER_SEARCH);

            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_withIn_Volume),
                                 StringTable.GetString(StringTable.SearchType_withIn_Volume_Description), Constants.VOLUME_SEARCH);

            //adding Entry Type
            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Entry_Type),
                                 StringTable.GetString(StringTable.SearchType_Entry_Type_Description), Constants.ENTRY_TYPE);

            //adding workflow entry status
            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_BpStatus),
                                 StringTable.GetString(StringTable.SearchType_BpStatus_Description), Constants.BP_STATUS);

            //Custom Queries
            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Custom),
                                 StringTable.GetString(StringTable.SearchType_Custom_Description), Constants.CUSTOM_QUICK_SEARCH);

            // The entry ID search is the only conditional basic search; it depends on the current
            // connection holding the READ_ALL_ENTRIES feature right.
            Repository rep = m_WASession.ConnectionManager.GetRepositoryByNameEx(m_repository);
            ILFConnection conn = rep.Conn;
            if (conn.get_HasFeatureRight(Feature_Right.READ_ALL_ENTRIES)) //show entry ID option only if admin
            {
                AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Entry_ID),
                                     StringTable.GetString(StringTable.SearchType_Entry_ID_Description), Constants.ENTRY_ID);
            }
            AddBasicSearch(list, StringTable.GetString(StringTable.SearchType_Digital_Signatures),
                                    StringTable.GetString(StringTable.SearchType_Digital_Signatures_Description),
                                    Constants.DIGITAL_SIGNATURE);

            // Set last so Result never copies a half-filled basic list.
            m_basicAttributeListCompleted = true;
        }

        /// <summary>
        /// Builds a non-field AttributeInfo; IsField false separates these from repository field
        /// entries, whose ID uses the f-type:id form from MakeID instead of a fixed search ID.
        /// </summary>
        private void AddBasicSearch(SortedList list, String name, String description, String ID)
        {
            AttributeInfo info = new AttributeInfo();
            info.Name = name;
            info.Description = description;
            info.IsField = false;
            info.ID = ID;
            list.Add(info.Name, info);
        }

        /// <summary>
        /// Add all the rm search types provided the repository has RM
        /// </summary>
        private void AddRMSearches()
        {
            SortedList list = (SortedList)m_attributeLists[RM_ATTRIBUTE_LIST];
            // When the repository's server lacks records management the list stays empty, and
            // Result delivers it as an empty array.
            if (m_hasRM)
            {
                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_RECORDS_SERIES"),
                                    StringTable.GetString("RMSEARCHTYPE_RECORDS_SERIES_DESCRIPTION"), "RM_Series");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_RECORD_FOLDER_NAME"),
                                  StringTable.GetString("RMSEARCHTYPE_RECORD_FOLDER_NAME_DESCRIPTION"), "RM_RecordFolderName");

                // Both branches use the ID RM_PermanentRecords; only the displayed name and
                // description change with the NARA option.
                if (m_isNARA)
                {
                    AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_NARA_RECORDS"),
                                       StringTable.GetString("RMSEARCHTYPE_NARA_RECORDS_DESCRIPTION"), "RM_PermanentRecords");
                }
                else
                {
                    AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_PERMANENT_RECORDS"),
                                      StringTable.GetString("RMSEARCHTYPE_PERMANENT_RECORDS_DESCRIPTION"), "RM_PermanentRecords");
                }

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_VITAL_RECORDS"),
                                  StringTable.GetString("RMSEARCHTYPE_VITAL_RECORDS_DESCRIPTION"), "RM_VitalRecords");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_FROZEN_RECORDS"),
                  StringTable.GetString("RMSEARCHTYPE_FROZEN_RECORDS_DESCRIPTION"), "RM_FrozenRecords");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_CUTOFF"),
                                  StringTable.GetString("RMSEARCHTYPE_CUTOFF_DESCRIPTION"), "RM_Cutoff");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_CUTOFF_INSTRUCTION"),
                                  StringTable.GetString("RMSEARCHTYPE_CUTOFF_INSTRUCTION_DESCRIPTION"), "RM_CutoffInstruction");
                
                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_CUTOFF_INSTRUCTION_TYPE"),
                                  StringTable.GetString("RMSEARCHTYPE_CUTOFF_INSTRUCTION_TYPE_DESCRIPTION"), "RM_CutoffInstructionType");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_DISPOSITION"),
                                  StringTable.GetString("RMSEARCHTYPE_DISPOSITION_DESCRIPTION"), "RM_Disposition");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_CURRENT_LOCATION"),
                                  StringTable.GetString("RMSEARCHTYPE_CURRENT_LOCATION_DESCRIPTION"), "RM_CurrentLocation");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_RETENTION_SCHEDULE"),
                                  StringTable.GetString("RMSEARCHTYPE_RETENTION_SCHEDULE_DESCRIPTION"), "RM_RetentionSchedule");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_DISPOSITION_AUTHORITY"),
                                  StringTable.GetString("RMSEARCHTYPE_DISPOSITION_AUTHORITY_DESCRIPTION"), "RM_DispositionAuthority");

                AddRMSearch(list, StringTable.GetString("RMSEARCHTYPE_EVENT_TYPE"),
                                  StringTable.GetString("RMSEARCHTYPE_EVENT_TYPE_DESCRIPTION"), "RM_EventType");
            }
            // Set whether or not any RM search was added, so the list is handed over even when
            // empty.
            m_rmAttributeListCompleted = true;
        }

        /// <summary>
        /// Same as AddBasicSearch but used for the RM list; a duplicate display name throws here
        /// too.
        /// </summary>
        private void AddRMSearch(SortedList list, String name, String description, String ID)
        {
            AttributeInfo info = new AttributeInfo();
            info.Name = name;
            info.Description = description;
            info.IsField = false;
            info.ID = ID;
            list.Add(info.Name, info);
        }

        /// <summary>
        /// Returns string ID based on the fieldType and fieldId.
        /// </summary>
        /// <param name="fieldType">the type of the field</param>
        /// <param name="fieldId">the id of the field attribute</param>
        /// <returns>the string ID</returns>
        private string MakeID(Field_Type fieldType, int fieldId)
        {
            int storedType;
            // Maps each field type to a stored type number; any type not listed falls back to 1,
            // the same as STRING.
            switch (fieldType)
            {
                case Field_Type.STRING:
                    storedType = 1;
                    break;
                case Field_Type.LONGINT:
                    storedType = 2;
                    break;
                case Field_Type.DATE:
                    storedType = 3;
                    break;
                case Field_Type.TIME:
                    storedType = 4;
                    break;
                case Field_Type.DOUBLE:
                    storedType = 5;
                    break;       
                case Field_Type.BLOB_STRING:
                    storedType = 6;
                    break;
                case Field_Type.LONGINT64:
                    storedType = 7;
                    break;
                case Field_Type.DATE_TIME:
                    storedType = 8;
                    break;
                case Field_Type.BOOLEAN:
                    storedType = 9;
                    break;
                default:
                    storedType = 1;
                    break;
            }

            // A DATE field with id 12 gives "f3:12"; a STRING field with id 7 gives "f1:7".
            return "f" + storedType.ToString() + ":" + fieldId.ToString();
        }

        /// <summary>
        /// Read selected attribute filter index from settings
        /// </summary>
        private void ReadSelectedFilterSettings()
        {
            LFDatabase rep = m_WASession.ConnectionManager.GetRepositoryByName(m_repository);
            UserSettings.UserSettings usersettings = m_WASession.ConnectionManager.GetUserSettings(rep);
            String settings = usersettings["[WEBACCESS]SearchAttributes-Settings"];
            // Starts at BASIC_INDEX for when no setting is saved or it is empty.
            int selectedIndex = BASIC_INDEX;
            if (!String.IsNullOrEmpty(settings))
            {
                // Only the part before the first semicolon is used; a saved value of "2;xyz" gives
                // 2.
                String[] parameters = settings.Split(";".ToCharArray());

                if (parameters.Length > 0)
                {
                    // When that part is not a number, TryParse sets selectedIndex to 0 rather than
                    // keeping BASIC_INDEX.
                    int.TryParse(parameters[0], out selectedIndex);
                }
            }
        }
    }
}
