/*
 * Builds parameterized SQL WHERE clauses for audit reports from filter criteria the user picks per
 * column, and formats some column values for display. A WholeCriteria holds a CriterionSet per
 * data field, and each Criterion pairs a field with a shared CriterionDef looked up by
 * CriterionType from a static registry. Rendering goes from WholeCriteria to each set's clause,
 * then Criterion.GetSqlClause, then the definition's RenderSQLString, which writes "?"
 * placeholders into the SQL text. For each placeholder it adds a value to one shared
 * queryStringParameters dictionary under keys "param1", "param2" and so on. Because keys are
 * numbered from the dictionary's current count, clauses must be used in the order they were
 * rendered with that dictionary. Branches check RemotingInterface.DatabaseIsOracle or
 * DatabaseIsSQL to pick the bitwise, concatenation and type-conversion syntax for each database.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Text;
using System.Web;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Web.UI;
using System.Runtime.InteropServices;

using AuditRemoting;
using System.Reflection;
using ADTrustee = AuditRemoting.ADTrustee;

namespace WebAuditReport {
    /// <summary>
    /// Display filter for path columns: the report shows the value with its slashes swapped by
    /// StringUtil.SwapSlashes.
    /// </summary>
    public class PathDisplayFilter : DisplayFilter {
        public PathDisplayFilter(DisplayFilterType type)
            : base(type) {
        }

        /// <summary>
        /// Calls data.ToString() directly, so data must not be null; a DBNull value becomes its
        /// string form before swapping.
        /// </summary>
        public override object FormatForReport(OverallReportParams param, object data) {
            return StringUtil.SwapSlashes(data.ToString());
        }
    }

    /// <summary>
    /// Display filter that shows an integer column as uppercase hexadecimal, e.g. 255 becomes "FF".
    /// </summary>
    public class HexDisplayFilter : DisplayFilter {
        public HexDisplayFilter(DisplayFilterType type)
            : base(type) {
        }

        /// <summary>
        /// Returns an empty string for DBNull and for any value whose text does not parse as an
        /// Int32, because the parse exception is caught and ignored.
        /// </summary>
        public override object FormatForReport(OverallReportParams param, object data){
            if (!(data is DBNull)) {
                try {
                    int val = int.Parse(data.ToString());
                    // Formats in lowercase hex and then uppercases it; a negative value prints its
                    // two's-complement form, so -1 becomes "FFFFFFFF".
                    return string.Format("{0:x}", val).ToUpper();
                }
                catch (Exception) {
                }
            }
            return "";
        }
    }

    /// <summary>
    /// Everything starts here.
    /// A WholeCriteria object contain multiple CriterionSet object.
    /// A CriterionSet object contain mutiple Criterion object
    /// A Criterion object corresponse to a field in the record (DataRow), and oversee how that
    /// should be evaluated through one of the support CriterionDefXXX (Criterion Defintion) objects
    /// </summary>
    [Serializable]
    public class WholeCriteria {
        /// <summary>
        /// One CriterionSet per registered data field, in the order of param.DataDescriptor.dfm;
        /// rebuilt by RegisterAllFields.
        /// </summary>
        public readonly List<CriterionSet> csets;
        /// <summary>
        /// Registry shared by every instance and keyed by CriterionType; each Criterion points at
        /// one of these objects unless it makes its own copy.
        /// </summary>
        private static Dictionary<CriterionType, CriterionDef> defs;
        /// <summary>
        /// Fills the registry once per AppDomain. Operators without "{0}"/"{1}" placeholders, such
        /// as "&lt;", are expanded by the CriterionDef constructor to "{0} &lt; {1}".
        /// </summary>
        static WholeCriteria() {
            defs = new Dictionary<CriterionType, CriterionDef>();
            AddDef(CriterionType.LESS_THAN, "CRITERION_TYPE_LESS_THAN_DESC", "<", false  );
            AddDef(CriterionType.GREATER_THAN, "CRITERION_TYPE_GREATER_THAN_DESC", ">", false);
            AddDef(CriterionType.EQUALS, "CRITERION_TYPE_EQUALS_DESC", "=", false);
            // A negated definition reuses the positive operator; the NOT is added at render time,
            // e.g. NOT_EQUAL_TO renders as "(NOT (col = ?) OR col IS NULL)".
            AddDef(CriterionType.NOT_EQUAL_TO, "CRITERION_TYPE_NOT_EQUAL_TO_DESC", "=", true);
            AddDef(CriterionType.GREATER_EQUAL, "CRITERION_TYPE_GREATER_EQUAL_DESC", ">=", false);
            AddDef(CriterionType.LESS_EQUAL, "CRITERION_TYPE_LESS_EQUAL_DESC", "<=", false);
            AddDef(CriterionType.LIKE,                  "CRITERION_TYPE_LIKE_DESC", "{0} LIKE '%' + {1} + '%'", false);
            AddDef(CriterionType.UNLIKE,                "CRITERION_TYPE_UNLIKE_DESC", "{0} LIKE '%' + {1} + '%'", true);
            AddDef(CriterionType.EQUAL_TO_STRING,           "CRITERION_TYPE_EQUAL_TO_STRING_DESC", "{0} = {1}", false);
            AddDef(CriterionType.NOT_EQUAL_TO_STRING,       "CRITERION_TYPE_NOT_EQUAL_TO_STRING_DESC", "{0} = {1}", true);
            // Hex definitions take the operand as a hex string. ALL_ON uses {1} twice, so its
            // renderer binds two parameters.
            AddDef(CriterionType.ALL_ON, "CRITERION_TYPE_ALL_ON_DESC", "{0} & {1} = {1}", false, typeof(CriterionDefHex));
            AddDef(CriterionType.SOME_ON, "CRITERION_TYPE_SOME_ON_DESC", "{0} & {1} <> 0", false, typeof( CriterionDefHex));
            AddDef(CriterionType.ALL_OFF, "CRITERION_TYPE_ALL_OFF_DESC", "{0} & {1} = 0", false, typeof(CriterionDefHex));
            // The date-range definition has no operator string; its renderer builds the comparison
            // from the deserialized interval.
            AddDef(CriterionType.IN_DATE_RANGE, "CRITERION_TYPE_IN_DATE_RANGE", typeof(CriterionDefDateRange));
            AddDef(CriterionType.LIKE_TRUSTEE, "CRITERION_TYPE_LIKE_TRUSTEE_DESC", "LIKE", false, typeof(CriterionDefTrustees));
            AddDef(CriterionType.UNLIKE_TRUSTEE, "CRITERION_TYPE_UNLIKE_TRUSTEE_DESC", "LIKE", true, typeof(CriterionDefTrustees));
            AddDef(CriterionType.LIKE_NAME,             "CRITERION_TYPE_LIKE_NAME_DESC", "{0} LIKE '%' + {1} + '%'",   false, typeof(CriterionDefTrustees));
            AddDef(CriterionType.UNLIKE_NAME,           "CRITERION_TYPE_UNLIKE_NAME_DESC", "{0} LIKE '%' + {1} + '%'",  true, typeof(CriterionDefTrustees));
            AddDef(CriterionType.EQUAL_TO_TRUSTEE,          "CRITERION_TYPE_EQUAL_TO_TRUSTEE_DESC", "=", false);
            AddDef(CriterionType.NOT_EQUAL_TO_TRUSTEE,      "CRITERION_TYPE_NOT_EQUAL_TO_TRUSTEE_DESC", "=", true);
            // IN and NOT_IN carry their own "NOT IN" text, and RenderImpl handles them before any
            // negate wrapping, so the negate flag has no effect on their SQL.
            AddDef(CriterionType.IN,            "CRITERION_TYPE_EQUALS_DESC", "{0} IN ({1})", false);
            AddDef(CriterionType.NOT_IN,        "CRITERION_TYPE_NOT_EQUAL_TO_DESC", "{0} NOT IN ({1})", true);
        }

        /// <summary>
        /// Instance method over static data: every WholeCriteria returns the same shared
        /// definitions.
        /// </summary>
        public IEnumerable<CriterionDef> GetDefs() {
            return defs.Values;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the type is already registered, so each
        /// CriterionType can be registered only once.
        /// </summary>
        public static void AddDef(CriterionType type, string name, string op, bool negate) {
            CriterionDef def = new CriterionDef(type, name, op, negate);
            defs.Add(type, def);
        }

        /// <summary>
        /// Builds the given CriterionDef subclass through reflection; that subclass must have a
        /// (CriterionType, string, string, bool) constructor, otherwise Activator throws.
        /// </summary>
        public static void AddDef(CriterionType type, string name, string op, bool negate, Type DefType) {
            CriterionDef def = (CriterionDef)Activator.CreateInstance(DefType, new object[] { type, name, op, negate });
            defs.Add(type, def);
        }

        /// <summary>
        /// For subclasses with a (CriterionType, string) constructor, which leaves op unset.
        /// </summary>
        public static void AddDef(CriterionType type, string name, Type DefType) {
            CriterionDef def = (CriterionDef)Activator.CreateInstance(DefType, new object[] { type, name });
            defs.Add(type, def);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that was never registered.
        /// </summary>
        public static CriterionDef Find(CriterionType type) {
            return defs[type];
        }

        /// <summary>
        /// Linear scan that returns the first set whose FieldID matches, or null if none does.
        /// </summary>
        public CriterionSet Find(string id) {
            foreach (CriterionSet cset in csets) {
                if (cset.FieldID == id) {
                    return cset;
                }
            }
            return null;
        }

        public WholeCriteria(OverallReportParams param) {
            this.csets = new List<CriterionSet>();
            RegisterAllFields(param);
        }

        /// <summary>
        /// Clears the list first, so any criteria already entered are dropped and each field gets a
        /// new empty set.
        /// </summary>
        public void RegisterAllFields(OverallReportParams param) {
            csets.Clear();
            foreach (DataField df in param.DataDescriptor.dfm) {
                AddField(df);
            }
        }

        public void AddField(DataField df) {
            CriterionSet cset = new CriterionSet(df);
            csets.Add(cset);
        }

        /// <summary>
        /// Syncs each set's selected flag to whether its FieldID appears in list. Returns true if
        /// at least one flag flipped, e.g. dropping one column from list unselects that set and
        /// returns true.
        /// </summary>
        public bool UpdateColumnSelection(List<DataField> list) {
            bool hasChanged = false;
            foreach (CriterionSet cset in csets) {
                if (cset.selected) {
                    if (list.Find(delegate(DataField d) { return d.FieldID == cset.FieldID; }) == null) {
                        cset.selected = false;
                        hasChanged = true;
                    }
                }
                else {
                    if (list.Find(delegate(DataField d) { return d.FieldID == cset.FieldID; }) != null) {
                        cset.selected = true;
                        hasChanged = true;
                    }
                }
            }
            return hasChanged;
        }

        /// <summary>
        /// This method express things in the form of SQL.
        /// The SQL clauses of every CriterionSet in use are joined with AND,
        /// their parameters are collected in queryStringParameters.
        /// </summary>
        public string GetSqlConditionClause(List<DataField> listAvailCols, Dictionary<string, object> queryStringParameters) {
            // Returns an empty string when no set qualifies. Parameters are appended to the shared
            // dictionary in csets order, so the "?" placeholders line up with param1..N.
            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (var cs in csets) {
                // A set counts only when it has a criterion in use and its field is among the
                // available columns; other sets add neither SQL nor parameters.
                if (cs.isInUse() && listAvailCols.Find(delegate(DataField d) { return d.FieldID == cs.FieldID; }) != null) {
                    if (!first) {
                        result.Append(" AND ");
                    }
                    else {
                        first = false;
                    }

                    var clause = cs.GetSqlClause(queryStringParameters);                    
                    result.Append(clause);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// This method produces similar kind of output as the one above.
        /// But the following return a list of string, each string is one SQL clause from a CS
        /// whereas above it just builds the entire thing and return.
        /// </summary>
        public List<string> GetAllDefinedCondition(List<DataField> listAvailCols, Dictionary<string, object> queryStringParameters) {
            // Passes the same dictionary to every set, so parameter numbering runs across all
            // returned clauses; the caller must keep them in list order for the placeholders to
            // match.
            List<string> result = new List<string>();
            foreach (var cs in csets) {
                if (cs.isInUse() && listAvailCols.Find(delegate(DataField d) { return d.FieldID == cs.FieldID; }) != null) {
                    result.Add(cs.GetSqlClause(queryStringParameters));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no set exists for column; otherwise the set decides which criterion of
        /// that type to return.
        /// </summary>
        internal Criterion FindCriterion(string column, CriterionType type) {
            CriterionSet set = this.Find(column);
            if (set == null) {
                return null;
            }

            return set.Find(type);
        }

        /// <summary>
        /// Converts every set, in use or not, into its remotable form for sending across the
        /// remoting boundary.
        /// </summary>
        public AuditRemoting.RemotableWholeCriteria getRemotableWholeCriteria() {
            List<RemotableCriterionSet> remotableCSs = new List<RemotableCriterionSet>();
            foreach (CriterionSet cs in csets) {
                remotableCSs.Add(cs.getRemotableCriterionSet());
            }
            return new AuditRemoting.RemotableWholeCriteria(remotableCSs);
        }
    }

    /// <summary>
    /// Suppose we are showing the left side for a given criterion
    /// Then this class correspond to a each <input type="checkbox", which enable the user to 
    /// associate this ? with a column/field, and decide if it's displayed or not (or selected!)
    /// This class simply combine the DataField and Selected into one so that it's easier to transfer data
    /// </summary>
    public class ColumnOption {
        /// <summary>
        /// The field this option stands for; FieldID, FieldName and FieldDescription all read from
        /// it, so it must not be null.
        /// </summary>
        private DataField m_df;
        public bool display;
        private bool m_selected;
        private Object parent;
        public int group_idx;       // used only to display in the 'displaying order'
        public bool iscommon;

        public DataField DataField {
            get { return m_df; }
        }
        public bool selected {
            get { return m_selected; }
            set { m_selected = value; }
        }
        public string FieldID {
            get { return m_df.FieldID; }
        }
        public string FieldName {
            get { return m_df.Name; }
        }
        public string FieldDescription {
            get { return m_df.Description; }
        }

        public ColumnOption(Object parent, DataField df) {
            this.parent = parent;
            m_df = df;
            // Starts displayed only if the field is viewable; selection always starts off.
            display = df.viewable;
            this.iscommon = false;
            // -1 means no group position; it stays -1 until InitGroupIndex runs with an
            // EventGroupOption parent.
            group_idx = -1;
            selected = false;
        }

        /// <summary>
        /// Only an EventGroupOption parent sets the index; for any other parent, or null, the index
        /// is left as it is.
        /// </summary>
        public void InitGroupIndex() {
            EventGroupOption group = parent as EventGroupOption;
            if (group != null) {
                group_idx = group.FindOptionIndex( m_df.FieldID );
            }            
        }
    }

    [Serializable]
    public class CommonOptions {
        private Object parent;
        /// <summary>
        /// Built from the fields passed to the constructor, or replaced as a whole by Reset.
        /// </summary>
        private List<ColumnOption> m_options = new List<ColumnOption>();

        public CommonOptions(object parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Each option gets the same parent as this collection, so InitGroupIndex works on them
        /// when that parent is an EventGroupOption.
        /// </summary>
        public CommonOptions(object parent, List<DataField> commons) : this(parent) {
            foreach (DataField df in commons) {
                ColumnOption cl = new ColumnOption(parent, df);
                m_options.Add(cl);
            }
        }

        /// <summary>
        /// A public GetEnumerator is enough for foreach over a CommonOptions instance, even though
        /// it implements no enumerable interface.
        /// </summary>
        public IEnumerator<ColumnOption> GetEnumerator() {
            return m_options.GetEnumerator();
        }

        public ColumnOption FindOption(string id) {
            foreach (ColumnOption op in m_options) {
                if (op.FieldID == id)
                    return op;
            }
            return null;
        }

        /// <summary>
        /// Copies the given list into a new one, so later changes to the caller's list do not
        /// affect these options.
        /// </summary>
        internal void Reset(List<ColumnOption> list) {
            m_options = new List<ColumnOption>(list);
        }
    }

    /// <summary>
    /// For each instance of the Criterion Class, it is associated with a field/column of the event,
    /// but has types/modes of the comparing operators between the field and the value/
    /// </summary>
    [Serializable]
    public class Criterion {
        /// <summary>
        /// Starts as the shared registry object; the SelectedUsers setter swaps it for a private
        /// copy.
        /// </summary>
        private CriterionDef definition;
        private string field;
        private List<Operand> operands = new List<Operand>();
        /// <summary>
        /// Looks up the definition by type, which throws if the type has no registered definition.
        /// </summary>
        public Criterion(CriterionType type, string field) {
            CriterionDef def = WholeCriteria.Find(type);
            this.definition = def;
            this.field = field;
        }

        public string Name {
            get { return definition.name; }
        }

        public CriterionType CriterionType {
            get { return definition.type; }
        }

        public List<User> SelectedUsers {
            // Only valid for trustee definitions; for any other type this cast throws
            // InvalidCastException. The definition is copied first, so the setting applies only
            // to this criterion.
            set {
                definition = definition.Copy();
                ((CriterionDefTrustees)definition).SelectedUsers = value;
            }
        }

        public void AddOperand(Operand op) {
            this.operands.Add(op);
        }

        public IEnumerable<Operand> Operands {
            get {
                return this.operands;
            }
        }

        /// <summary>
        /// Changes only the first operand with a matching id; returns false and changes nothing if
        /// there is none.
        /// </summary>
        public bool ModifyOperand(int id, string newVal) {
            Operand op = operands.Find(delegate(Operand o) { return o.id == id; });
            if (op == null) {
                return false;
            }
            op.val = newVal;
            return true;
        }

        /// <summary>
        /// Removes only the first operand with a matching id; returns false if none exists.
        /// </summary>
        public bool RemoveOperand(int id) {
            Operand op = operands.Find(delegate(Operand o) { return o.id == id; });
            if (op == null) {
                return false;
            }
            operands.Remove(op);
            return true;
        }

        /// <summary>
        /// The definition decides: the base rule needs at least one operand, while trustee
        /// definitions also count selected users.
        /// </summary>
        public bool InUse {
            get {
                return this.definition.InUse(this.operands);
            }
        }

        /// <summary>
        /// Returns an empty string when not in use, so callers can skip the criterion without
        /// adding parameters.
        /// </summary>
        public string GetSqlClause(DisplayFilterType type, Dictionary<string, object> queryStringParameters, string whereArg) {
            if (!this.InUse) {
                return String.Empty;
            }

            // A non-empty whereArg replaces the field name as the SQL column expression.
            string colName = String.IsNullOrEmpty(whereArg)? field : whereArg;

            // For path columns, operand values get the same slash swap the display filter applies.
            // Copies are swapped, so the stored operands keep what the user typed.
            if (type == DisplayFilterType.PATH) {
                List<Operand> swappedOperands = new List<Operand>();
                foreach (Operand o in operands) {
                    Operand swappedOperand = new Operand(o);
                    swappedOperand.val = StringUtil.SwapSlashes(o.val);
                    swappedOperands.Add(swappedOperand);
                } 

                return definition.RenderSQLString(colName, swappedOperands, queryStringParameters);
            }

            return definition.RenderSQLString(colName, operands, queryStringParameters);
        }

        public void ClearOperands() {
            operands.Clear();
        }
    }

    /// <summary>
    /// For each criterion, might want to user to input a few operand, open up a dynamically added Div
    /// </summary>
    [Serializable]
    public class CriterionDef {
        /// <summary>
        /// Key in the static registry; a Copy keeps the same type.
        /// </summary>
        public CriterionType type;
        public string name;
        protected string op;
        /// <summary>
        /// The operator exactly as registered, before the "{0}"/"{1}" expansion stored in op.
        /// </summary>
        protected string origOp;
        protected bool negate;

        [DllImport("advapi32.dll", EntryPoint = "ConvertStringSidToSid", SetLastError = true)]
        private static extern bool ConvertStringSidToSid(string StringSid, out IntPtr ptrSid);

        /// <summary>
        /// A shallow copy, so a criterion can change its own copy of a shared definition.
        /// </summary>
        public CriterionDef Copy() {
            return (CriterionDef)MemberwiseClone();
        }

        /// <summary>
        /// Expands the operator into a two-slot format: "&lt;" becomes "{0} &lt; {1}", and "LIKE"
        /// becomes "{0} LIKE {1}". A string that already has both slots, such as "{0} IN ({1})", is
        /// kept as it is.
        /// </summary>
        public CriterionDef(CriterionType type, string name, string op, bool negate) {
            this.type = type;
            this.name = name;
            this.origOp = op;

            if (op.IndexOf("{0}") == -1) {
                op = "{0} " + op;
            }

            if (op.IndexOf("{1}") == -1) {
                op = op + " {1}";
            }

            this.op = op;
            this.negate = negate;
        }

        /// <summary>
        /// Leaves op null, so only subclasses that override RenderSQLWithOneOperand without using
        /// op may use this constructor.
        /// </summary>
        public CriterionDef(CriterionType type, string name) {
            this.type = type;
            this.name = name;
        }

        private string RenderImpl(string field, string operand, Dictionary<string, object> queryStringParameters, string exp) {
            return RenderImpl(field, operand, queryStringParameters, exp, false);
        }
        /// <summary>
        /// Adds the operand to queryStringParameters and wraps exp, which already holds the SQL
        /// with "?" placeholders. The negate wrapper adds an OR IS NULL test, so NULL values also
        /// count as not matching.
        /// </summary>
        private string RenderImpl(string field, string operand, Dictionary<string, object> queryStringParameters, string exp, bool escape) { 
            StringBuilder result = new StringBuilder();

            // IN and NOT_IN return early: they bind one parameter per listed value and never get
            // the negate wrapper.
            if (this.type == CriterionType.IN || this.type == CriterionType.NOT_IN ) {
                //The string passed in is in the format of "id1, id2, id3,..."
                string valueString = "";
                // Splits on both comma and space and drops empty pieces, e.g. "12, 34" gives two
                // values; every piece must be an integer or Convert throws FormatException.
                foreach (string value in operand.Split(", ".ToCharArray(),StringSplitOptions.RemoveEmptyEntries)) {
                    // Parameter names carry on from the current count; with two entries already
                    // present, the first value becomes "param3".
                    int paramnum = queryStringParameters.Count + 1;
                    try {
                        // Values are bound as Int32 when they fit and as Int64 when Int32
                        // overflows.
                        queryStringParameters.Add("param"+paramnum, Convert.ToInt32(value));
                    } catch (OverflowException) {
                        queryStringParameters.Add("param"+paramnum, Convert.ToInt64(value));
                    }
                    if (valueString == "") {
                        valueString = "?";
                    } else {
                        valueString += ", ?";
                    }
                }
                // Replaces every "?" in exp with the placeholder list, e.g. "col IN (?)" becomes
                // "col IN (?, ?)" for two values.
                result.Append(exp.Replace("?", valueString));
                return result.ToString();
            }

            if (negate) {
                result.Append("(NOT (");
            }

            // The single parameter takes the next number in sequence.
            int myParamIndex = queryStringParameters.Count + 1;
            if (RemotingInterface.DatabaseIsOracle) {
                switch (field) {
                    case "succeeded":
                    case "is_set":
                    case "is_add":
                    case "readonly":
                    case "isuser":
                    case "old_inherit":
                    case "new_inherit":
                    case "is_security":
                    case "is_apply":
                    case "tag_wm_required":
                    case "isperm":
                    case "is_cascade": { 
                        //Users may input 'true' or 'false' for these columns, which Oracle rejects;
                        //converting these strings to 1 and 0 fixes the problem.
                        if (operand == "true") {
                            operand = "1";
                        }
                        else if (operand == "false") {
                            operand = "0";
                        }
                        break;
                    }
                }

                queryStringParameters.Add("param"+myParamIndex, operand);
                // Oracle concatenates strings with "||", so the "+" in LIKE patterns is rewritten,
                // e.g. "col LIKE '%' + ? + '%'" becomes "col LIKE '%' || ? || '%'".
                exp = exp.Replace("+", "||");
                result.Append(exp);
            } else {
                queryStringParameters.Add("param" + myParamIndex, operand);
                result.Append(exp);
            }

            if (negate) {
                // The IS NULL test uses the plain field name, even when exp wraps the column in
                // TO_CHAR or a mask.
                result.AppendFormat(") OR {0} IS NULL)", field);
            }
            return result.ToString();
        }

        /// <summary>
        /// Plain variant for string operands: fills the operator with the field and one placeholder
        /// and skips the Oracle column-specific conversions.
        /// </summary>
        public virtual string RenderSQLWithOneOperand(string field, string operand, Dictionary<string, object> queryStringParameters) {
            string exp = string.Format(this.op, field, "?");    // e.g, "oldvalue = ?"

            return RenderImpl(field, operand, queryStringParameters, exp);        
        }

        /// <summary>
        /// Operand variant used by Criterion rendering; on Oracle it converts certain columns
        /// before comparing.
        /// </summary>
        public virtual string RenderSQLWithOneOperand(string field, Operand operand, Dictionary<string, object> queryStringParameters) {
            string exp = "";                                    // e.g, "oldvalue = ?"

            if (RemotingInterface.DatabaseIsOracle) {
                // Any operator containing "like", in any case, counts as a LIKE comparison for the
                // conversion choice and the ESCAPE clause.
                bool like = (op.ToLower().IndexOf("like") >= 0);
                switch (field) {
                    case "custom_reason_data":                    
                    case "pset_prop_list":
                    case "prop_data":
                    case "old_filter_expr":
                    case "new_filter_expr":
                    case "ann_text":
                    case "search_text": 
                    case "reason":
                    case "comment_text": { 
                        // These columns are compared as TO_CHAR when the operator is LIKE and as
                        // TO_NCHAR otherwise.
                        if (like) {
                            exp = string.Format(this.op, "TO_CHAR(" + field + ")", "?");    // e.g, "oldvalue = ?"
                        } else {
                            exp = string.Format(this.op, "TO_NCHAR(" + field + ")", "?");    // e.g, "oldvalue = ?"
                        }
                        break; 
                    }
                    case "rect_info": { 
                        exp = string.Format(this.op, "TO_CHAR(" + field + ")", "?");    // e.g, "oldvalue = ?"
                        break; 
                    }                
                    default: { 
                        exp = string.Format(this.op, field, "?");    // e.g, "oldvalue = ?"
                        break; 
                    } 
                }

                // Oracle LIKE comparisons name StringUtil.EscapeCharacter as the ESCAPE character.
                if (like) {
                    exp += string.Format(" ESCAPE '{0}'", StringUtil.EscapeCharacter.ToString());
                }
            } else {
                exp = string.Format(this.op, field, "?");    // e.g, "oldvalue = ?"
            }

            return RenderImpl(field, operand.val, queryStringParameters, exp, operand.escape);        
        }

        /// <summary>
        /// Compares only the low 16 bits of error_code, e.g. a stored 0x80070005 is compared as 5.
        /// Returns an empty string and binds nothing for any other field.
        /// </summary>
        public virtual string RenderErrorCodeSQLString(string field, string operand, Dictionary<string, object> queryStringParameters) {

            if (field != "error_code") {
                return String.Empty; 
            }

            string exp = "";
            // SQL Server masks with the & operator; every other database uses BITAND with the same
            // mask, 65535.
            if (RemotingInterface.DatabaseIsSQL) {
                exp = string.Format(this.op, field + " & 0xffff", "?");
            } else {
                exp = string.Format(this.op, "BITAND(" + field + ", 65535)", "?");
            }

            return RenderImpl(field, operand, queryStringParameters, exp);
        }

        /// <summary>
        /// Dispatch for string operands: an empty list gives "", SID columns take the binary SID
        /// path, and error_code takes the masked path.
        /// </summary>
        public virtual string RenderSQLString(string field, List<string> operands, Dictionary<string, object> queryStringParameters) {
            if (operands.Count == 0) {
                return "";
            }

            // The SID path gets the caller's list, and each entry that converts is overwritten in
            // place with its hex text.
            switch (field) {
                case "event_trustee_sid":
                case "sid":
                case "trustee_sid":
                case "old_owner_sid":
                case "new_owner_sid":                
                case "group_sid": { 
                    return RenderSIDSQLString(field, operands, queryStringParameters);
                }
            }

            // A single operand returns its clause bare, with no joining.
            if (operands.Count == 1) {
                if (field == "error_code") {
                    return RenderErrorCodeSQLString(field, operands[0], queryStringParameters);
                }
                else {
                    return RenderSQLWithOneOperand(field, operands[0], queryStringParameters);
                }
            }

            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (string o in operands) {
                if (!first) {
                    // Several positive operands match if any of them matches (OR). Negated ones
                    // must all fail (AND), e.g. NOT_EQUAL_TO with 5 and 7 excludes both. The
                    // joined pieces get no outer parentheses here.
                    result.Append(this.negate ? " AND " : " OR ");
                }
                else {
                    first = false;
                }

                if (field == "error_code") {
                    result.Append(RenderErrorCodeSQLString(field, o, queryStringParameters));
                }
                else {
                    result.Append(RenderSQLWithOneOperand(field, o, queryStringParameters));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Same dispatch as the string overload, but the single-operand and per-operand paths pass
        /// each Operand, so Oracle conversions and the operand's escape flag reach the renderer.
        /// </summary>
        public virtual string RenderSQLString(string field, List<Operand> operands, Dictionary<string, object> queryStringParameters) {
            if (operands.Count == 0) {
                return "";
            }

            switch (field) {
                case "event_trustee_sid":
                case "sid":
                case "trustee_sid":
                case "old_owner_sid":
                case "new_owner_sid":
                case "group_sid": {
                    // Copies the values into a new list, so the SID path's in-place hex rewrite
                    // does not touch the criterion's operands.
                    List<string> stingOperands = new List<string>();
                    foreach (var o in operands) {
                        stingOperands.Add(o.val);
                    }
                    return RenderSIDSQLString(field, stingOperands, queryStringParameters);
                }
            }

            if (operands.Count == 1) {
                if (field == "error_code") {
                    return RenderErrorCodeSQLString(field, operands[0].val, queryStringParameters); 
                }
                else {
                    return RenderSQLWithOneOperand(field, operands[0], queryStringParameters);
                }
            }

            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (Operand o in operands) {
                if (!first) {
                    result.Append(this.negate ? " AND " : " OR ");
                }
                else {
                    first = false;
                }

                if (field == "error_code") {
                    result.Append(RenderErrorCodeSQLString(field, o.val, queryStringParameters));
                }
                else {
                    result.Append(RenderSQLWithOneOperand(field, o, queryStringParameters));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Binds one binary SID parameter per operand and emits one "field op ?" per operand.
        /// Negated SID comparisons get NOT (...) with no IS NULL test.
        /// </summary>
        private string RenderSIDSQLString(string field, List<string> operands, Dictionary<string, object> queryStringParameters) {
            // Each SID string is turned into its binary form. Strings that ConvertStringSidToSid
            // rejects are bound as an empty byte array, so each "?" below still has a
            // parameter.
            for (int i = 0; i < operands.Count; i++) {
                StringBuilder hexResult = new StringBuilder();
                hexResult.Append("0x");    
                String sid = operands[i];
                IntPtr ptrSid = new IntPtr();
                int numberOfSubAuthority= 0, sidLength = 0;

                for (int j = 0; j < operands[i].Length; j++) {
                    if (operands[i][j] == '-') {
                        numberOfSubAuthority++;
                    }
                }
                // Copies four bytes per dash in the SID string, e.g. "S-1-5-32-544" has four
                // dashes, so 16 bytes are copied.
                sidLength = 4 * numberOfSubAuthority;

                if (ConvertStringSidToSid(sid, out ptrSid)) {                    
                    // Convert the byte array to hex	    
                    byte[] byteSid = new byte[sidLength];
                    Marshal.Copy(ptrSid, byteSid, 0, sidLength);

                    foreach (byte sidByte in byteSid) {
                        hexResult.Append(sidByte.ToString("X2"));
                    }

                    // The hex text only replaces the list entry; the SQL uses the byte array bound
                    // on the next line.
                    operands[i] = hexResult.ToString();
                    queryStringParameters.Add("param" + (queryStringParameters.Count + 1), byteSid);                    
                    
                    // Delete the unmanaged pointer that was modified. 	    
                    Marshal.FreeHGlobal(ptrSid);
                }
                else {
                    queryStringParameters.Add("param" + (queryStringParameters.Count + 1), new byte[0]);
                }
            }

            // A single SID renders as "field = ?", or as "NOT (field = ?)" when negated.
            if (operands.Count == 1) {
                if (!negate) {
                    return string.Format("{0}", string.Format(op, field, "?"));
                } else {
                    return string.Format("{0}{1}{2}", "NOT (", string.Format(op, field, "?"), ")");
                }
            }

            StringBuilder result = new StringBuilder();
            bool first = true;
            foreach (string o in operands) {
                if (!first) {
                    result.Append(this.negate ? " AND " : " OR ");
                } else {
                    first = false;
                }
                // Each operand adds the same placeholder text; the order of the parameters bound
                // above decides which SID each "?" receives.
                string s = this.negate ? string.Format("{0}{1}{2}", "NOT (", string.Format(op, field, "?"), ")") : string.Format("{0}", string.Format(op, field, "?"));
                result.Append(s);
            }

            return result.ToString();
        }
        /// <summary>
        /// By default a definition takes part in SQL only when it has at least one operand.
        /// </summary>
        public virtual bool InUse(List<Operand> operands) {
            return operands.Count > 0;
        }
    }

    /// <summary>
    /// Date-range definition: the single operand is a serialized Interval, and the renderer picks
    /// the bounds from its range type.
    /// </summary>
    [Serializable]
    public class CriterionDefDateRange : CriterionDef {
        public CriterionDefDateRange(CriterionType type, string name) : base(type, name) {
        }

        public override string RenderSQLWithOneOperand(string field, string operand, Dictionary<string, object> queryStringParameters)
        {
            Interval i = Interval.Deserialize(operand);

            // An operand that does not deserialize gives the literal "True" and binds no
            // parameters.
            if (i == null) {
                return "True";
            }

            // Two numbers are reserved up front, but only the branches that add two parameters use
            // the second one.
            int myParamIndex = queryStringParameters.Count + 1;
            int myParamIndex2 = queryStringParameters.Count + 2;

            string result = string.Empty;
            DateTime start, end;

            // RANGE and BYAGE bind two bounds, BEGINNING and ENDING bind one, and any other range
            // type gives an empty clause and binds nothing.
            switch (i.dro.rangeType) {
                case "RANGE":
                    result = string.Format("{0} >= {1} AND {0} <= {2} ", field, "?", "?");
                    queryStringParameters.Add("param" + myParamIndex, i.start);
                    queryStringParameters.Add("param" + myParamIndex2, i.end);
                    break;
                case "BEGINNING":
                    result = string.Format("{0} >= {1}", field, "?");
                    queryStringParameters.Add("param" + myParamIndex, i.start);
                    break;
                case "ENDING":
                    result = string.Format("{0} <= {1}", field, "?");
                    queryStringParameters.Add("param" + myParamIndex, i.end);
                    break;
                case "BYAGE":
                    result = string.Format("{0} >= {1} AND {0} <= {2} ", field, "?", "?");

                    // The start bound is local midnight ageInDays days before today, converted to
                    // UTC; e.g. ageInDays 7 starts at 00:00 local time seven days ago.
                    DateTime dtNow = DateTime.Now;
                    DateTime dtNowTrimmed = dtNow.Date;
                    DateTime dtAgo = dtNowTrimmed.AddDays(-i.dro.ageInDays);
                    start = dtAgo.ToUniversalTime();
                    
                    // The end bound is 23:59:59 local time today, converted to UTC, so events from
                    // the whole current day are included.
                    DateTime dtToday = DateTime.Now;
                    DateTime dtTodayTrimmed = dtToday.Date;
                    DateTime dtEndOfToday = dtTodayTrimmed.AddDays(1);
                    DateTime dtEndOfTodayMinusOne = dtEndOfToday.AddSeconds(-1);
                    end = dtEndOfTodayMinusOne.ToUniversalTime();

                    queryStringParameters.Add("param" + myParamIndex, start);
                    queryStringParameters.Add("param" + myParamIndex2, end);
                    break; 
                default:                     
                    break;
            }

            return result;
        }

        /// <summary>
        /// Ignores the operand's escape flag and uses only its text.
        /// </summary>
        public override string RenderSQLWithOneOperand(string field, Operand operand, Dictionary<string, object> queryStringParameters)
        {
            return RenderSQLWithOneOperand(field, operand.val, queryStringParameters);
        }
    }
    
    /// <summary>
    /// Bit-flag definition: the operand is a hex string turned into a decimal value before binding.
    /// </summary>
    [Serializable]
    public class CriterionDefHex : CriterionDef {   
        public CriterionDefHex(CriterionType type, string name, string op, bool negate) : base(type, name, op, negate) { 
        }

        public override string RenderSQLWithOneOperand(string field, string operand, Dictionary<string, object> queryStringParameters)
        {
            // Convert.ToInt32 with base 16 throws FormatException for text that is not hex, e.g.
            // "1F" gives 31, bound as "31".
            int val = Convert.ToInt32(operand, 16);

            string decVal = val.ToString();
            StringBuilder result = new StringBuilder();
            if (negate) {
                result.Append("NOT (");
            }

            string exp;
            int myParamIndex = queryStringParameters.Count + 1;

            // Databases other than SQL Server have no & operator here, so "{0} & {1}" is rewritten
            // to BITAND; ALL_ON becomes "BITAND(col, ?) = ?".
            string tmpOp = op;
            if (!RemotingInterface.DatabaseIsSQL) {
                tmpOp = tmpOp.Replace("{0} & {1}", "BITAND({0}, {1})");
            }
            exp = string.Format(tmpOp, field, "?");
            queryStringParameters.Add("param" + myParamIndex, decVal);
            result.Append(exp);
            if (negate) {
                result.Append(")");
            }

            // ALL_ON has two placeholders, so the same value is bound a second time to fill the
            // second one.
            if (this.type == CriterionType.ALL_ON) {
                queryStringParameters.Add("param" + (queryStringParameters.Count + 1), decVal);
            }

            return result.ToString();
        }

        public override string RenderSQLWithOneOperand(string field, Operand operand, Dictionary<string, object> queryStringParameters)
        {
            return RenderSQLWithOneOperand(field, operand.val, queryStringParameters);
        }

    }

    /// <summary>
    /// Trustee definition: the SQL combines a literal IN list of selected user names with any
    /// operand comparisons.
    /// </summary>
    [Serializable]
    public class CriterionDefTrustees : CriterionDef {
        public CriterionDefTrustees(CriterionType type, string name, string op, bool negate) : base(type, name, op, negate) {
        }

        private List<User> selectedUsers;
        public List<User> SelectedUsers {
            set { this.selectedUsers = value; }
        }

        /// <summary>
        /// e.g, The passed-in field parameter is "trustee", then the output will be randering of
        /// trustee IN ('name1', 'name2')
        /// </summary>
        public string RenderUserList(string field) {
            // Names are written into the SQL as quoted literals, not as parameters, with quotes
            // doubled by QuoteEscape. Returns an empty string when there are no names.
            StringBuilder result = new StringBuilder();
            List<string> names = new List<string>();
            if (selectedUsers != null) {
                foreach (User user in selectedUsers) {
                    if (user.type == UserType.DOMAIN_GROUP) {
                        // A domain group is expanded through Active Directory into its members'
                        // display names; the group's own name is not added.
                        foreach (ADTrustee groupMember in AuditRemoting.Client.GetActiveDirectory().GetMembers(user.name)) {
                            names.Add("'" + QuoteEscape(groupMember.DisplayName) + "'");
                        }
                    }
                    else {
                        names.Add("'" + QuoteEscape(user.name) + "'");
                    }
                }
            }
            if (names.Count > 0) {
                // Only UNLIKE_TRUSTEE negates the list; UNLIKE_NAME still renders a plain IN.
                if (type == CriterionType.UNLIKE_TRUSTEE) {
                    result.AppendFormat("NOT {0} IN (", field);
                }
                else {
                    result.AppendFormat("{0} IN (", field);
                }
                result.Append(String.Join(", ", names.ToArray()));
                result.Append(")");
            }
            return result.ToString();
        }

        /// <summary>
        /// Doubles single quotes so a name like O'Neil stays one SQL string literal; null passes
        /// through unchanged.
        /// </summary>
        private static string QuoteEscape(string value) {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// The base clause is rendered first, so its parameters are bound before the user list is
        /// joined in; the user list binds none.
        /// </summary>
        public override string RenderSQLString(string field, List<string> operands, Dictionary<string, object> queryStringParameters) {
            return JoinUserList(field, base.RenderSQLString(field, operands, queryStringParameters));
        }

        public override string RenderSQLString(string field, List<Operand> operands, Dictionary<string, object> queryStringParameters) {
            return JoinUserList(field, base.RenderSQLString(field, operands, queryStringParameters));
        }

        /// <summary>
        /// ORs the user list with the operand clause, e.g. "trustee IN ('a') OR trustee LIKE ?"; if
        /// either part is empty, the other is returned alone.
        /// </summary>
        private string JoinUserList(string field, string clause) {
            string userList = RenderUserList(field);
            StringBuilder result = new StringBuilder(userList);
            if (clause.Length != 0) {
                if (result.Length != 0) {
                    result.Append(" OR ");
                }
                result.Append(clause);
            }
            return result.ToString();
        }

        /// <summary>
        /// In use with operands, or with a non-empty selected-user list even when there are no
        /// operands.
        /// </summary>
        public override bool InUse(List<Operand> operands) {
            return base.InUse(operands) || (selectedUsers != null && selectedUsers.Count != 0);
        }
    }   
}
