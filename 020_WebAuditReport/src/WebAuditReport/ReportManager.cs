/*
 * Stores report settings as XML files under App_Data/report_templates, in a folder named after the
 * user or in the shared "public" folder, and reads them back into an OverallReportParams.
 * Save_Report writes the sections in a fixed order and LoadReportFile reads them in that same
 * order with strict ReadStartElement/ReadEndElement calls, so any change to one side must be
 * mirrored on the other. Every entry point turns the username into a folder name by replacing
 * backslashes with dots, and uses IsInFolder to check that a built path stays directly inside the
 * intended folder. The remaining methods list, share, rename and delete the stored files. Three
 * reserved names mark built-in reports that users cannot save over.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace WebAuditReport
{
    /// <summary>
    /// Handles the creation and management of report templates
    /// </summary>
    public static class ReportManager
    {
        // Template storage, moved to AppData folders
        static string default_path = Global.AppPath + "App_Data/report_templates/";
        /// <summary>
        /// Folder name for shared reports. Private reports instead use the sanitized username as
        /// their folder name, next to this one under default_path.
        /// </summary>
        const string SharedFolder = "public";

        // The multiusage version of Save_Report
        public static bool Save_Report(string reportname, bool shared, OverallReportParams reportParams, string username)
        {
            // Sanitize username (replace "\" with ".")
            string username_local = username.Replace(@"\", ".");
            // If report is shared, place in shared report folder.  If not, place into user's folder.
            string reportFolder = (shared) ? default_path + SharedFolder + "/" : default_path + username_local + "/";
            // The target folder is created on the first save, so a new user or an empty shared
            // area needs no setup.
            if (!Directory.Exists(reportFolder))
                Directory.CreateDirectory(reportFolder);

            // Indentation only affects layout. The loader steps over the resulting whitespace
            // because IsStartElement and ReadStartElement move to the next content node first.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;


            // This runs before any file is opened. The plain Exception it throws is not caught
            // here, so it reaches the caller, and no file is written for a reserved name.
            AvoidReservedNames(reportname);  // raises an exception if the name is reserved

            // The report name is appended to the folder path as is. Any separators or ".."
            // segments it contains are only resolved by the IsInFolder check that follows.
            string filename = reportFolder + reportname + @".xml";
            // Example: with folder ".../alice/" and a name of "..\bob\x", the full path resolves
            // into ".../bob". That differs from ".../alice", so the save is refused with an
            // ArgumentException.
            if (!IsInFolder(reportFolder, filename))
                throw new ArgumentException("Invalid report name.", "reportname");
            // XmlWriter.Create with a file name creates or overwrites the file. Saving under an
            // existing name therefore replaces that report completely.
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
            {
                // Only XmlException becomes a false result. IO or other exceptions propagate to
                // the caller, and the using block still disposes the writer on either path.
                try
                {
                    // Passing true writes standalone="yes" in the XML declaration. The loader's
                    // first Read lands on that declaration, and IsStartElement then skips to the
                    // root.
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("WebAuditReport");


                    // Save general parameters

                    // pagesize
                    writer.WriteStartElement("pagesize");
                    // pagesize must be the first child of the root, because LoadReportFile reads
                    // it unconditionally right after the root start tag.
                    writer.WriteValue(reportParams.PageSize);
                    writer.WriteEndElement();

                    // columnOrderWidths is optional. The loader only consumes it when it is the
                    // next element, so omitting it for an empty state keeps files valid.
                    if (!reportParams.columnDisplayState.isEmpty())
                    {
                        writer.WriteStartElement("columnOrderWidths");
                        writer.WriteValue(reportParams.columnDisplayState.ToSerializedString());
                        writer.WriteEndElement();
                    }

                    // timezone
                    writer.WriteStartElement("timezone");

                    // displayMode and offset are both required by the loader, which reads them as
                    // an int and a double, in this order, inside the timezone element.
                    writer.WriteStartElement("displayMode");
                    writer.WriteValue(reportParams.TimezoneSettings.TimezoneDisplayMode);
                    writer.WriteEndElement();

                    writer.WriteStartElement("offset");
                    writer.WriteValue(reportParams.TimezoneSettings.BrowserTimezoneOffset);
                    writer.WriteEndElement();

                    // Closes the timezone element.
                    writer.WriteEndElement();


                    // write users and intervals
                    if (reportParams.selectedUsers.Count > 0)
                    {
                        // An empty list writes nothing. The loader's while loop over "User"
                        // elements then simply runs zero times.
                        Save_Users(reportParams.selectedUsers, writer);
                    }

                    // write users and intervals
                    if (reportParams.filteredUsers.Count > 0)
                    {
                        // Filtered users reuse the User layout under a different element name.
                        // That name alone decides which list the loader fills.
                        Save_FilteredUsers(reportParams.filteredUsers, writer);
                    }


                    if (reportParams.selectedIntervals.Count > 0)
                    {
                        // Each interval is stored as a single string. Add_Interval passes it to
                        // Interval.Deserialize and drops any entry for which that returns null.
                        Save_Intervals(reportParams.selectedIntervals, writer);
                    }

                    // write criteria
                    Save_WholeCriteria(reportParams.criteria, writer);

                    // write events
                    Save_WholeEventSelection(reportParams.options, writer);
                    // The Chart section is only written when preferences exist, and the loader
                    // treats it as optional.
                    if (reportParams.HasChartPreferences)
                    {
                        Save_ChartPreferences(reportParams, writer);
                    }

                    // Closes the WebAuditReport root. WriteEndDocument would also close any
                    // element still left open.
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                catch (XmlException)
                {
                    return false;
                }
            }

            // true is reached only when all sections were written without an XmlException.
            return true;
        }


        /// <summary>
        /// raises an exception if the report name is reserved.
        /// </summary>
        /// <param name="reportname"></param>
        private static void AvoidReservedNames(string reportname)
        {
            // These keys must match the reservedNames array in GetReportName. That method uses
            // them to mark the built-in reports as protected.
            string[] reservedNames = { "DELETIONS", "FAILED_LOGONS", "PAGE_CREATION" };

            foreach (string name in reservedNames)
            {
                string localizedName = lString.localize(name);
                // Two checks are made. An exact, case-sensitive match against the localized text,
                // and a case-insensitive match against the key with underscores replaced by
                // spaces. For example, "failed logons" matches "FAILED LOGONS", which is the file
                // name used for that built-in report.
                if (localizedName == reportname || string.Equals(name.Replace('_', ' '), reportname, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new Exception(lString.localize("RESERVED_REPORT_NAME"));
                }
            }
        }


        // auxilliary function
        private static void Save_Users(List<User> users, XmlWriter writer)
        {
            // Writes one User element per list entry, in list order, so the loaded list keeps the
            // same order.
            foreach (User user in users)
            {
                writer.WriteStartElement("User");
                // The user type is stored as the numeric value of the enum. Add_User casts that
                // number back, so renumbering UserType members would change the meaning of saved
                // files.
                writer.WriteAttributeString("Type", ((int)(user.type)).ToString());
                writer.WriteElementString("Name", user.name);
                writer.WriteElementString("Id", user.id.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Same layout as Save_Users, but under the "FilteredUser" element name that
        /// Add_FilteredUser expects.
        /// </summary>
        private static void Save_FilteredUsers(List<User> users, XmlWriter writer)
        {
            foreach (User user in users)
            {
                writer.WriteStartElement("FilteredUser");
                writer.WriteAttributeString("Type", ((int)(user.type)).ToString());
                writer.WriteElementString("Name", user.name);
                writer.WriteElementString("Id", user.id.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Intervals are written as bare "Interval" elements directly under the root, with no
        /// wrapping element.
        /// </summary>
        private static void Save_Intervals(List<Interval> intervals, XmlWriter writer)
        {
            foreach (Interval interval in intervals)
            {
                writer.WriteElementString("Interval", interval.Serialize());
            }
        }

        /// <summary>
        /// Written layout: CriterionSet holds a DatafieldId, then Criterion elements. Each
        /// Criterion holds a CriterionDef/Type, then one "Operands" element per operand, each with
        /// an Id and a Value.
        /// </summary>
        private static void Save_WholeCriteria(WholeCriteria criteria, XmlWriter writer)
        {
            writer.WriteStartElement("WholeCriteria");
            foreach (CriterionSet cset in criteria.csets)
            {
                // Sets not in use and criteria not in use are skipped entirely. After loading,
                // only the saved ones are marked selected or receive operands.
                if (cset.isInUse())
                {
                    writer.WriteStartElement("CriterionSet");
                    writer.WriteElementString("DatafieldId", cset.FieldID);
                    foreach (Criterion c in cset)
                    {
                        if (c.InUse)
                        {
                            writer.WriteStartElement("Criterion");
                            writer.WriteStartElement("CriterionDef");
                            // The enum name is written as text. Load_Criterias turns it back with
                            // Enum.Parse, which needs the exact member name, so renaming a
                            // CriterionType member stops older files from loading.
                            writer.WriteElementString("Type", c.CriterionType.ToString());
                            writer.WriteEndElement();

                            foreach (Operand operand in c.Operands)
                            {
                                // Despite the plural element name, each "Operands" element holds
                                // exactly one operand.
                                writer.WriteStartElement("Operands");
                                writer.WriteStartElement("Id");
                                writer.WriteValue(operand.id);
                                writer.WriteEndElement();
                                writer.WriteElementString("Value", operand.val);

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();

                        } // if
                    } //foreach
                    writer.WriteEndElement();

                } // if
            } // foreach
            writer.WriteEndElement();  // ISearch.WholeCriteria
        }

        /// <summary>
        /// Every event group is written, whether or not it has selections. Each group carries its
        /// id, its setAll flag, its selected column options and its selected event types, in this
        /// order.
        /// </summary>
        private static void Save_WholeEventSelection(WholeEventSelection options, XmlWriter writer)
        {
            writer.WriteStartElement("WholeEventSelection");
            foreach (EventGroupOption option in options)
            {
                writer.WriteStartElement("EventGroupOption");

                writer.WriteStartElement("EventGroupId");
                // The group id written here is the key Load_Events passes to events.Find on the
                // way back.
                writer.WriteValue(option.group.id);
                writer.WriteEndElement();

                writer.WriteStartElement("setAll");
                writer.WriteValue(option.setAll);
                writer.WriteEndElement();

                // Column options sit inside the group element, before the EventOption elements,
                // which matches the order of the two loops in Load_Events.
                Save_ColumnOptions(option.options, writer);
                foreach (EventOption evtype in option.events)
                {
                    // Only selected event types are saved. Load_Events marks the listed ones as
                    // selected.
                    if (evtype.selected)
                    {
                        writer.WriteStartElement("EventOption");
                        writer.WriteElementString("EventType", evtype.et.type.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();  //ISearch.EventGroupOption
            }
            writer.WriteEndElement(); // ISearch.WholeEventSelection
        }



        //auxilliary function
        public static bool Save_ColumnOptions(List<ColumnOption> coList, XmlWriter writer)
        {
            try
            {
                foreach (ColumnOption option in coList)
                {
                    if (option.selected)
                    {
                        writer.WriteStartElement("ColumnOption");
                        writer.WriteStartElement("Display");
                        writer.WriteValue(option.display);
                        writer.WriteEndElement();
                        writer.WriteElementString("DatafieldId", option.FieldID);

                        writer.WriteEndElement(); // ColumnOption
                    }
                }
            }
            catch (XmlException)
            {
                return false;

            }
            return true;
        }


        // auxillary function
        public static bool Save_ChartPreferences(OverallReportParams param, XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Chart");
                writer.WriteStartElement("xAxisSelection");
                // A null selection is written as an empty string. This keeps the element present,
                // and the loader turns empty content back into "".
                writer.WriteValue(((!string.IsNullOrEmpty(param.ChartXAxisSelection)) ? param.ChartXAxisSelection : ""));
                writer.WriteEndElement(); // xAxisSelection
                writer.WriteStartElement("seriesSelection");
                writer.WriteValue(((!string.IsNullOrEmpty(param.ChartSeriesSelection)) ? param.ChartSeriesSelection : ""));
                writer.WriteEndElement(); // seriesSelection
                writer.WriteStartElement("timeUnitSelection");
                // Time unit and style are written as numbers. The loader reads both with
                // ReadContentAsInt.
                writer.WriteValue(param.ChartTimeUnitSelection);
                writer.WriteEndElement(); // timeUnitSelection
                writer.WriteStartElement("styleSelection");
                writer.WriteValue(param.ChartStyleSelection);
                writer.WriteEndElement(); // styleSelection
                writer.WriteEndElement(); // ISearch.Chart
            }
            catch (XmlException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the path is outside the allowed folders or when the root element is
        /// not WebAuditReport. Malformed content surfaces as exceptions from the reader instead.
        /// Values are written into the passed reportParams.
        /// </summary>
        internal static bool LoadReportFile(string reportFile, OverallReportParams reportParams, string username)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            string reportDefinitionPath = reportFile;
            // The file must lie under the shared folder or under this user's folder, using the
            // same dot-for-backslash username mapping as Save_Report.
            if (!reportFile.StartsWith(default_path + SharedFolder + "/", StringComparison.CurrentCulture)
                && !reportFile.StartsWith(default_path + username.Replace(@"\", ".") + "/", StringComparison.CurrentCulture))
            {
                return false;
            }

            // Default reader settings are used, so whitespace nodes from the indented output are
            // kept. Each read step relies on IsStartElement or ReadStartElement to skip over them.
            using (XmlReader reader = XmlReader.Create(reportDefinitionPath, settings))
            {
                // read beginning of the configuration
                reader.Read();
                // IsStartElement first moves past the XML declaration and any whitespace, then
                // checks the root name.
                if (!reader.IsStartElement("WebAuditReport")) return false;

                // Moves off the root start tag into its children. Each section below must then
                // appear in the order Save_Report writes it.
                reader.Read();
                // 1. Look for general report options (only one)
                // <pagesize>
                reader.ReadStartElement("pagesize");
                // Throws if the content is not an integer. There is no catch in this method, so
                // the caller receives the exception.
                reportParams.PageSize = reader.ReadContentAsInt();
                reader.ReadEndElement();

                // <columnOrderWidths>

                if (reader.IsStartElement("columnOrderWidths"))
                {
                    // An empty columnOrderWidths element has no end tag. ReadStartElement alone
                    // consumes it, and calling ReadEndElement here would fail.
                    if (reader.IsEmptyElement)
                        reader.ReadStartElement("columnOrderWidths");
                    else
                    {
                        reader.ReadStartElement("columnOrderWidths");
                        reportParams.columnDisplayState.FromSerializedString(reader.ReadContentAsString());
                        reader.ReadEndElement();
                    }
                }

                // <timezone>
                reader.ReadStartElement("timezone");
                // Both timezone children are required. A file without them fails at this point,
                // because ReadStartElement throws when the expected element is missing.
                reader.ReadStartElement("displayMode");
                reportParams.TimezoneSettings.TimezoneDisplayMode = reader.ReadContentAsInt();
                reader.ReadEndElement();
                reader.ReadStartElement("offset");
                reportParams.TimezoneSettings.BrowserTimezoneOffset = reader.ReadContentAsDouble();
                reader.ReadEndElement();
                // Closes the timezone element.
                reader.ReadEndElement();


                // 2. Look for users
                while (reader.IsStartElement("User"))
                {
                    // Add_User consumes the whole User element, so the loop ends once the next
                    // sibling has a different name.
                    Add_User(reader, reportParams.selectedUsers);
                }

                // 3. Look for filtered users
                while (reader.IsStartElement("FilteredUser"))
                {
                    Add_FilteredUser(reader, reportParams.filteredUsers);
                }

                // 4. Look for intervals
                while (reader.IsStartElement("Interval"))
                {
                    // Intervals follow the filtered users. This order matches the writer.
                    Add_Interval(reader, reportParams.selectedIntervals);
                }

                // 5. Look for Criterias
                if (reader.IsStartElement("WholeCriteria"))
                {
                    // An empty WholeCriteria, which Save_Report writes when no sets are in use, is
                    // consumed without calling Load_Criterias.
                    if (reader.IsEmptyElement)
                        reader.ReadStartElement("WholeCriteria");
                    else
                    {
                        reader.ReadStartElement("WholeCriteria");
                        Load_Criterias(reader, reportParams.criteria);
                        reader.ReadEndElement();
                    }
                }

                // 6. Look for Event Selection
                if (reader.IsStartElement("WholeEventSelection") && !reader.IsEmptyElement)
                {
                    if (reader.IsEmptyElement)
                        reader.ReadStartElement("WholeEventSelection");
                    else
                    {
                        reader.ReadStartElement("WholeEventSelection");
                        // Load_Events first clears every column selection and then applies the
                        // groups found in the file.
                        Load_Events(reader, reportParams.options);
                        reader.ReadEndElement();
                    }
                }

                // 7. Look for Chart Display Options.
                if (reader.IsStartElement("Chart"))
                {
                    if (reader.IsEmptyElement)
                        reader.ReadStartElement("Chart");
                    else
                    {
                        reader.ReadStartElement("Chart");
                        // Load_ChartPreferences resets the chart fields before reading, so values
                        // from earlier state do not carry over.
                        Load_ChartPreferences(reader, reportParams);
                        reader.ReadEndElement();
                    }
                }
            }  // using
            // Reaching this point means every section present was read. The closing root tag is
            // not checked.
            return true;
        }  // LoadReport

        // auxilliary function to 'LoadFromReport'
        private static void Add_User(XmlReader reader, List<User> users)
        {
            // The Type attribute can only be read while the reader sits on the start tag, so it is
            // taken before ReadStartElement moves past it. int.Parse throws if the attribute is
            // missing or not a number.
            UserType utype = (UserType)(int.Parse(reader.GetAttribute("Type")));
            reader.ReadStartElement("User");

            reader.ReadStartElement("Name");
            string userName = reader.ReadString();
            reader.ReadEndElement();

            reader.ReadStartElement("Id");
            // Id is read as text and converted. A non-numeric value throws a FormatException.
            int id = Convert.ToInt32(reader.ReadString());

            User user = new User(userName, id);
            user.type = utype;
            users.Add(user);
            // This closes the Id element. The next call closes User, leaving the reader on the
            // following sibling for the caller's loop.
            reader.ReadEndElement();

            reader.ReadEndElement();
        }



        // auxilliary function to 'LoadFromReport'
        private static void Add_FilteredUser(XmlReader reader, List<User> users)
        {
            // Mirrors Add_User for the "FilteredUser" element name.
            UserType utype = (UserType)(int.Parse(reader.GetAttribute("Type")));
            reader.ReadStartElement("FilteredUser");

            reader.ReadStartElement("Name");
            string userName = reader.ReadString();
            reader.ReadEndElement();

            reader.ReadStartElement("Id");
            int id = Convert.ToInt32(reader.ReadString());

            User user = new User(userName, id);
            user.type = utype;
            users.Add(user);
            reader.ReadEndElement();

            reader.ReadEndElement();
        }

        // auxilliary function to 'LoadFromReport'
        private static void Add_Interval(XmlReader reader, List<Interval> intervals)
        {
            // The element is consumed even when deserialization fails, so one bad interval does
            // not stop the loop that follows.
            reader.ReadStartElement("Interval");
            string intervalName = reader.ReadString();
            Interval interval = Interval.Deserialize(intervalName);
            if (interval != null)
                intervals.Add(interval);
            reader.ReadEndElement();
        }

        // auxilliary function to 'LoadFromReport'
        private static void Load_Criterias(XmlReader reader, WholeCriteria criterias)
        {
            while (reader.IsStartElement("CriterionSet"))
            {
                reader.ReadStartElement("CriterionSet");
                // read datafieldId
                reader.ReadStartElement("DatafieldId");
                string fieldId = reader.ReadString();
                // The set comes from the existing criteria structure rather than a new object.
                // Loading marks it selected and fills in its criteria.
                CriterionSet cset = criterias.Find(fieldId);
                cset.selected = true;
                reader.ReadEndElement();   // end of datafield

                while (reader.IsStartElement("Criterion"))
                {
                    // read the Criterior def
                    reader.ReadStartElement("Criterion");
                    reader.ReadStartElement("CriterionDef");
                    reader.ReadStartElement("Type");
                    // Enum.Parse is case-sensitive here and throws for a name that is not a
                    // CriterionType member. The matching criterion is then looked up within the
                    // set.
                    Criterion criterion = cset.Find((CriterionType)Enum.Parse(typeof(CriterionType), reader.ReadContentAsString()));
                    reader.ReadEndElement();  // end of Type
                    reader.ReadEndElement();  // end of CriterionDef

                    while (reader.IsStartElement("Operands"))
                    {
                        // read an operand
                        reader.ReadStartElement("Operands");
                        // read id
                        reader.ReadStartElement("Id");
                        // Operand ids are integers, matching WriteValue(operand.id) on the save
                        // side.
                        int opId = reader.ReadContentAsInt();
                        reader.ReadEndElement(); // end of opId
                        // read value
                        reader.ReadStartElement("Value");
                        string val = reader.ReadString();
                        reader.ReadEndElement(); // end of value;
                        // create and add an operand to the criterion
                        criterion.AddOperand(new Operand(opId, val));
                        reader.ReadEndElement(); // end of opId-value pair
                    } // while
                    // end of criterion
                    reader.ReadEndElement();
                } // while
                  // end of csets
                reader.ReadEndElement();
            } // while
        }

        // auxilliary function to 'LoadFromReport'
        private static void Load_ChartPreferences(XmlReader reader, OverallReportParams param)
        {
            // Defaults are set first. They remain when an element is empty and no content is read.
            param.ChartXAxisSelection = "";
            param.ChartSeriesSelection = "";
            param.ChartTimeUnitSelection = 0;
            param.ChartStyleSelection = 0;

            // IsEmptyElement is captured before ReadStartElement moves the reader. For an empty
            // element there is no end tag, so ReadEndElement is called only on the non-empty path.
            bool isempty = reader.IsEmptyElement;
            reader.ReadStartElement("xAxisSelection");
            if (!isempty)
            {
                param.ChartXAxisSelection = reader.ReadString();
                reader.ReadEndElement();
            }

            isempty = reader.IsEmptyElement;
            reader.ReadStartElement("seriesSelection");
            if (!isempty)
            {
                param.ChartSeriesSelection = reader.ReadContentAsString();
                reader.ReadEndElement();
            }

            // timeUnitSelection and styleSelection always hold numbers, so they are read without
            // an empty check.
            reader.ReadStartElement("timeUnitSelection");
            param.ChartTimeUnitSelection = reader.ReadContentAsInt();
            reader.ReadEndElement();
            reader.ReadStartElement("styleSelection");
            param.ChartStyleSelection = reader.ReadContentAsInt();
            reader.ReadEndElement();
        }

        // auxilliary function to 'LoadFromReport'
        private static void Load_Events(XmlReader reader, WholeEventSelection events)
        {
            // unselect all column options
            foreach (EventGroupOption option in events)
                foreach (ColumnOption c in option.options)
                    c.selected = false;

            while (reader.IsStartElement("EventGroupOption"))
            {
                reader.ReadStartElement("EventGroupOption");

                reader.ReadStartElement("EventGroupId");
                // Find returns null for a group id not known to events. The code below still
                // consumes that group's XML so the reader stays in step.
                EventGroupOption option = events.Find(reader.ReadContentAsString());
                reader.ReadEndElement();
                reader.ReadStartElement("setAll");
                if (option != null) option.setAll = reader.ReadContentAsBoolean();
                else reader.ReadContentAsString();
                reader.ReadEndElement();

                while (reader.IsStartElement("ColumnOption"))
                {
                    reader.ReadStartElement("ColumnOption");
                    reader.ReadStartElement("Display");
                    bool display = reader.ReadContentAsBoolean();
                    reader.ReadEndElement();
                    reader.ReadStartElement("DatafieldId");
                    string fieldId = reader.ReadString();
                    // A column option is applied only when both the group and the field id are
                    // known. Otherwise it is read and discarded.
                    ColumnOption option1 = (option == null) ? null : option.FindOption(fieldId);
                    reader.ReadEndElement();
                    if (option1 != null)
                    {
                        option1.display = display;
                        // Marking the option selected restores the state that Save_ColumnOptions
                        // used to decide which options to write.
                        option1.selected = true;
                    }
                    reader.ReadEndElement();
                }

                while (reader.IsStartElement("EventOption"))
                {
                    reader.ReadStartElement("EventOption");
                    reader.ReadStartElement("EventType");
                    string eventTypeId = reader.ReadString();
                    EventOption eventOption = (option == null) ? null : option.FindEvent(eventTypeId);
                    if (eventOption == null)
                    {
                        // The fallback applies only to these three event type ids, and only when
                        // the current group did not contain them.
                        if ((eventTypeId == "AUDITEVT_WRITE_EDOC") || (eventTypeId == "AUDITEVT_WRITE_ALTEDOC") || (eventTypeId == "AUDITEVT_DELETE_ALTEDOC"))
                        {
                            // these options were grouped into a separate group from v5 on.
                            // however, a saved report may be referring to the old group.
                            // the following code looks under the "EDOC" group for those event types.
                            eventOption = events.Find("EDOC").FindEvent(eventTypeId);
                        }
                    }

                    // An event type that could not be matched is skipped silently.
                    if (eventOption != null)
                        eventOption.selected = true;
                    // The first call closes EventType and the second closes EventOption.
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                // Closes the EventGroupOption, so the outer loop can test the next sibling.
                reader.ReadEndElement();  //ISearch.EventGroup
            }
        }

        /// <summary>
        /// Attempts to delete the specified report file.
        /// </summary>
        /// <param name="filename">Name of the file to delete.</param>
        /// <param name="username">Name of the user who owns this file.</param>
        /// <param name="shared">Whether or not this file is shared among all users.</param>
        /// <returns> true if the file is deleted.</returns>
        public static bool DeleteReport(string filename, string username, bool shared)
        {
            // GetFilepath adds ".xml" and returns null when the path leaves the folder or the file
            // does not exist. Both cases end in false.
            string path = GetFilepath(filename, username, shared);

            if (path != null)
            {
                try
                {
                    // Only IOException is caught. Other failures, such as access being denied,
                    // propagate to the caller.
                    System.IO.File.Delete(path);
                    return true;
                }
                catch (System.IO.IOException)
                {
                    // could not delete report for some reason.
                }
            }
            return false;
        }

        /// <summary>
        /// Shares the specified report file.
        /// </summary>
        /// <param name="username">Name of the user who owns the file.</param>
        /// <param name="reportName">Name of the report to share.</param>
        public static void ShareReport(string username, string reportName)
        {
            // The same username-to-folder mapping as Save_Report, so the move starts from where
            // that user's reports are saved.
            string username_local = username.Replace(@"\", ".");
            string oldDir = default_path + username_local + "/";
            string newDir = default_path + SharedFolder + "/";
            string oldFileName = Path.Combine(oldDir, reportName + ".xml");
            string newFileName = Path.Combine(newDir, reportName + ".xml");
            // Both ends are checked, so a report name containing separators or ".." can neither
            // read from nor write to another folder.
            if (!IsInFolder(oldDir, oldFileName) || !IsInFolder(newDir, newFileName))
                throw new ArgumentException("Invalid report name.", "reportName");

            // when a report is moved to the shared folder all owner information will go away.
            File.Move(oldFileName, newFileName);
        }

        /// <summary>
        /// Renames a report within a single folder, which is the shared folder or the user's own.
        /// Both names are checked with IsInFolder, and File.Move throws if the new name is already
        /// taken.
        /// </summary>
        public static void RenameReport(string username, string oldName, string newName, bool shared)
        {
            string username_local = username.Replace(@"\", ".");
            string parentDir = (shared) ? default_path + SharedFolder + "/" : default_path + username_local + "/";
            string oldFileName = Path.Combine(parentDir, oldName + ".xml");
            string newFileName = Path.Combine(parentDir, newName + ".xml");
            if (!IsInFolder(parentDir, oldFileName))
                throw new ArgumentException("Invalid report name.", "oldName");
            if (!IsInFolder(parentDir, newFileName))
                throw new ArgumentException("Invalid report name.", "newName");
            File.Move(oldFileName, newFileName);
        }

        /// <summary>
        /// Returns false, rather than throwing, for a name that would resolve outside the chosen
        /// folder.
        /// </summary>
        public static bool ReportNameExists(string username, string reportName, bool shared)
        {
            // Sanitize username (replace "\" with ".")
            string username_local = username.Replace(@"\", ".");
            // Directory for reports
            string directory = (shared) ? default_path + SharedFolder + "/" : default_path + username_local + "/";

            string filepath = Path.Combine(directory, reportName + ".xml");
            if (!IsInFolder(directory, filepath))
                return false;

            return File.Exists(filepath);
        }

        // true if 'filepath' names an entry directly inside 'folder'
        private static bool IsInFolder(string folder, string filepath)
        {
            // GetFullPath resolves ".." and relative parts, and GetDirectoryName takes the parent
            // folder. The result equals the folder only for a direct child. For example,
            // ".../public/a.xml" passes, but ".../public/sub/a.xml" and ".../public/../x.xml"
            // fail.
            string dir = Path.GetDirectoryName(Path.GetFullPath(filepath));
            // Trailing separators are trimmed so that a folder given as ".../public/" compares
            // equal to the parent ".../public". The comparison is case-insensitive.
            string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(dir, baseDir, StringComparison.OrdinalIgnoreCase);
        }


        // data structure internally used by List_Reports
        internal class Report : IComparable<Report>
        {
            /// <summary>
            /// In List_Reports this is the file's position across both folders in enumeration
            /// order. GetWriteableReports sets it to 0 for every report.
            /// </summary>
            public readonly int id;
            public readonly bool shared;
            public readonly string name;
            public readonly DateTime modified;
            public readonly string file_path;  // this may be NULL per base implementation


            public Report(int id, bool shared, string name, string file_path, DateTime modified)
            {
                this.id = id;
                this.shared = shared;
                this.name = name;
                this.modified = modified;
                this.file_path = file_path;
            }

            /// <summary>
            /// Orders reports by name, and for equal names puts the shared report first. For
            /// example, shared "Weekly" compared with private "Weekly" gives r = 0, then -1 because
            /// this one is shared. Equal ids count as the same report.
            /// </summary>
            public int CompareTo(Report other)
            {
                if (id == other.id) return 0;
                // string.CompareTo compares using the current culture, so the list order can
                // depend on the server's culture settings.
                int r = name.CompareTo(other.name);
                if (r == 0)
                    r = shared ? -1 : 1;   // private report is always after the shared report
                return r;
            }
        }


        // gathers a list of reports.
        public static DataTable List_Reports(string username)
        {
            // Sanitize username (replace "\" with ".")
            string username_local = username.Replace(@"\", ".");

            // These column names are the keys the rows below are filled with.
            DataTable dt = new DataTable("report_definition_list");
            // The id column is typed short, and the int ids are converted when the rows are
            // filled.
            dt.Columns.Add("id", typeof(short));
            dt.Columns.Add("shared", typeof(bool));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("reportPath", typeof(string));
            dt.Columns.Add("modify_date", typeof(DateTime));

            // The counter is shared across both folders, so ids are unique within one call.
            int id = 0;
            List<Report> candidates = new List<Report>();

            // Collect all files first
            string[] paths = { default_path + username_local + "/", default_path + SharedFolder + "/" };
            for (int path_idx = 0; path_idx < paths.Length; path_idx++)
            {
                string path = paths[path_idx];

                // Missing folders are created, so a new user gets an empty private folder on first
                // listing.
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                string[] filenames = Directory.GetFiles(path);
                foreach (String filename in filenames)
                {
                    try
                    {
                        bool isProtected;
                        string name = GetReportName(filename, out isProtected);
                        // Every file in the folder is listed, and its file name without extension,
                        // or its localized built-in name, becomes the report name.
                        candidates.Add(new Report(id, (path_idx == 1), name, filename, File.GetLastWriteTime(filename)));
                    }
                    catch (Exception)
                    {
                        // The file likely doesn't exist (this actually happens quite a bit) or this is a deprecated report.
                    }
                    // id advances even when a file is skipped, so ids can have gaps but still
                    // identify a file's position in the scan.
                    id++;
                }
            }

            // sort the report list 'candidates'
            candidates.Sort();

            // Populate report table
            foreach (Report candidate in candidates)
            {
                // Rows are added in sorted order, not in id order.
                DataRow dr = dt.NewRow();
                dr["id"] = candidate.id;
                dr["name"] = candidate.name;
                dr["modify_date"] = candidate.modified;
                dr["shared"] = candidate.shared;
                dr["reportPath"] = candidate.file_path;
                dt.Rows.Add(dr);
            }

            // Returns the table with one row per listed report file, possibly with no rows.
            return (dt);
        }


        /// <summary>
        /// A lazy iterator: folders are scanned only while the caller enumerates. Unlike
        /// List_Reports it never creates folders, and it skips the built-in protected reports.
        /// </summary>
        internal static IEnumerable<Report> GetWriteableReports(string username)
        {
            string username_local = username.Replace(@"\", ".");

            string[] paths = { default_path + username_local + "/", default_path + SharedFolder + "/" };
            for (int path_idx = 0; path_idx < paths.Length; path_idx++)
            {
                string path = paths[path_idx];

                // A missing folder contributes no reports instead of being created.
                if (!Directory.Exists(path)) continue;
                string[] filenames = Directory.GetFiles(path);
                foreach (String filename in filenames)
                {
                    // C# does not allow yield return inside a try block that has a catch clause.
                    // The report is therefore built inside the try and returned after it.
                    Report report = null;
                    try
                    {
                        bool isProtected;
                        string name = GetReportName(filename, out isProtected);
                        // Protected reports are the built-in ones recognized by GetReportName.
                        if (!isProtected)  // exclude protected (default) reports
                            report = new Report(0, (path_idx == 1), name, filename, File.GetLastWriteTime(filename));
                    }
                    catch (Exception)
                    {
                        // The file likely doesn't exist (this actually happens quite a bit) or this is a deprecated report.
                    }
                    // Files that failed to read, or that are protected, leave report null and are
                    // not returned.
                    if (report != null) yield return report;
                }
            }
        }

        // reads a localized name of the report from file 'filename'
        private static string GetReportName(string filename, out bool isProtected)
        {
            // The report name is the file name without its extension.
            string temp = Path.GetFileNameWithoutExtension(filename);

            // default stored searches may not use localized name; '_' is stored as a space in the file name.
            string[] reservedNames = { "DELETIONS", "FAILED_LOGONS", "PAGE_CREATION" };
            foreach (string name in reservedNames)
            {
                // File names of built-in reports use spaces for underscores. For example, "Page
                // Creation.xml" matches "PAGE_CREATION".
                if (string.Equals(temp, name.Replace('_', ' '), StringComparison.InvariantCultureIgnoreCase))
                {
                    isProtected = true;
                    string localizedName = lString.localize(name);
                    // An empty localization falls back to the file name, so the report still has a
                    // visible name.
                    if (!string.IsNullOrEmpty(localizedName))
                    {
                        temp = localizedName;
                    }
                    return temp;
                }
            }
            isProtected = false;
            // For any other file the name is the file name itself, and the report counts as
            // editable.
            return temp;
        }

        // auxillary function
        private static string GetFilepath(string filename, string username, bool shared)
        {
            // The same dot-for-backslash mapping that Save_Report uses for folder names.
            string username_local = username.Replace(@"\", ".");

            // Build file path
            string filepath;
            string folder;
            if (shared)
            {
                folder = default_path + SharedFolder + "/";
                filepath = folder + filename;
            }
            else
            {
                folder = default_path + username_local + "/";
                filepath = folder + filename;

            }

            // The ".xml" is added here and below because callers pass the bare report name.
            if (!IsInFolder(folder, filepath + ".xml"))
            {
                return null;
            }

            // Check if this file exists
            if (System.IO.File.Exists(filepath + ".xml"))
            {
                // Returns the full path only when the file exists. In every other case the result
                // is null.
                return filepath + ".xml";
            }
            else
            {
                return null;
            }
        }

        // auxillary function.
        private static System.Xml.Schema.XmlSchema ReadAndCompileSchema(string fileName)
        {
            // The schema is read from fileName with a fresh NameTable.
            XmlTextReader txtReader = new XmlTextReader(fileName, new NameTable());
            // With no XmlResolver, external references in the schema file are not fetched.
            txtReader.XmlResolver = null;
            // Validation messages go to ValidationCallbackOne, which ignores them, and the schema
            // object is returned as read.
            System.Xml.Schema.XmlSchema schema = System.Xml.Schema.XmlSchema.Read(txtReader, ValidationCallbackOne);
            txtReader.Close();
            return schema;
        }

        // schema validation callback; validation messages are ignored.
        private static void ValidationCallbackOne(object sender, System.Xml.Schema.ValidationEventArgs args)
        {

        }



    }  // end of ReportManager
}  // end of namespace
