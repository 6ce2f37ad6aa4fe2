/*
 * Builds, for one data field, the fixed set of filter criteria that its field type allows, keyed
 * by criterion type so each type appears at most once. Callers fetch criteria with Find or
 * enumerate them. Once some are marked in use, GetSqlClause joins the in-use ones into a single
 * AND-ed SQL condition on the field's WHERE argument. getRemotableCriterionSet passes on only the
 * in-use flag and the field ID.
 */
using ComponentArt.Web.UI;

using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections;
using System.Data.OleDb;
using System.Resources;
using AuditRemoting;
using System.Web.UI;

namespace WebAuditReport {
	[Serializable]
	public class CriterionSet {
		/// <summary>
		/// Holds one criterion per criterion type; Add overwrites any earlier entry of the same
		/// type.
		/// </summary>
		private Dictionary<CriterionType, Criterion> m_crit = new Dictionary<CriterionType, Criterion>();
		private DataField dataField;
		public bool selected;

		public CriterionSet(DataField df) {
			this.dataField = df;

			switch (df.type) {
				case DataFieldType.BINARY:
					Add(new Criterion(CriterionType.EQUALS, df.FieldID));
					Add(new Criterion(CriterionType.NOT_EQUAL_TO, df.FieldID));
					break;
				case DataFieldType.NUMERIC:
					Add(new Criterion(CriterionType.IN, df.FieldID));	
					Add(new Criterion(CriterionType.NOT_IN, df.FieldID));
					// NUMERIC fields always get IN and NOT_IN, but the IDs annot_type and
					// page_part get no GREATER_EQUAL or LESS_EQUAL entries, so Find for those two
					// types throws on such fields.
					if (df.FieldID != "annot_type" && df.FieldID != "page_part") {
						Add(new Criterion(CriterionType.GREATER_EQUAL, df.FieldID));
						Add(new Criterion(CriterionType.LESS_EQUAL, df.FieldID));
					}
					break;
				case DataFieldType.DATETIME:
					Add(new Criterion(CriterionType.IN_DATE_RANGE, df.FieldID));
					Add(new Criterion(CriterionType.EQUALS, df.FieldID));
					break;
				case DataFieldType.STRING:
					Add(new Criterion(CriterionType.LIKE, df.FieldID));
					Add(new Criterion(CriterionType.UNLIKE, df.FieldID));
					Add(new Criterion(CriterionType.EQUAL_TO_STRING, df.FieldID));
					Add(new Criterion(CriterionType.NOT_EQUAL_TO_STRING, df.FieldID));
					break;
				case DataFieldType.BINFLAGS:
					Add(new Criterion(CriterionType.ALL_ON, df.FieldID));
					Add(new Criterion(CriterionType.SOME_ON, df.FieldID));
					Add(new Criterion(CriterionType.ALL_OFF, df.FieldID));
					break;
				case DataFieldType.BOOLEAN:
					Add(new Criterion(CriterionType.EQUALS, df.FieldID));
					Add(new Criterion(CriterionType.NOT_EQUAL_TO, df.FieldID));
					break;
				
				case DataFieldType.TRUSTEE:
					Add(new Criterion(CriterionType.LIKE_TRUSTEE, df.FieldID));
					Add(new Criterion(CriterionType.UNLIKE_TRUSTEE, df.FieldID));
					Add(new Criterion(CriterionType.LIKE_NAME, df.FieldID));
					Add(new Criterion(CriterionType.UNLIKE_NAME, df.FieldID));
					Add(new Criterion(CriterionType.EQUAL_TO_TRUSTEE, df.FieldID));
					Add(new Criterion(CriterionType.NOT_EQUAL_TO_TRUSTEE, df.FieldID));
					break;
				
				// Any other field type leaves the set empty: isInUse then returns false and
				// GetSqlClause returns an empty string.
				default:
					break;
			}
		}

		public string FieldName { get { return dataField.Name; } }
		public string FieldID { get { return dataField.FieldID; } }
		public DataFieldType FieldType { get { return dataField.type; } }

		private void Add(Criterion criterion) {
			m_crit[criterion.CriterionType] = criterion;
		}

		/// <summary>
		/// Uses the dictionary indexer, so asking for a type the constructor did not add throws
		/// KeyNotFoundException instead of returning null; for example, LIKE on a NUMERIC field.
		/// </summary>
		public Criterion Find(CriterionType type) {
			return m_crit[type];
		}

		public System.Collections.Generic.IEnumerator<Criterion> GetEnumerator() {
			return m_crit.Values.GetEnumerator();
		}

		public bool isInUse() {
			foreach (Criterion crit in m_crit.Values) {
				if (crit.InUse) {
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Returns a condition (e.g. x >= 5) that applies only to
        /// the field represented by this object.
        /// </summary>
        public string GetSqlClause(Dictionary<string,object> queryStringParameters) {
            StringBuilder builder = new StringBuilder();
            bool firstCriterion = true;
            string where_argument = this.dataField.GetWhereArgument();

            foreach (Criterion crit in m_crit.Values) {
                if (crit.InUse) {
                    // The separator goes before every in-use criterion except the first, so in-use
                    // criteria a and b give "(a) AND (b)", and no in-use criteria give an empty
                    // string.
                    if (!firstCriterion)
                        builder.Append(" AND ");
                    else
                        firstCriterion = false;

                    // Falls back to DisplayFilterType.NULL when the field has no display filter;
                    // each criterion receives this value to shape its own clause.
                    DisplayFilterType filter_type = 
                        (this.dataField.DisplayFilter != null) ? 
                            this.dataField.DisplayFilter.type : 
                            DisplayFilterType.NULL;

                    // Wrapping each criterion's clause in parentheses keeps any OR inside it from
                    // binding across the AND joins.
                    builder.Append('(');
                    builder.Append(crit.GetSqlClause(filter_type, queryStringParameters, where_argument));
                    builder.Append(')');
                }
            }
            return builder.ToString();
        }

        public RemotableCriterionSet getRemotableCriterionSet()
        {
            return new RemotableCriterionSet(isInUse(), FieldID);
        }
    }
}
