/*
 * Merges the field metadata of one or more repository entries into a single view of template
 * fields and supplemental fields, each with its value, rights and whether it conflicts between
 * entries. The first entry processed fills the two dictionaries. Each later entry is compared
 * against them: a differing single value becomes conflicted and null, a multi-value field shrinks
 * to the values all entries share, and field ids an entry lacks go into m_conflictedFieldIds for
 * FilterFieldConflicts to drop. ProcessFields takes each entry's fields from a cached metadata XML
 * file, from LFQL queries on the property tables, or from the entry's field data object, while
 * ProcessFieldsWithNoCheck builds the lists for many entries at once from LFQL without values.
 * AddResult then hands the merged template id, name, field lists and both template flags to the
 * PartialMetadataInfo.
 */
using LFSO91Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using Obnevio.WebAccess.Common.Metadata;
using Obnevio.WebAccess.Common.Util;
using System.Diagnostics;

namespace Obnevio.WebAccess.Common
{
	public partial class EntryFieldWrapper : MetadataSectionWrapper
	{
		// determines if the user can change the template for the entry(s)
		private bool _isTemplateConflicted;
		/// <summary>
		/// Starts true and is only ever ANDed with per-field checks, so one template field the user
		/// cannot write, on any merged entry, turns template change off for the whole selection.
		/// </summary>
		private bool _allowTemplateChange;
		// holds the current template for the entry(s) (if any)
		private LFTemplate _currentTemplate;
		/// <summary>
		/// Fields belonging to the entry's template, keyed by field id; FilterFieldConflicts
		/// empties it when the merged entries disagree on template.
		/// </summary>
		private Dictionary<int, EntryFieldValue> _templateFields;
		/// <summary>
		/// Fields stored on the entry outside its template, keyed by field id; any id in
		/// m_conflictedFieldIds is removed from it after each later entry.
		/// </summary>
		private Dictionary<int, EntryFieldValue> _supplementalFields;
		/// <summary>
		/// Field ids found missing from at least one merged entry; nothing here removes ids from
		/// it, so it only grows.
		/// </summary>
		private HashSet<int> m_conflictedFieldIds = new HashSet<int>();
		private LFDatabase _database;
		private LFLocale _locale;
		private HttpServerUtility _server;
		private HttpSessionState _session;

		public EntryFieldWrapper(LFDatabase database, HttpServerUtility server, HttpSessionState session)
			: this(database, server, session, DateTime.MinValue)
		{ }

		public EntryFieldWrapper(LFDatabase database, HttpServerUtility server, HttpSessionState session, DateTime lastRead)
			: base(lastRead)
		{
			_templateFields = new Dictionary<int, EntryFieldValue>();
			_supplementalFields = new Dictionary<int, EntryFieldValue>();

			_database = database;
			// The locale is read once from the database's current connection and passed to every
			// EntryFieldValue built from LFQL or field data.
			_locale = ((ILFConnection)((ILFDatabase)database).CurrentConnection).Locale;
			_allowTemplateChange = true;

			_server = server;
			_session = session;
		}

		public override void Process(object entry)
		{
			ILFHasTemplate templateObject = entry as ILFHasTemplate;
			if (templateObject != null)
			{
				// Entries that are not ILFHasTemplate, or unchanged since lastRead, are skipped
				// entirely, including by the base class; with the three-argument constructor
				// lastRead is DateTime.MinValue, so any entry with a later change time passes.
				if (templateObject.LastChanged > m_lastRead)  // check if entry needs to be read based on timestamp
				{
					ILFDocument document = templateObject as ILFDocument;
					// Only documents carry lock data; other entries pass null.
					ILFPLockData plockData = document != null ? document.PLockData : null;
					// m_isFirstLoop is read here, before base.Process is called for this entry.
					ProcessFields(templateObject, m_isFirstLoop, plockData);
					base.Process(entry);
				}
			}
		}

		public override void AddResult(PartialMetadataInfo info)
		{
			// Nothing is reported when no entries were counted, so an empty selection leaves the
			// Fields section unset.
			if (m_entryCount > 0)
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				result.Add("templateId", TemplateId);
				result.Add("templateName", TemplateName);
				// These lists hold only values whose appliedToAllEntries flag is set, so fields
				// hidden for missing from some entry do not appear.
				result.Add("templateFields", TemplateFields);
				result.Add("supplementalFields", SupplementalFields);
				result.Add("AllowTemplateChange", AllowTemplateChange);
				result.Add("isTemplateConflicted", IsTemplateConflicted);
				info.Set(MetadataSectionFlags.Fields, result);
			}
		}

		public static bool isUsingXMLCache(ILFHasTemplate curEntry, ILFPLockData plockData)
		{
			// The cache is used only for a document that is not version controlled, is locked and
			// owned by the current user, and has a cache file; any other entry type returns false
			// without reading plockData.
			if (curEntry.EntryType == LFEntryType.Document)
			{
				LFDocument doc = (LFDocument)curEntry;
				ILFVersionControlInfo vcInfo = doc.VersionControlInfo;

				return (!vcInfo.IsVersionControlled && plockData.IsLocked && plockData.IsOwnedByMe && MetadataSerializer.MetadataCacheExists(doc));
			}
			return false;
		}
		private void ProcessFieldsFromXmlCache(ILFHasTemplate curEntry, bool isFirstLoop)
		{
			LFDocument doc = (LFDocument)curEntry;
			XmlDocument xmlCache = new XmlDocument();
			// XmlDocument.Load throws if the cache file cannot be read, and nothing in this method
			// catches it.
			xmlCache.Load(MetadataSerializer.GetCacheFilePath(doc));
			MetadataObject mdo = MetadataSerializer.getMetadataObjectFromXml(xmlCache, curEntry.Database);

			if (isFirstLoop)
			{
				try
				{
					// A template name that cannot be resolved leaves the selection without a
					// template instead of failing.
					_currentTemplate = _database.GetTemplateByName(mdo.templateName);
				}
				catch (Exception) { _currentTemplate = null; }
			}
			else if (_currentTemplate != null || mdo.templateName != null)
			{
				// Conflict cases: one side has a template and the other has none, or both have one
				// with different names. For example, a first entry on template A followed by an
				// entry with an empty template name sets the conflict flag and drops the current
				// template.
				if ((_currentTemplate == null && !string.IsNullOrEmpty(mdo.templateName)) ||
					(_currentTemplate != null && string.IsNullOrEmpty(mdo.templateName)) ||
					(_currentTemplate != null && _currentTemplate.Name != mdo.templateName))
				{
					_isTemplateConflicted = true;
					_currentTemplate = null;
				}
				else
					Logger.LogMessage(Logger.LogLevel.Debug, "Templates do match for entry ID: {0}", curEntry.ID);
			}
			else
				Logger.LogMessage(Logger.LogLevel.Debug, "No template assigned for entry ID: {0}", curEntry.ID);

			// add template fields to listing
			for (int i = 0; i < mdo.templateFields.Count; i++)
			{
				// Template field names are read by index from mdo.templateFields; supplemental
				// names are passed directly because that method only files into
				// _supplementalFields.
				AddToFieldListing(mdo, i, isFirstLoop);
			}
			// add supplemental fields to listing
			for (int i = 0; i < mdo.supplementalFields.Count; i++)
			{
				AddToSuppFieldListing(mdo, mdo.supplementalFields[i], i, isFirstLoop);
			}

			// Runs after both lists are merged, so ids found missing in this entry leave the
			// supplemental list and template fields are dropped if the template conflicted.
			FilterFieldConflicts();
		}

		private void ProcessFieldsFromEntryLFQL(ILFHasTemplate curEntry, bool isFirstLoop)
		{
			var WASession = WebAccessSession.GetSessionObject(_session);
			var db = _database;
			// The entry's template also decides, through its id, which template fields receive
			// placeholder values in GetFieldDataWithLFQL.
			var entryTemplate = MetadataUtility.GetTemplateByEntryID(db, curEntry.ID, _session);
			if (isFirstLoop)
			{
				_currentTemplate = entryTemplate;
			}
			else if (_currentTemplate != null || entryTemplate != null)
			{
				// If the first two tests are false, both templates are null or both are non-null,
				// and the outer test already excludes both null, so the ID comparison never
				// dereferences null.
				if ((_currentTemplate == null && entryTemplate != null) ||
					(_currentTemplate != null && entryTemplate == null) ||
					_currentTemplate.ID != entryTemplate.ID)
				{
					_isTemplateConflicted = true;
					_currentTemplate = null;
					Logger.LogMessage(Logger.LogLevel.Debug, "Templates do not match for entry ID: {0}", curEntry.ID);
				}
				else
					Logger.LogMessage(Logger.LogLevel.Debug, "Templates do match for entry ID: {0}", curEntry.ID);
			}
			else
				Logger.LogMessage(Logger.LogLevel.Debug, "No template assigned for entry ID: {0}", curEntry.ID);

			Stopwatch lftimer = new Stopwatch();
			lftimer.Start();
			// Passing 0 when there is no template skips the template placeholder query in
			// GetFieldDataWithLFQL.
			var propValDictionary = GetFieldDataWithLFQL(db, curEntry.ID, (entryTemplate == null ? 0 : entryTemplate.ID), WASession);
			lftimer.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "GetFieldDataLFQL {0}ms", lftimer.ElapsedMilliseconds);
			lftimer.Reset();

			LFFieldData fieldData = null;

			var propVals = new List<PropVal>();
			var fieldIds = new List<int>();
			foreach (PropVal propVal in propValDictionary.Values)
			{
				propVals.Add(propVal);
				fieldIds.Add(propVal.ID);
			}
			// Fields are merged in name order, compared with string.CompareTo, which is
			// culture-sensitive.
			propVals.Sort(new Comparison<PropVal>(delegate(PropVal p1, PropVal p2)
			{
				return p1.Name.CompareTo(p2.Name);
			}));

			lftimer.Start();

			// Both calls take the whole id list up front, before the loop below asks the session
			// for one field's rights and definition at a time.
			WASession.GetWAFieldRightsLFQL(db, fieldIds.ToArray());
			WASession.GetFieldDefinitionsLFQL(db, fieldIds.ToArray());

			lftimer.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "GetWAFieldRightsLFQL/GetFieldDefinitionsLFQL {0}ms", lftimer.ElapsedMilliseconds);

			// When the entry has no template, or the session reports its template has no dynamic
			// rule, no form logic rule is looked up for any field of this entry.
			var skipDynamicCheck = entryTemplate == null || !WASession.RetreiveTemplateHasDynamicRule(db, entryTemplate.ID);

			// Before a later entry is merged, every collected field is marked as not applied. Only
			// fields this entry also has, and that no earlier entry lacked, are set back to true,
			// so fields missing from any entry are hidden by GetFieldInfoArray.
			if (!isFirstLoop)
			{
				foreach (KeyValuePair<int, EntryFieldValue> field in _templateFields)
				{
					try
					{
						if (!field.Value.appliedToAllEntries)
							m_conflictedFieldIds.Add(field.Key);
						field.Value.appliedToAllEntries = false;
					}
					catch (Exception) { }

				}
				foreach (KeyValuePair<int, EntryFieldValue> field in _supplementalFields)
				{
					try
					{
						if (!field.Value.appliedToAllEntries)
							m_conflictedFieldIds.Add(field.Key);
						field.Value.appliedToAllEntries = false;
					}
					catch (Exception) { }
				}
			}

			foreach (var propVal in propVals)
			{
				// fieldData is passed by ref, so the first field that needs a dynamic list fetches
				// the entry's field data and later fields in this loop reuse it.
				FieldDefinition fieldDefinition = AddToFieldListingLFQL(
					propVal,
					entryTemplate,
					db,
					curEntry,
					_locale,
					WASession,
					ref fieldData,
					skipDynamicCheck,
					isFirstLoop);

				// test to see if there are conflicts in the template name
				bool rightCanWrite = false;
				try
				{
					// If the rights cannot be read, the field counts as not writable.
					rightCanWrite = WASession.GetWAFieldRightsLFQL(db, propVal.ID).CanWrite;
				}
				catch (Exception) { }
				// Template change stays allowed for this field when there is no template, no
				// definition, the field is writable, or it is not a template field.
				// fieldDefinition is dereferenced only when non-null, since the first group
				// short-circuits.
				_allowTemplateChange &= (entryTemplate == null || fieldDefinition == null) || rightCanWrite ||
					!MetadataUtility.IsTemplateField(entryTemplate, fieldDefinition.name, _session);
			}

			FilterFieldConflicts();
		}

		private void ProcessFieldsFromEntry(ILFHasTemplate curEntry, bool isFirstLoop)
		{
			ILFFieldData fieldData = curEntry.get_FieldDataEx(true);
			ProcessFieldsFromFieldData(fieldData, curEntry.ID, isFirstLoop);
		}

		private void ProcessFieldsFromFieldData(ILFFieldData fieldData, int entryId, bool isFirstLoop)
		{
			LFTemplate entryTemplate = fieldData.Template;
			if (isFirstLoop)
			{
				_currentTemplate = entryTemplate;
			}
			else if (_currentTemplate != null || entryTemplate != null)
			{
				// Same reasoning as the LFQL path: reaching the ID comparison means both templates
				// are non-null.
				if ((_currentTemplate == null && entryTemplate != null) ||
					(_currentTemplate != null && entryTemplate == null) ||
					_currentTemplate.ID != entryTemplate.ID)
				{
					_isTemplateConflicted = true;
					_currentTemplate = null;
					Logger.LogMessage(Logger.LogLevel.Debug, "Templates do not match for entry ID: {0}", entryId);
				}
				else
					Logger.LogMessage(Logger.LogLevel.Debug, "Templates do match for entry ID: {0}", entryId);
			}
			else
				Logger.LogMessage(Logger.LogLevel.Debug, "No template assigned for entry ID: {0}", entryId);

			WebAccessSession WASession = WebAccessSession.GetSessionObject(_session);
			// Field data indexes are 1-based, so i runs from 1 through FieldCount inclusive.
			for (int j = fieldData.FieldCount, i = 1; i <= j; i++)
			{
				LFTemplateField tField = AddToFieldListing(fieldData, i, WASession, entryId, isFirstLoop);
				ILFTemplateField field = null;
				WAFieldRights fieldRight = null;
				try
				{
					// When AddToFieldListing returned null, tField.ID throws here and is caught,
					// leaving field null; field also stays null if rights cannot be read, and the
					// check below then short-circuits before fieldRight is used.
					fieldRight = WASession.GetWAFieldRightsLFQL(fieldData.Database, tField.ID);
					field = tField;
				}
				catch (Exception) { }
				//test to see if there are conflicts in the template name
				_allowTemplateChange &= (entryTemplate == null || field == null) || fieldRight.CanWrite;
			}
			FilterFieldConflicts();
		}

		private void ProcessSupplementalFieldsWithNoCheck(int[] entryIds, List<int> templateIds)
		{
			// Counts, per supplemental field name, how many entries return a value row for it, and
			// lists only names found for every entry. templateIds[i] is taken as the template of
			// entryIds[i], so the two must line up by index.
			if (entryIds == null || entryIds.Length == 0) return;
			var supFieldIdQueryFormat = @"SELECT prop_id,prop_name,prop_type FROM lf.Prop_value AS a
                                         WHERE entry_id = {0} AND position = 0{1}";
			SortedList<string, Dictionary<string, object>> suppProps = new SortedList<string, Dictionary<string, object>>();
			Stopwatch supTimer = new Stopwatch();
			supTimer.Start();
			for (int i = 0; i < entryIds.Length; i++)
			{
				var entryId = entryIds[i];
				var templateId = templateIds[i];
				string supFieldPropIdShouldntIn = "";
				// With a template, its own fields are excluded so only fields outside it are
				// counted; an id of 0 or less adds no filter.
				if (templateId > 0)
					supFieldPropIdShouldntIn = string.Format(" AND prop_id NOT IN (SELECT prop_id FROM lf.Pset_props WHERE pset_id = {0})", templateId);

				LFQuery supFieldQuery = _database.CreateQuery();
				string supFieldIdQuery = string.Format(supFieldIdQueryFormat, entryId, supFieldPropIdShouldntIn);
				supFieldQuery.Command = supFieldIdQuery;
				supFieldQuery.BeginSearch(true);
				LFQueryResult resultTemp = supFieldQuery.GetResult();
				long columnCount = resultTemp.ColumnCount;
				if (columnCount >= 1)
				{
					while (resultTemp.Next())
					{
						LFQueryColumn col1 = (LFQueryColumn)resultTemp.GetColumnByIndex(1);
						if (col1 != null && !col1.IsNull) // template not null
						{
							LFQueryColumn col2 = (LFQueryColumn)resultTemp.GetColumnByIndex(2);
							int fieldId = int.Parse(col1.String.ToString());
							string fieldName = col2.String.ToString();
							// Keyed by name, so a later row with the same name only adds to the
							// count and keeps the first id and type seen. Example: with 3 entries,
							// a name returned for 2 of them ends with count 2 and is dropped
							// below.
							if (suppProps.ContainsKey(fieldName))
							{
								suppProps[fieldName]["count"] = (int)suppProps[fieldName]["count"] + 1;
							}
							else
							{
								LFQueryColumn col3 = (LFQueryColumn)resultTemp.GetColumnByIndex(3);
								Dictionary<string, object> field = new Dictionary<string, object>();
								field["fieldId"] = fieldId;
								field["fieldName"] = fieldName;
								field["fieldType"] = MetadataUtility.GetFieldType(col3.String);
								field["count"] = 1;
								suppProps.Add(fieldName, field);
							}
						}
					}
				}
				supFieldQuery.Dispose();
			}
			supTimer.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "Fast Field Metadata supplemental LFQL: {0}ms", supTimer.ElapsedMilliseconds);

			// SortedList enumerates by field name, so supplemental fields are added in name order,
			// each only when its count equals the number of entries.
			foreach (Dictionary<string, object> field in suppProps.Values)
			{
				AddSupplementalFieldToFieldListingWithNoCheck(
					(int)field["fieldId"],
					(string)field["fieldName"],
					(Field_Type)field["fieldType"],
					(int)field["count"] == entryIds.Length);
			}
		}

		private void ProcessTemplatesWithNoCheck(List<int> templateIds)
		{
			// Lists the fields common to every distinct template among the entries and records
			// whether the entries share a single template.
			if (templateIds == null || templateIds.Count == 0) return;
			// Duplicates are removed so the count below is the number of distinct templates. When
			// that single distinct id, equal to templateIds[0], is 0 or less, no entry has a
			// template and the method returns without touching _currentTemplate or the conflict
			// flag.
			var templateIdStrings = templateIds.Distinct().Select(id => id.ToString()).ToArray();
			if (templateIdStrings.Length == 0)
				return;
			else if (templateIdStrings.Length == 1 && templateIds[0] <= 0) // only a no template entry
				return;
			string templateFieldsQuery;
			var templateFieldsQueryFormat = @"SELECT a.prop_id, a.prop_name, a.prop_type, MIN(b.prop_pos), count(*) FROM LF.Prop_def AS a, LF.Pset_props AS b
                                         WHERE b.pset_id IN ({0}) AND a.prop_id = b.prop_id
                                         GROUP BY a.prop_id, a.prop_name, a.prop_type
                                         ORDER BY MIN(b.prop_pos) ASC";
			// count(*) per field is how many listed templates contain it, and rows come ordered by
			// the field's earliest position. Example: ids 4 and 7 give a distinct total of 2; a
			// field in both has count 2 and is listed, one only in 4 has count 1 and is skipped. A
			// 0 from an untemplated entry also counts toward that total.
			templateFieldsQuery = string.Format(templateFieldsQueryFormat, string.Join(",", templateIdStrings));
			LFQuery tempQuery = _database.CreateQuery();
			tempQuery.Command = templateFieldsQuery;
			tempQuery.BeginSearch(true);
			LFQueryResult resultTemp = tempQuery.GetResult();
			long columnCount = resultTemp.ColumnCount;
			WebAccessSession WASession = WebAccessSession.GetSessionObject(_session);

			if (columnCount >= 1)
			{
				while (resultTemp.Next())
				{
					int fieldId = 0;
					string fieldName = null;
					Field_Type fieldType = Field_Type.Invalid;
					int pset_count = 0;

					// get the prop_id
					LFQueryColumn col1 = (LFQueryColumn)resultTemp.GetColumnByIndex(1);
					if (col1 != null && !col1.IsNull)
					{
						fieldId = int.Parse(col1.String);

						// get the prop_name
						LFQueryColumn col2 = (LFQueryColumn)resultTemp.GetColumnByIndex(2);
						if (col2 != null && !col2.IsNull)
						{
							fieldName = col2.String;
						}

						// get the prop_type
						LFQueryColumn col3 = (LFQueryColumn)resultTemp.GetColumnByIndex(3);
						if (col3 != null && !col3.IsNull)
						{
							fieldType = MetadataUtility.GetFieldType(col3.String);
						}

						LFQueryColumn col5 = (LFQueryColumn)resultTemp.GetColumnByIndex(5);
						if (col5 != null && !col5.IsNull)
						{
							pset_count = int.Parse(col5.String);
						}

						if (pset_count == templateIdStrings.Length)
							AddTemplateFieldsToFieldListingWithNoCheck(fieldId, fieldName, fieldType);

						// test to see if there are conflicts in the template name
						WAFieldRights rights = WASession.GetWAFieldRightsLFQL(_database, fieldId);
						// Rights are checked for every field of any listed template, including
						// fields not common to all, so any such field the user cannot write
						// disables template change.
						_allowTemplateChange &= rights.CanWrite;
					}
				}
			}

			// A single distinct id here is always above 0, because the no-template case returned
			// earlier; more than one means the entries differ in template.
			if (templateIdStrings.Length == 1)
			{
				try
				{
					_currentTemplate = _database.GetTemplateByID(int.Parse(templateIdStrings[0]));
				}
				catch (Exception)
				{
					_currentTemplate = null;
				}
			}
			else
			{
				_currentTemplate = null;
				_isTemplateConflicted = true;
			}

			tempQuery.Dispose();
		}

		/// <summary>
		/// Batch path for many entries: reads their template ids, lists the common template fields,
		/// then the supplemental fields found on every entry, without loading field values, logging
		/// each stage's elapsed time.
		/// </summary>
		public void ProcessFieldsWithNoCheck(int[] entryIds)
		{
			Stopwatch mdsWatch = new Stopwatch();
			mdsWatch.Start();
			List<int> allTemplateIds = MetadataUtility.GetAllTemplateIdsByEntriesIDs(_database, entryIds);
			mdsWatch.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "Fast Metadata get all template ids: {0}ms", mdsWatch.ElapsedMilliseconds);
			mdsWatch.Reset();

			mdsWatch.Start();
			ProcessTemplatesWithNoCheck(allTemplateIds);
			mdsWatch.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "Fast Field Metadata process template fields: {0}ms", mdsWatch.ElapsedMilliseconds);
			mdsWatch.Reset();

			mdsWatch.Start();
			ProcessSupplementalFieldsWithNoCheck(entryIds, allTemplateIds);
			mdsWatch.Stop();
			Logger.LogMessage(Logger.LogLevel.Critical, "Fast Field Metadata process supplemental fields: {0}ms", mdsWatch.ElapsedMilliseconds);
			// m_entryCount is raised here directly so AddResult reports these entries;
			// m_isFirstLoop is not changed by this method.
			m_entryCount += (entryIds == null ? 0 : entryIds.Length);
		}

		public void ProcessFields(ILFHasTemplate curEntry, bool isFirstLoop, ILFPLockData plockData)
		{
			// The source is the local XML cache when isUsingXMLCache allows it, else LFQL when the
			// entry's template has no dynamic rule and the user has the view-read right, else the
			// entry's field data.
			bool blocalCache = isUsingXMLCache(curEntry, plockData);
			if (blocalCache)
			{
				ProcessFieldsFromXmlCache(curEntry, isFirstLoop);
			}
			else
			{
				var dynTemplate = MetadataUtility.GetEntryTemplateHasDynamicRule(curEntry, _session);
				bool hasRead = false;
				// Any failure while reading rights, including an entry that is not ILFEntry,
				// leaves hasRead false and sends the entry to the field data path.
				try { hasRead = ((curEntry as ILFEntry).EffectiveRights as ILFEffectiveRights).get_HasRight(Access_Right.ViewReadRight); }
				catch (Exception) { }
				if (!dynTemplate && hasRead)
				{
					ProcessFieldsFromEntryLFQL(curEntry, isFirstLoop);
				}
				else
					ProcessFieldsFromEntry(curEntry, isFirstLoop);
			}
		}

		public void ProcessFields(ILFDocumentVersion version)
		{
			// A document version is merged as a first entry, and m_entryCount is set to 1 so
			// AddResult reports it.
			ProcessFieldsFromFieldData(version.FieldData, version.EntryID, true);
			m_entryCount = 1;
		}

		private void FilterFieldConflicts()
		{
			// Nothing is filtered while the first entry is merged, because there is nothing yet to
			// compare against.
			if (m_isFirstLoop)
				return;

			if (_isTemplateConflicted)
			{
				// On a template conflict every template field id becomes conflicted as well, which
				// also removes any supplemental field with one of those ids.
				foreach (int fieldId in _templateFields.Keys)
				{
					m_conflictedFieldIds.Add(fieldId);
				}
				_templateFields.Clear();
			}

			// Ids stay in the set, so each later call removes them again and a field missing from
			// one entry never returns.
			foreach (int id in m_conflictedFieldIds)
			{
				_supplementalFields.Remove(id);
			}
		}

		/// <summary>
		/// Gets the available list from a field forms query object.
		/// </summary>
		public static LFQueryColumn[] GetFieldFormAvailList(LFFormLogicRule rule, LFFieldData fieldData)
		{
			// long.MaxValue puts no practical limit on the number of rows read.
			return GetFieldFormAvailList(rule, fieldData, long.MaxValue);
		}

		/// <summary>
		/// Gets the available list from a field forms query object with an result limit.
		/// </summary>
		public static LFQueryColumn[] GetFieldFormAvailList(LFFormLogicRule rule, LFFieldData fieldData, long maxResultLength)
		{
			List<LFQueryColumn> resultList = new List<LFQueryColumn>();

			int iCounter = 1;
			LFQuery query = null;
			try
			{
				// A simple rule gives one query; otherwise GetNextQuery is called once with
				// iCounter starting at 1.
				if (rule.IsSimple)
					query = rule.GetQuery(fieldData);
				else
					query = rule.GetNextQuery(fieldData, ref iCounter);

				long i = 0;
				// Only the first column of each row is kept, and reading stops after
				// maxResultLength rows.
				for (LFQueryResult result = query.GetResult(); i < maxResultLength && result.Next(); i++)
				{
					resultList.Add((LFQueryColumn)result.GetColumnByIndex(1));
				}
			}
			catch (Exception) { }
			finally { if (query != null) query.Dispose(); }
			// Any exception ends the read early and returns the rows collected so far, possibly
			// none; the query is disposed either way.
			return resultList.ToArray();
		}

		/// <summary>
		/// Given a template, retrieves the field forms query and replaces the values based off the rule.
		/// </summary>
		private static bool ReplaceFieldFormValues(LFTemplate template, LFFieldData fieldData, EntryFieldValue efv, int i)
		{
			LFFormLogicRule rule = null;
			StringBuilder sb = new StringBuilder();

			try
			{
				rule = template.GetFieldFormLogicRule(i);

				// No query runs here: the list holds an empty option plus the field's current
				// value, HTML encoded. Returns true only when a rule exists for index i.
				if (rule != null)
				{
					efv.inFieldFormQuery = true;
					sb.Append("<select><option value=\"\"></option>");
					sb.AppendFormat("<option value=\"{0}\">{0}</option>", HttpUtility.HtmlEncode(Convert.ToString(efv.value)));
					efv.fieldFormListHTML = sb.ToString();
					return true;
				}
			}
			catch (Exception) { }

			return false;
		}

		/// <summary>
		/// Given a template and field name, retrieves the field forms query and replaces the values based off the rule.
		/// </summary>
		private static bool ReplaceFieldFormValuesByName(LFTemplate template, LFFieldData fieldData, EntryFieldValue efv, string fieldName)
		{
			LFFormLogicRule rule = null;
			LFQueryColumn[] queryOutput = null;
			StringBuilder sb = new StringBuilder();

			try
			{
				rule = template.GetFieldFormLogicRuleByFieldName(fieldName);

				if (rule != null)
				{
					// Runs the rule's query to get every available value.
					queryOutput = GetFieldFormAvailList(rule, fieldData);

					sb.Append("<select><option value=\"\"></option>");

					// Each value is trimmed at the end and HTML encoded, then used as both the
					// option value and its text.
					foreach (LFQueryColumn column in queryOutput)
					{
						sb.AppendFormat("<option value=\"{0}\">{0}</option>", HttpUtility.HtmlEncode(column.String.TrimEnd())); //client didnt like extra padding
					}

					sb.Append("</select>");

					// if inconclusive, set it to conflicted and clear out html
					if (!efv.inFieldFormQuery && string.IsNullOrEmpty(efv.fieldFormListHTML))
					{
						// The first list built for this field is stored unchanged.
						efv.inFieldFormQuery = true;
						efv.fieldFormListHTML = sb.ToString();
					}
					else if (!string.Equals(efv.fieldFormListHTML, sb.ToString()))
					{
						// A list that differs from the one stored for an earlier entry is replaced
						// by the empty option alone. Example: entry A yields x and y, entry B only
						// x, so the stored HTML becomes just the empty option.
						efv.inFieldFormQuery = true;
						efv.fieldFormListHTML = "<select><option value=\"\"></option>";
					}

					// Returns true whenever a rule exists, whether or not the stored list changed.
					return true;
				}
			}
			catch (Exception) { }

			return false;
		}

		private FieldDefinition AddToFieldListingLFQL(
			PropVal propVal,
			LFTemplate entryTemplate,
			LFDatabase db,
			ILFHasTemplate curEntry,
			LFLocale locale,
			WebAccessSession WASession,
			ref LFFieldData fieldData,
			bool skipDynamicCheck,
			bool isFirstLoop)
		{
			// initial type of field, possible values: template, supplemental
			Dictionary<int, EntryFieldValue> type = _supplementalFields;
			string fieldName = propVal.Name;

			// Returns the field definition when the field is kept, or null when no definition is
			// found or the user cannot read it; the caller treats null as not blocking template
			// change.
			FieldDefinition result = null;
			try
			{
				result = WASession.GetFieldDefinitionsLFQL(db, propVal.ID);
			}
			catch (Exception) { }

			if (result == null)
				return null;

			int fieldID = propVal.ID;
			bool isMultiValued = result.multiValue;
			WAFieldRights rights = WASession.GetWAFieldRightsLFQL(db, propVal.ID);

			if (!rights.CanRead)
				return null;

			bool canWrite = rights.CanWrite;
			bool canWriteOnce = rights.CanWriteOnce;

			// place into template fields list
			if (MetadataUtility.IsTemplateField(entryTemplate, fieldName, _session))
				type = _templateFields;

			// First entry: the value comes from propVal, which for a template field with no stored
			// row is the null placeholder from GetFieldDataWithLFQL. Dictionary.Add throws on a
			// repeated id, which the id-keyed propValDictionary prevents within one entry.
			if (isFirstLoop)
			{
				EntryFieldValue efv = new EntryFieldValue(propVal, locale, result, false, true, canWrite, canWriteOnce, _server, _session);

				#region query db for availability list
				// create available list if field is dynamic
				if (!skipDynamicCheck)
				{
					try
					{
						LFFormLogicRule rule = entryTemplate.GetFieldFormLogicRuleByFieldName(propVal.Name);
						if (rule != null)
						{
							// Field data is fetched at most once per entry, and only when a
							// dynamic rule is found.
							if (fieldData == null)
								fieldData = (LFFieldData)curEntry.get_FieldDataEx(false);

							ReplaceFieldFormValuesByName(entryTemplate, fieldData, efv, propVal.Name);
						}
					}
					catch (Exception) { }
				}
				#endregion
				type.Add(fieldID, efv);

				Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing2: Field with id {0} added", fieldID);
			}
			else
			{
				EntryFieldValue isConflicted = null;

				if (type.TryGetValue(fieldID, out isConflicted))
				{
					// Restores the flag the caller cleared for this entry, unless some earlier
					// entry lacked this field.
					isConflicted.appliedToAllEntries = !m_conflictedFieldIds.Contains(fieldID);

					#region query db for availability list
					// create available list if field is dynamic
					if (!skipDynamicCheck)
					{
						try
						{
							LFFormLogicRule rule = entryTemplate.GetFieldFormLogicRuleByFieldName(propVal.Name);
							if (rule != null)
							{
								if (fieldData == null)
									fieldData = (LFFieldData)curEntry.get_FieldDataEx(false);
								ReplaceFieldFormValuesByName(entryTemplate, fieldData, isConflicted, propVal.Name);
							}
						}
						catch (Exception) { }
					}
					#endregion

					if (isMultiValued)
					{
						Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Calling ApplyMultiValueField for field with id {0}", propVal.ID);
						// Multi-value fields are narrowed to their shared values instead of being
						// compared as a whole.
						ApplyMultiValueField(isConflicted, propVal.Value);
					}
					// if we need to label something as conflicted
					else if (!isConflicted.isConflicted)
					{
						// we need to types to be the same
						object valueRaw = propVal.Value[0];
						// Only the first value is compared for single-value fields; once
						// conflicted, the value stays null and later entries are not compared.
						if (!MetadataUtility.AreValuesEqual(isConflicted.value, valueRaw))
						{
							isConflicted.isConflicted = true;
							isConflicted.value = null;
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with id {0} is conflicted", propVal.ID);
						}
						else
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with id {0} is NOT conflicted", propVal.ID);
					}
				}
				else
				{
					// A field this entry has but the merged list lacks, such as one the first
					// entry did not have or one filed under the other list, is marked conflicted.
					m_conflictedFieldIds.Add(fieldID);
				}
			}
			return result;
		}
		private LFTemplateField AddToFieldListing(ILFFieldData fieldData, int index, WebAccessSession WASession, int entryID, bool isFirstLoop)
		{
			// initial type of field, possible values: template, supplemental
			Dictionary<int, EntryFieldValue> type = _supplementalFields;
			LFTemplate entryTemplate = fieldData.Template;
			string fieldName = fieldData.get_FieldName(index);
			LFTemplateField tField = fieldData.get_FieldObjectByIndex(index);
			int fieldID = -1;

			// an exception has occured (often do to no rights, RetrieveRightsForCurrentUser)
			if (tField == null) return null;

			// Returns null when the field object is missing, its ID cannot be read, or the user
			// lacks read rights; the caller then skips the template-change check for it.
			try
			{
				fieldID = tField.ID;
			}
			catch
			{
				return null;
			}
			bool isMultiValued = tField.MultiValued;
			var rights = WASession.GetWAFieldRightsLFQL(fieldData.Database, fieldID);
			if (!rights.CanRead)
				return null;

			bool canWrite = rights.CanWrite;
			bool canWriteOnce = rights.CanWriteOnce;

			// place into template fields list
			if (MetadataUtility.IsTemplateField(entryTemplate, fieldName, _session))
				type = _templateFields;

			// add the field to the list of field ids
			// first time add
			if (isFirstLoop)
			{
				EntryFieldValue efv = new EntryFieldValue(fieldData, _locale, index, false, true, canWrite, canWriteOnce, _server, _session);

				#region query db for availability list
				// create available list if field is dynamic
				try
				{
					// Unlike the LFQL path, the rule is looked up by index and
					// ReplaceFieldFormValues fills in only the current value, not the query's
					// list.
					LFFormLogicRule rule = entryTemplate.GetFieldFormLogicRule(index);
					if (rule != null)
					{
						ReplaceFieldFormValues(entryTemplate, (LFFieldData)fieldData, efv, index);
					}
				}
				catch (Exception) { }
				#endregion
				type.Add(fieldID, efv);

				Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} added", index);
			}
			else  // not first load
			{
				EntryFieldValue efv;

				if (type.TryGetValue(fieldID, out efv))
				{
					#region query db for availability list
					// create available list if field is dynamic
					try
					{
						LFFormLogicRule rule = entryTemplate.GetFieldFormLogicRule(index);
						if (rule != null)
						{
							// The list is rebuilt from efv.value as merged so far, before this
							// entry's value is compared.
							ReplaceFieldFormValues(entryTemplate, (LFFieldData)fieldData, efv, index);
						}
					}
					catch (Exception) { }
					#endregion

					if (isMultiValued)
					{
						Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Calling ApplyMultiValueField for field with index {0}", index);
						// get_FieldByIndex supplies this entry's value for the intersection or the
						// comparison.
						ApplyMultiValueField(efv, fieldData.get_FieldByIndex(index));
					}
					// if we need to label something as conflicted
					else if (!efv.isConflicted)
					{
						// we need to types to be the same
						if (!MetadataUtility.AreValuesEqual(efv.value, fieldData.get_FieldByIndex(index)))
						{
							efv.isConflicted = true;
							efv.value = null;
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is conflicted", index);
						}
						else
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is NOT conflicted", index);
					}
				}
				else // the field wasn't in the list, it's conflicted
				{
					// Ids missing from the merged list are removed later by FilterFieldConflicts
					// if they sit in the supplemental list.
					m_conflictedFieldIds.Add(fieldID);
				}
			}
			return tField;
		}

		private void AddTemplateFieldsToFieldListingWithNoCheck(
			int fieldId,
			string fieldName,
			Field_Type fieldType)
		{
			// Binary and invalid types are never listed, and an id already present or a field the
			// user cannot read is skipped. The value is null because this path loads no values.
			if (fieldType == Field_Type.BinaryData || fieldType == Field_Type.Invalid)
				return;
			var type = _templateFields;
			if (type.ContainsKey(fieldId)) // already cached it
				return;
			WebAccessSession WASession = WebAccessSession.GetSessionObject(_session);
			WAFieldRights rights = WASession.GetWAFieldRightsLFQL(_database, fieldId);
			if (!rights.CanRead)
				return;
			var canWrite = rights.CanWrite;
			var canWriteOnce = rights.CanWriteOnce;
			EntryFieldValue efv = new EntryFieldValue(fieldName, fieldId, false, true, null, fieldType, canWrite, canWriteOnce, true, _server, _session);

			type.Add(fieldId, efv);
			_allowTemplateChange &= canWrite;
		}

		private void AddSupplementalFieldToFieldListingWithNoCheck(
			int fieldId,
			string fieldName,
			Field_Type fieldType,
			bool appliedToAllEntries)
		{
			// Also skips fields the caller did not count on every entry.
			if (fieldType == Field_Type.BinaryData || fieldType == Field_Type.Invalid || !appliedToAllEntries)
				return;

			WebAccessSession WASession = WebAccessSession.GetSessionObject(_session);
			WAFieldRights rights = WASession.GetWAFieldRightsLFQL(_database, fieldId);
			if (!rights.CanRead)
				return;

			var canWrite = rights.CanWrite;
			var canWriteOnce = rights.CanWriteOnce;
			EntryFieldValue efv = new EntryFieldValue(fieldName, fieldId, false, true, null, fieldType, canWrite, canWriteOnce, true, _server, _session);
			_supplementalFields.Add(fieldId, efv);
		}

		private void AddToSuppFieldListing(MetadataObject metadataObject, string fieldName, int index, bool isFirstLoop)
		{
			Dictionary<int, EntryFieldValue> type = _supplementalFields;
			// The field is looked up by name in the database, and rights come from its effective
			// rights rather than from the session.
			LFTemplateField field = _database.GetTemplateFieldByName(fieldName);
			int fieldID = field.ID;
			bool isMultiValued = field.MultiValued;

			// add the field to the list of field ids
			// first time add
			if (isFirstLoop)
			{
				// Cached strings are converted to the field's type by getFieldObjectByName.
				object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
				bool canWrite = field.EffectiveRights.get_HasRight(Access_Right.WriteRight);
				bool canWriteOnce = field.EffectiveRights.get_HasRight(Access_Right.WriteOnceRight);
				EntryFieldValue efv = new EntryFieldValue(fieldName, fieldID, false, true, fieldObject, field.Type, canWrite, canWriteOnce, _server, _session);
				type.Add(fieldID, efv);

				Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} added", index);
			}
			else  // not first load
			{
				EntryFieldValue efv = null;

				if (type.TryGetValue(fieldID, out efv))
				{
					if (isMultiValued)
					{
						Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Calling ApplyMultiValueField for field with index {0}", index);
						object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
						ApplyMultiValueField(efv, fieldObject);
					}
					// if we need to label something as conflicted
					else if (!efv.isConflicted)
					{
						// we need to types to be the same
						object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
						if (!MetadataUtility.AreValuesEqual(efv.value, fieldObject))
						{
							efv.isConflicted = true;
							efv.value = null;
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is conflicted", index);
						}
						else
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is NOT conflicted", index);
					}
				}
				else // the field wasn't in the list, it's conflicted
				{
					m_conflictedFieldIds.Add(fieldID);
				}
			}
		}
		private void AddToFieldListing(MetadataObject metadataObject, int index, bool isFirstLoop)
		{
			// initial type of field, possible values: template, supplemental
			Dictionary<int, EntryFieldValue> type = _supplementalFields;
			// The template is looked up by the cached template name on every call, and
			// IsTemplateField then decides which list receives the field.
			LFTemplate entryTemplate = _database.GetTemplateByName(metadataObject.templateName);
			string fieldName = metadataObject.templateFields[index];
			LFTemplateField field = _database.GetTemplateFieldByName(fieldName);
			int fieldID = field.ID;
			bool isMultiValued = field.MultiValued;

			// place into template fields list
			if (MetadataUtility.IsTemplateField(entryTemplate, fieldName, _session))
				type = _templateFields;

			// add the field to the list of field ids
			// first time add
			if (isFirstLoop)
			{
				object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
				bool canWrite = field.EffectiveRights.get_HasRight(Access_Right.WriteRight);
				bool canWriteOnce = field.EffectiveRights.get_HasRight(Access_Right.WriteOnceRight);
				EntryFieldValue efv = new EntryFieldValue(fieldName, fieldID, false, true, fieldObject, field.Type, canWrite, canWriteOnce, _server, _session);
				type.Add(fieldID, efv);

				Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} added", index);
			}
			else  // not first load
			{
				EntryFieldValue hasFieldId = null;

				if (type.TryGetValue(fieldID, out hasFieldId))
				{
					if (isMultiValued)
					{
						Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Calling ApplyMultiValueField for field with index {0}", index);
						object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
						ApplyMultiValueField(hasFieldId, fieldObject);
					}
					// if we need to label something as conflicted
					else if (!hasFieldId.isConflicted)
					{
						// we need to types to be the same
						object fieldObject = getFieldObjectByName(metadataObject, fieldName, field);
						if (!MetadataUtility.AreValuesEqual(hasFieldId.value, fieldObject))
						{
							hasFieldId.isConflicted = true;
							hasFieldId.value = null;
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is conflicted", index);
						}
						else
							Logger.LogMessage(Logger.LogLevel.Debug, "AddToFieldListing: Field with index {0} is NOT conflicted", index);
					}
				}
				else // the field wasn't in the list, it's conflicted
				{
					m_conflictedFieldIds.Add(fieldID);
				}
			}
		}

		private static object getFieldObjectByName(MetadataObject metadataObject, string fieldName, LFTemplateField field)
		{
			// Cached values are strings: an empty array gives null, a single-value field converts
			// its first string, and a multi-value field converts each string into an object array.
			object fieldObject = null;
			string[] strArr = metadataObject.fieldValues[fieldName];
			if (strArr.Length == 0)
				return fieldObject;

			if (!field.MultiValued)
			{
				fieldObject = MetadataSerializer.getFieldObject(strArr[0], field.Type);
			}
			else
			{
				fieldObject = new object[strArr.Length];
				object[] objArr = (object[])fieldObject;
				for (int i = 0; i < strArr.Length; i++)
				{
					objArr[i] = MetadataSerializer.getFieldObject(strArr[i], field.Type);
				}
			}
			return fieldObject;
		}

		private void ApplyMultiValueField(EntryFieldValue efv, object entryFieldValue)
		{
			// Both the merged value and this entry's value must be arrays; otherwise, including a
			// merged value already nulled by an earlier conflict, the field is marked conflicted
			// and emptied.
			if (efv.value != null && efv.value is Array && entryFieldValue != null && entryFieldValue is Array)
			{
				object[] oldValue = (object[])efv.value;
				object[] newValue = (object[])entryFieldValue;
				// Keeps each old value that has an equal new value, in the old order.
				List<object> resultList = new List<object>(oldValue.Length);

				// grab the common values
				foreach (object oldObj in oldValue)
				{
					foreach (object newObj in newValue)
					{
						if (MetadataUtility.AreValuesEqual(oldObj, newObj))
						{
							resultList.Add(oldObj);
							break;
						}
					}
				}

				// set the multivalue to be the common list
				efv.value = resultList.ToArray();

				// Conflicted when either side had values the other lacked. Example: old a, b, c
				// and new b, c, d give b, c; 2 is less than 3, so the field is conflicted but
				// still shows b and c.
				if (resultList.Count < oldValue.Length || resultList.Count < newValue.Length)
					efv.isConflicted = true;
				else
					return;
			}
			else
			{
				efv.isConflicted = true;
				efv.value = null;
			}
		}

		/// <summary>
		/// 0 and an empty name stand for no template or for templates that conflict between
		/// entries.
		/// </summary>
		public int TemplateId { get { return (_currentTemplate != null ? _currentTemplate.ID : 0); } }
		public string TemplateName { get { return (_currentTemplate != null ? _currentTemplate.Name : ""); } }
		public bool AllowTemplateChange { get { return _allowTemplateChange; } }
		public bool IsTemplateConflicted { get { return _isTemplateConflicted; } }

		private EntryFieldValue[] GetFieldInfoArray(Dictionary<int, EntryFieldValue> fieldValueList)
		{
			// Only values flagged appliedToAllEntries are returned, in a new array.
			EntryFieldValue[] newArray = fieldValueList.Values.Where(val => val.appliedToAllEntries).ToArray();
			EntryFieldValue[] copiedArray = new EntryFieldValue[newArray.Length];
			newArray.CopyTo(copiedArray, 0);
			return copiedArray;
		}

		public EntryFieldValue[] TemplateFields { get { return GetFieldInfoArray(_templateFields); } }
		public EntryFieldValue[] SupplementalFields { get { return GetFieldInfoArray(_supplementalFields); } }

		private static Dictionary<int, PropVal> GetFieldDataWithLFQL(LFDatabase db, int entryID, int templateID, WebAccessSession waSession)
		{
			// Reads every property row of the entry in one LFQL query and groups the rows by field
			// id: one PropVal per field, with one FieldValueItem per row carrying its position.
			LFQuery q = db.CreateQuery();
			string lfqlCommand =
				string.Format("select prop_name, prop_type, position, prop_id, string_value, number_value, date_value, binary_value" +
				              " from lf.prop_value where entry_id = {0}", entryID);
			q.Command = lfqlCommand;
			q.BeginSearch(true);

			var r = q.GetResult();

			var outputDictionary = new Dictionary<int, PropVal>();
			while (r.Next())
			{
				var fieldIdColumn = (LFQueryColumn) r.GetColumnByName("prop_id");
				var fieldId = fieldIdColumn.Int;

				// accumulate values if we have already processed Prop (field)
				if (outputDictionary.ContainsKey(fieldId))
				{
					var stringValueColumn = (LFQueryColumn) r.GetColumnByName("string_value");
					var propTypeColumn = (LFQueryColumn) r.GetColumnByName("prop_type");
					var positionColumn = (LFQueryColumn) r.GetColumnByName("position");

					// Later rows for the same field only add values; name and type come from the
					// field's first row.
					var propVal = outputDictionary[fieldId];

					var fieldTypeString = propTypeColumn.String;

					var fieldItem = new FieldValueItem(positionColumn.Int, GetFieldValueObject(r, fieldTypeString));

					propVal.ValueRaw.Add(fieldItem);
				}
				else
				{
					var propVal = new PropVal();

					var nameColumn = (LFQueryColumn) r.GetColumnByName("prop_name");
					var typeColumn = (LFQueryColumn) r.GetColumnByName("prop_type");
					var positionColumn = (LFQueryColumn) r.GetColumnByName("position");
					var stringValueColumn = (LFQueryColumn) r.GetColumnByName("string_value");

					var fieldTypeString = typeColumn.String;

					propVal.Name = nameColumn.String;
					propVal.ID = fieldId;
					propVal.FieldType = GetField_TypeFromString(fieldTypeString);

					var position = positionColumn.Int;
					var fieldItem = new FieldValueItem(position, GetFieldValueObject(r, fieldTypeString));
					propVal.ValueRaw = new List<FieldValueItem>(1) { fieldItem };

					outputDictionary.Add(propVal.ID, propVal);
				}
			}
			q.Dispose();

			// add template fields
			if (templateID > 0)
			{
				// Template fields with no stored row get a placeholder of one null value at
				// position 1, with name and type from the session, so every template field reaches
				// the merge even when empty.
				LFQuery q2 = db.CreateQuery();
				string lfql2 = string.Format("select pset_id, prop_id from lf.pset_props where pset_id = {0}", templateID);
				q2.Command = lfql2;
				q2.BeginSearch(true);
				LFQueryResult r2 = q2.GetResult();
				while (r2.Next())
				{
					var propIdColumn = (LFQueryColumn) r2.GetColumnByName("prop_id");
					var propId = propIdColumn.Int;

					var propVal = new PropVal();

					if (!outputDictionary.ContainsKey(propId))
					{
						LFTemplateField field = waSession.RetrieveTemplateField(db, propId);
						propVal.ID = propId;
						propVal.Name = field.Name;
						propVal.FieldType = field.Type;
						var fieldItem = new FieldValueItem(1, null);
						propVal.ValueRaw = new List<FieldValueItem>() { fieldItem };
						outputDictionary.Add(propId, propVal);
					}
				}
				q2.Dispose();
			}
			return outputDictionary;
		}

		public static Field_Type GetField_TypeFromString(string val)
		{
			// Maps the single-letter prop_type codes of the property tables to Field_Type; any
			// other code throws ArgumentException, which the LFQL read path shown here does not
			// catch.
			switch (val)
			{
				case "S":
					return Field_Type.WideStr;
				case "D":
					return Field_Type.DateTime;
				case "A":
					return Field_Type.Date;
				case "T":
					return Field_Type.Time;
				case "N":
					return Field_Type.Double;
				case "H":
					return Field_Type.LongInteger;
				case "I":
					return Field_Type.SmallInteger;
				case "B":
					return Field_Type.BinaryData;
				case "L":
					return Field_Type.AccessString;
				default:
					throw new ArgumentException("prop_type column value not a valid value [{0}]", val);
			}
		}

		private static object GetFieldValueObject(LFQueryResult lfQueryResult, string fieldTypeString)
		{
			object fieldValue = null;
			LFQueryColumn column = null;
			// Picks the value column by type code; a null column gives null, while for binary data
			// an empty blob gives an empty byte array.
			switch (fieldTypeString)
			{
				case "S": // string
					column = lfQueryResult.GetColumnByName("string_value") as LFQueryColumn;
					fieldValue = !column.IsNull ? column.String : null;
					break;
				case "D": // datetime
				case "A": // date
				case "T": // time
					column = lfQueryResult.GetColumnByName("date_value") as LFQueryColumn;
					fieldValue = !column.IsNull ? (DateTime?)column.Date : null;
					break;
				case "N": // double
				case "H": // long integer
				case "I": // small integer
					column = lfQueryResult.GetColumnByName("number_value") as LFQueryColumn;
					// All three numeric codes are read from number_value as a nullable double, so
					// integer fields also come back as double.
					fieldValue = !column.IsNull ? (double?)column.Decimal : null;
					break;
				case "B": // binary data
					column = lfQueryResult.GetColumnByName("binary_value") as LFQueryColumn;
					if (!column.IsNull)
					{
						// The array is sized from DataLength, and the blob is opened only when it
						// has data.
						LFQueryBlob blob = column.Blob;
						long blobLength = blob.DataLength;
						fieldValue = new byte[blobLength];
						if (blobLength > 0)
						{
							blob.Open();
							blob.ReadToBuffer(ref fieldValue);
							blob.Close();
						}
					}
					break;
				case "L": // access string - only S returned through LFQL
					column = lfQueryResult.GetColumnByName("string_value") as LFQueryColumn;
					fieldValue = !column.IsNull ? column.String : null;
					break;
				default:
					// return as string
					column = lfQueryResult.GetColumnByName("string_value") as LFQueryColumn;
					fieldValue = !column.IsNull ? column.String : null;
					break;
			}

			return fieldValue;
		}

		/// <summary>
		/// The newer API's form of isUsingXMLCache: a document not under version control, locked by
		/// the session's user, with a cache file.
		/// </summary>
		public static bool isUsingXMLCache(Obnevio.RepositoryAccess.EntryInfo curEntry, Obnevio.RepositoryAccess.PersistentLock plock, WARepository repo)
		{
			Obnevio.RepositoryAccess.DocumentInfo doc = curEntry as Obnevio.RepositoryAccess.DocumentInfo;
			// The persistent lock must be present and owned by the session's user identity, and
			// the cache check runs only once every other condition holds.
			return doc != null && !doc.IsUnderVersionControl && plock != null && plock.Owner == repo.SessionAdapter.UserIdentity
				&& MetadataSerializer.MetadataCacheExists(doc, repo);
		}

		/// <summary>The cached string values of a field as the object the field's type takes (an array for a multi-value field, null when there are none).</summary>
		public static object GetFieldObjectByName(MetadataObject metadataObject, string fieldName, Obnevio.RepositoryAccess.FieldInfo field)
		{
			// Same conversion as getFieldObjectByName above, but using the RepositoryAccess
			// field's type and multi-value flag.
			string[] strArr = metadataObject.fieldValues[fieldName];
			if (strArr.Length == 0)
				return null;
			if (!field.IsMultiValue)
				return MetadataSerializer.GetFieldObject(strArr[0], field.FieldType);
			object[] objArr = new object[strArr.Length];
			for (int i = 0; i < strArr.Length; i++)
			{
				objArr[i] = MetadataSerializer.GetFieldObject(strArr[i], field.FieldType);
			}
			return objArr;
		}
	}
}
