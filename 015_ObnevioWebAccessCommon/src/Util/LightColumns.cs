/*
 * Builds a one-line summary of a listing row from a column layout read as XML, taken from the
 * user's WEBACCESS/LightColumns setting for the named repository or else from the file at xmlpath.
 * The constructor fills the list of column types, the list of formatter parts and the separator,
 * and all state is only read afterwards. RetrieveLightFolderColumns turns the types into Column
 * objects. Output turns a row of values into HTML spans, one per formatter part that yields a
 * value. When no layout could be read, RetrieveLightFolderColumns returns null and Output falls
 * back to DefaultOutput.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Util
{
    public class LightColumns
    {
        /// <summary>
        /// Column type entries as written in the XML, each either a number or an enum member name;
        /// RetrieveLightFolderColumns converts them.
        /// </summary>
        private List<string> columnTypes = new List<string>();
        /// <summary>
        /// Format strings from Formatter/Part, in document order; each holds {n} placeholders for
        /// row columns and may hold other {key} text resolved from the string table.
        /// </summary>
        private List<string> columnDisplayList = new List<string>();
        /// <summary>
        /// Starts as " - " and is replaced by the Formatter element's Separator attribute when
        /// present; it is exposed through Separator().
        /// </summary>
        private string Sep = " - ";
        /// <summary>
        /// Stays true unless a layout document was obtained; while true the column list is null and
        /// Output uses DefaultOutput.
        /// </summary>
        private bool NoXML = true;

        /// <summary>
        /// The user setting wins, and the file at xmlpath is read only when the setting yields no
        /// document. A current WebAccessSession is needed, since the repository and its user
        /// settings come through its connection manager.
        /// </summary>
        public LightColumns(string xmlpath, string repository) 
        {
            WebAccessSession wasession = WebAccessSession.GetSessionObject();
            LFSO91Lib.LFDatabase db = wasession.ConnectionManager.GetRepositoryByName(repository);
            UserSettings.UserSettings us = wasession.ConnectionManager.GetUserSettings(db);
            XmlDocument columnDocument = us.GetXmlAttribute("WEBACCESS", "LightColumns");
            
            if(columnDocument == null)
            {
                string path = xmlpath;
                columnDocument = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                columnDocument.XmlResolver = null;
                try 
                {
                    columnDocument.Load(path);
                }
                catch
                {
                    // Any load failure, such as a missing file or malformed XML, leaves NoXML true
                    // and both lists empty, so the object acts in default mode.
                    return;
                }
            }
            if (columnDocument == null)
            {
                return;
            }
            // From here a document exists, so the object is in XML mode even if it lists no
            // columns or parts.
            NoXML = false;
            // Each Column's InnerText is kept verbatim, in document order.
            XmlNodeList columns = columnDocument.SelectNodes("/LightColumns/Columns/Column");
            for (int i = 0; i < columns.Count; i++)
            {
                XmlNode columnNode = columns[i];
                string value = columnNode.InnerText;
                columnTypes.Add(value);
            }
            columns = columnDocument.SelectNodes("/LightColumns/Formatter/Part");
            for (int i = 0; i < columns.Count; i++)
            {
                XmlNode columnNode = columns[i];
                string value = columnNode.InnerText;
                columnDisplayList.Add(value);
            }
            XmlNode formatter = columnDocument.SelectSingleNode("/LightColumns/Formatter");
            // Only the attribute's presence is checked, so Separator="" sets an empty separator.
            XmlAttribute SepAtt = formatter.Attributes["Separator"];
            if (SepAtt != null)
            {
                Sep = SepAtt.InnerText;
            }
        }
        /// <summary>
        /// Returns null in default mode; otherwise it returns one Column per configured entry, in
        /// the same order, each with width 10. An empty Columns element gives an empty list rather
        /// than null.
        /// </summary>
        public List<Column> RetrieveLightFolderColumns()
        {
            if (NoXML)
            {
                return null;
            }
            List<Column> ColumnList = new List<Column>();

            foreach (string t in columnTypes)
            {
                int value;
                // A numeric entry such as "2" becomes the Column_Type with that underlying value;
                // any other text goes through ConvertStringToType.
                if (int.TryParse(t, out value))
                {
                    ColumnList.Add(new Column((LFSO91Lib.Column_Type)int.Parse(t), 10));
                }
                else
                {
                    ColumnList.Add(new Column(ConvertStringToType(t), 10));
                }
            }
            return ColumnList;
        }
        /// <summary>
        /// Maps an exact, case-sensitive enum member name to its Column_Type value. Any other text,
        /// including a lowercase form or a name with spaces, falls back to COLUMN_TYPE_NAME, so a
        /// mistyped entry shows the name column instead of failing.
        /// </summary>
        private LFSO91Lib.Column_Type ConvertStringToType(string ct)
        {
            switch (ct)
            {
                case "COLUMN_TYPE_ID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ID;
                case "COLUMN_TYPE_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_NAME;
                case "COLUMN_TYPE_TEMPLATENAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_TEMPLATENAME;
                case "COLUMN_TYPE_VOLUMENAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_VOLUMENAME;
                case "COLUMN_TYPE_LINKTO":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LINKTO;
                case "COLUMN_TYPE_FLAGS":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_FLAGS;
                case "COLUMN_TYPE_CREATEDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CREATEDATE;
                case "COLUMN_TYPE_LASTDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LASTDATE;
                case "COLUMN_TYPE_NUMPAGES":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_NUMPAGES;
                case "COLUMN_TYPE_HIGHESTPAGE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_HIGHESTPAGE;
                case "COLUMN_TYPE_MIMETYPE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_MIMETYPE;
                case "COLUMN_TYPE_EXTENSION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_EXTENSION;
                case "COLUMN_TYPE_PERMISSIONS":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PERMISSIONS;
                case "COLUMN_TYPE_LINKTYPE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LINKTYPE;
                case "COLUMN_TYPE_VOLUMEID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_VOLUMEID;
                case "COLUMN_TYPE_TEMPLATEID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_TEMPLATEID;
                case "COLUMN_TYPE_OCREDPAGES":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_OCREDPAGES;
                case "COLUMN_TYPE_VERSION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_VERSION;
                case "COLUMN_TYPE_ISLATEST_VER":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISLATEST_VER;
                case "COLUMN_TYPE_HASCHILDFOLDERS":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_HASCHILDFOLDERS;
                case "COLUMN_TYPE_PARENTID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PARENTID;
                case "COLUMN_TYPE_PATH":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PATH;
                case "COLUMN_TYPE_HITCOUNT":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_HITCOUNT;
                case "COLUMN_TYPE_DISPLAYNAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_DISPLAYNAME;
                case "COLUMN_TYPE_ENTRYTYPE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ENTRYTYPE;
                case "COLUMN_TYPE_ISINDEXED":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISINDEXED;
                case "COLUMN_TYPE_PERMISSIONS_RAW":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PERMISSIONS_RAW;
                case "COLUMN_TYPE_CREATOR_SID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CREATOR_SID;
                case "COLUMN_TYPE_DOCLINK":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_DOCLINK;
                case "COLUMN_TYPE_TAGS":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_TAGS;
                case "COLUMN_TYPE_UUID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_UUID;
                case "COLUMN_TYPE_ELEC_SIZE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ELEC_SIZE;
                case "COLUMN_TYPE_CREATOR_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CREATOR_NAME;
                case "COLUMN_TYPE_PLOCK_OWNER_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PLOCK_OWNER_NAME;
                case "COLUMN_TYPE_PLOCK_OWNER_SID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PLOCK_OWNER_SID;
                case "COLUMN_TYPE_PLOCK_COMMENT":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_PLOCK_COMMENT;
                case "COLUMN_TYPE_ISNOTINDEXABLE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISNOTINDEXABLE;
                case "COLUMN_TYPE_COMMENT":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_COMMENT;
                case "COLUMN_TYPE_LOCK_OWNER_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LOCK_OWNER_NAME;
                case "COLUMN_TYPE_LOCK_OWNER_SID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LOCK_OWNER_SID;
                case "COLUMN_TYPE_LOCK_TYPE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LOCK_TYPE;
                case "COLUMN_TYPE_RECORDFOLDERID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_RECORDFOLDERID;
                case "COLUMN_TYPE_SERIESCODE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_SERIESCODE;
                case "COLUMN_TYPE_CUTOFFCYCLE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CUTOFFCYCLE;
                case "COLUMN_TYPE_REVIEWCYCLE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_REVIEWCYCLE;
                case "COLUMN_TYPE_LOCATIONNAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LOCATIONNAME;
                case "COLUMN_TYPE_RETENTION_SCHEDULE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_RETENTION_SCHEDULE;
                case "COLUMN_TYPE_CUTOFF_CRITERION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CUTOFF_CRITERION;
                case "COLUMN_TYPE_EVENTDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_EVENTDATE;
                case "COLUMN_TYPE_CUTOFFDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CUTOFFDATE;
                case "COLUMN_TYPE_CUTOFFELIG":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CUTOFFELIG;
                case "COLUMN_TYPE_LAST_REVIEWDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LAST_REVIEWDATE;
                case "COLUMN_TYPE_NEXT_REVIEWDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_NEXT_REVIEWDATE;
                case "COLUMN_TYPE_ISFROZEN":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISFROZEN;
                case "COLUMN_TYPE_ISCLOSED":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISCLOSED;
                case "COLUMN_TYPE_ISCUTOFF":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISCUTOFF;
                case "COLUMN_TYPE_ISVITAL":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_ISVITAL;
                case "COLUMN_TYPE_DISPTYPE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_DISPTYPE;
                case "COLUMN_TYPE_LOCATION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LOCATION;
                case "COLUMN_TYPE_DISPACTION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_DISPACTION;
                case "COLUMN_TYPE_OWNER_SID":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_OWNER_SID;
                case "COLUMN_TYPE_OWNER_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_OWNER_NAME;
                case "COLUMN_TYPE_FILINGDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_FILINGDATE;
                case "COLUMN_TYPE_FINALDISPDATE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_FINALDISPDATE;
                case "COLUMN_TYPE_FILTEREXPR":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_FILTEREXPR;
                case "COLUMN_TYPE_INHERIT_FILTER":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_INHERIT_FILTER;
                case "COLUMN_TYPE_MODIFIER_NAME":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_MODIFIER_NAME;
                case "COLUMN_TYPE_TOTAL_DOC_SIZE":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_TOTAL_DOC_SIZE;
                case "COLUMN_TYPE_VERSIONED":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_VERSIONED;
                case "COLUMN_TYPE_CHECKED_OUT_BY_NAME2":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_CHECKED_OUT_BY_NAME2;
                case "COLUMN_TYPE_LATEST_REVISION":
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_LATEST_REVISION;
                default:
                    return LFSO91Lib.Column_Type.COLUMN_TYPE_NAME;
            }
        }
        /// <summary>
        /// Fills one formatter part for a row, where each {n} picks data[n + startColumn], but only
        /// when that index is at most visibleCols and inside data. Example: part "{0} ({1})",
        /// startColumn 1, visibleCols 3, data ["7","Invoice","","x"] gives "Invoice ()", kept
        /// because data[1] is non-empty.
        /// </summary>
        protected string ColumnFormater(String[] data, String curline, int startColumn, int visibleCols)
        {
            string returnString = curline;
            System.Text.RegularExpressions.Regex digitReg = new System.Text.RegularExpressions.Regex(@"{\d+}");
            System.Text.RegularExpressions.MatchCollection digitMatch = digitReg.Matches(curline);
            bool hasValue = false;
            foreach (System.Text.RegularExpressions.Match d in digitMatch)
            {
                string s = d.ToString();
                // Strips the braces, so "{12}" gives 12, and then adds startColumn.
                int index = int.Parse(s.Substring(1, s.Length - 2)) + startColumn;
                // Placeholders outside this range are left in the text as written.
                if (index < visibleCols + 1 && index < data.Length)
                {
                    if (!String.IsNullOrEmpty(data[index]))
                    { 
                        hasValue = true;
                    }
                    // String.Replace swaps every occurrence, so a placeholder repeated in the part
                    // is filled everywhere by its first match.
                    returnString = returnString.Replace(d.ToString(), data[index]);
                }
            }
            // If no in-range placeholder had a non-empty value, the whole part becomes empty and
            // Output drops it; a part with only literal text or string-table keys is always
            // dropped this way.
            if (hasValue)
            {
                // Remaining brace-enclosed text is treated as a resource key: the braces are
                // stripped and the text is replaced with StringTable.GetString of that key.
                System.Text.RegularExpressions.Regex stringReg = new System.Text.RegularExpressions.Regex(@"{.+}");
                System.Text.RegularExpressions.MatchCollection stringMatch = stringReg.Matches(returnString);
                foreach (System.Text.RegularExpressions.Match d in stringMatch)
                {
                    String s = d.ToString();
                    returnString = returnString.Replace(s, Resources.StringTable.GetString(s.Substring(1, s.Length - 2)));
                }
            }
            else
            {
                returnString = "";
            }
            return returnString;
        }
        /// <summary>
        /// Joins data[1] through data[visibleCols] with " - ", skipping null or empty values;
        /// data[0] is never shown and data must have more than visibleCols entries. Example:
        /// ["7","Invoices","","PDF"] with visibleCols 3 gives "Invoices - PDF".
        /// </summary>
        public string DefaultOutput(String[] data, int visibleCols)
        {
            string returnString = "";
            int startCol = 1;
            // firstCol keeps the separator between shown values only, never before the first one.
            bool firstCol = true;
            for (int j = startCol; j <= visibleCols; j++)
            {
                if (!String.IsNullOrEmpty(data[j]))
                {
                    if (!firstCol)
                    {
                        returnString += " - ";
                    }
                    else
                    {
                        firstCol = false;
                    }
                    returnString += data[j];
                }
            }
            return returnString;
        }
        /// <summary>
        /// Returns the configured separator, or " - " when the layout set none or no layout was
        /// read.
        /// </summary>
        public string Separator()
        {
            return Sep;
        }
        /// <summary>
        /// Renders a row as HTML. In default mode it returns plain DefaultOutput text and ignores
        /// startColumn; otherwise it gives one span per formatter part that came out non-empty,
        /// joined by a " - " span, and "" when every part is empty.
        /// </summary>
        public string Output(String[] data, int startColumn, int visibleCols)
        {
            String returnString = "";
            if (NoXML)
            {
                return DefaultOutput(data, visibleCols);
            }
            List<string> outputlist = new List<string>();
            foreach (string s in columnDisplayList)
            {
                string formatted = ColumnFormater(data, s, startColumn, visibleCols);
                if (!String.IsNullOrEmpty(formatted))
                {
                    // Right-to-left handling applies only when the string table's _DIRECTION is
                    // "rtl" and the part holds at least one non-ASCII character; pure ASCII text
                    // keeps left-to-right marks even in an rtl interface.
                    bool isDir = Resources.StringTable.GetString("_DIRECTION") == "rtl" && System.Text.RegularExpressions.Regex.IsMatch(formatted, @"[^\u0000-\u007F]");
                    string RL = isDir ? "&rlm;" : "&lrm;";
                    if (isDir)
                    {
                        // In rtl mode backslashes and slashes are wrapped in &rlm; and colons in
                        // &lrm;, so path-like values keep their separators placed within the
                        // surrounding right-to-left text.
                        formatted = formatted.Replace("\\", "&rlm;\\&rlm;");
                        formatted = formatted.Replace("/", "&rlm;/&rlm;");
                        formatted = formatted.Replace(":", "&lrm;:&lrm;");
                    }
                    // Each part is bracketed by the chosen mark inside its span, for example
                    // <span>&lrm;Invoice&lrm;</span>.
                    outputlist.Add(string.Format("<span>{1}{0}{1}</span>", formatted, RL));
                }
            }
            string[] outputarray = outputlist.ToArray();
            // The joiner is fixed; the Separator attribute only changes what Separator() returns.
            string joiner = "<span> - </span>";
            returnString = string.Join(joiner, outputarray);
            return returnString;
        }
    }
}
