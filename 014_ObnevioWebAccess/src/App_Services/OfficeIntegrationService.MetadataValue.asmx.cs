/*
 * Moves an entry's metadata between the repository and Office clients as flat, serializable
 * arrays, and declares small data holders for localized names, link types and entry security.
 * OPMetadataValue.Get reads a document's or folder's template, field values, row numbers and tags,
 * either from an XML metadata cache or from the live entry, and converts them into OPFieldValue,
 * OPFieldRowNumber and OPTagValue arrays. OPMetadataValue.Set goes the other way. Depending on the
 * lock state, it either edits a cached MetadataObject and serializes it back, or edits the
 * DocumentInfo directly and saves it. Set handles template and fields before tags, and writes the
 * cache only at the very end, after both steps.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Brettle.Web.NeatUpload;
using System.Security.Principal;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Common;
using TemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;
using Obnevio.WebAccess.Common.Metadata;
using System.Drawing.Imaging;

//Obnevio.WebAccess.Office Integration
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Controls;
using Obnevio.DocumentServices;


namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Summary description for OfficeIntegrationService
    /// </summary>
    public partial class OfficeIntegrationService : WebService
    {
        /// <summary>
        /// Metadata related structures and methods
        /// </summary>

        /// <summary>
        /// The structure of metadata related with each document/folder.
        /// </summary>
        public partial class OPMetadataValue
        {
            /// <summary>
            /// Public parameterless constructor, which lets the ASMX XML serializer create
            /// instances when it reads a request.
            /// </summary>
            public OPMetadataValue() { }

            /// <summary>
            /// Start-up state: no template name, a template id of -1, and empty arrays rather than
            /// null.
            /// </summary>
            private string templateName = String.Empty;
            private int templateId = -1;
            private OPFieldValue[] fieldValues = new OPFieldValue[] { };
            private OPFieldRowNumber[] rowNumbers = new OPFieldRowNumber[] { };
            private OPTagValue[] tagValue = new OPTagValue[] { };

            /// <summary>
            /// Builds a client view of an entry's metadata. It loads the entry, picks the cached
            /// XML source or the live source, and then converts the collected template name, field
            /// values and tags into the OP arrays. An entry that is neither a document nor a folder
            /// leaves every source null, so the result is only marked as having an empty template.
            /// </summary>
            public static OPMetadataValue Get(WARepository repo, int entryId)
            {
                OPMetadataValue metadata = new OPMetadataValue();

                // Loads the entry through the repository session; the type checks below depend on
                // the runtime type this returns.
                EntryInfo entry = Obnevio.RepositoryAccess.Entry.GetEntryInfo(entryId, repo.Session);

                // These three locals stay null unless one of the branches below fills them, and
                // each later conversion step is skipped while its source is null.
                string templateName = null;
                FieldValueCollection fieldValues = null;
                ICollection<KeyValuePair<string, string>> tagValue = null;

                if ((entry is DocumentInfo) || (entry is FolderInfo))
                {
                    // Only documents can take the cache path; EntryFieldWrapper.isUsingXMLCache
                    // decides it from the entry, its persistent lock and the repository.
                    if ((entry is DocumentInfo) == true && EntryFieldWrapper.isUsingXMLCache(entry, ((entry as DocumentInfo).PersistentLock), repo))
                    {
                        // Reads the cached XML for the document and parses it into a
                        // MetadataObject that holds plain string arrays per field.
                        MetadataObject metadataObj = MetadataSerializer.GetMetadataObjectFromXml(MetadataSerializer.GetDocumentMetadataCache(entry, repo), repo);
                        templateName = metadataObj.templateName;
                        if (metadataObj.fieldValues != null)
                        {
                            fieldValues = new FieldValueCollection();
                            // Each cached field is turned back into a typed value, using the field
                            // definition looked up by name in the repository field cache.
                            foreach (KeyValuePair<string, string[]> pair in metadataObj.fieldValues)
                            {
                                FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, pair.Key);
                                fieldValues[pair.Key] = EntryFieldWrapper.GetFieldObjectByName(metadataObj, pair.Key, field);

                            }
                        }
                        // Cached tags are already a name-to-comment dictionary, so they are used
                        // as they are.
                        tagValue = metadataObj.tagValues;
                        if (metadataObj.rowNumbers != null)
                        {
                            foreach (KeyValuePair<string, List<int>> pair in metadataObj.rowNumbers)
                            {
                                // Reapplies the stored row positions of multi-value fields to the
                                // rebuilt collection.
                                fieldValues.SetFieldRowNumbers(pair.Key, pair.Value);
                            }
                        }
                    }
                    else
                    {
                        templateName = entry.TemplateName;
                        fieldValues = entry.GetFieldValues();

                        // Live tags carry only ids, so each one is resolved to its name through
                        // TagCache. ToDictionary throws if two assigned tags resolve to the same
                        // name.
                        tagValue = entry.GetAssignedTags().ToDictionary(lfTag => repo.TagCache.GetTagInfo(lfTag.TagId, repo).Name, lfTag => lfTag.Comment);
                    }
                }

                // A template id is looked up only when a template name exists; otherwise
                // EmptyTemplate is set and TemplateName/TemplateId are left as they were.
                if (string.IsNullOrEmpty(templateName) == false)
                {
                    metadata.EmptyTemplate = false;
                    metadata.TemplateName = templateName;
                    metadata.TemplateId = repo.FieldCache.RetrieveTemplate(repo, templateName).Id;
                }
                else
                {
                    metadata.EmptyTemplate = true;
                }

                // Each field becomes one OPFieldValue whose value is always an array. Its
                // FieldType comes from the repository definition, not from the stored value.
                if (fieldValues != null)
                {
                    List<OPFieldValue> opFieldValues = new List<OPFieldValue>(fieldValues.Count);
                    foreach (KeyValuePair<string, object> pair in fieldValues)
                    {
                        string fieldName = pair.Key;
                        object fieldValue = pair.Value;
                        FieldType type = repo.FieldCache.RetrieveTemplateField(repo, fieldName).FieldType;
                        if (fieldValue != null)
                        {
                            List<Object> list = new List<object>();
                            // Multi-value fields are flattened element by element. For example, a
                            // three-element array gives a FieldValue of length 3, and a scalar
                            // gives a one-element array.
                            if (fieldValue is Array)
                            {
                                foreach (var subValue in fieldValue as Array)
                                {
                                    list.Add(GetFieldValue(type, subValue));
                                }
                            }
                            else
                            {
                                list.Add(GetFieldValue(type, fieldValue));
                            }
                            opFieldValues.Add(new OPFieldValue()
                            {
                                FieldName = fieldName,
                                FieldType = From(type),
                                FieldValue = list.ToArray(),
                            });
                        }
                        else
                        {
                            // A null field value is sent as a single empty string, so the client
                            // always gets at least one element.
                            opFieldValues.Add(new OPFieldValue()
                            {
                                FieldName = fieldName,
                                FieldType = From(type),
                                FieldValue = new object[] { String.Empty }
                            });
                        }
                    }

                    // A second pass over the same collection adds a row-number entry for every
                    // field, whether or not it is multi-valued.
                    List<OPFieldRowNumber> opFieldRowNumbers = new List<OPFieldRowNumber>();

                    foreach (KeyValuePair<string, object> pair in fieldValues)
                    {
                        opFieldRowNumbers.Add(new OPFieldRowNumber()
                        {
                            FieldName = pair.Key,
                            Rows = fieldValues.GetFieldRowNumbers(pair.Key).ToArray()
                        });
                    }

                    metadata.FieldValues = opFieldValues.ToArray();
                    metadata.RowNumbers = opFieldRowNumbers.ToArray();
                }

                if (tagValue != null)
                {
                    // Each tag name/comment pair becomes an OPTagValue.
                    metadata.TagValues = tagValue.Select(t => new OPTagValue(t.Key, t.Value)).ToArray();
                }

                return metadata;
            }

            /// <summary>
            /// Applies client-submitted metadata to a document. metadata.Options chooses which
            /// parts (template, fields, tags) are touched. When the document is persistently locked
            /// by the current user and not under version control, every change goes into
            /// metadataObj and is saved to the XML cache at the end. Otherwise metadataObj stays
            /// null and changes go straight to the entry.
            /// </summary>
            public static void Set(OfficeIntegrationDocumentManager documentManager, WARepository repo, int entryId, OPMetadataValue metadata)
            {
                // With no option bits set, the document is not even fetched.
                if (metadata.Options == OPMetadataOptions.None)
                {
                    return;
                }
                DocumentInfo entry = documentManager.GetDocument(repo, entryId, true);

                MetadataObject metadataObj = null;

                // Template and field changes share one loaded field collection, because changing
                // the template can remove fields that the field step then works with.
                if ((((metadata.Options & OPMetadataOptions.Template) == OPMetadataOptions.Template) || ((metadata.Options & OPMetadataOptions.Fields) == OPMetadataOptions.Fields)))
                {

                    //Get current template name and field values
                    FieldValueCollection fields = null;
                    string oldTemplateName;

                    PersistentLock pLock = entry.PersistentLock;

                    // Collects the fields that received row numbers in this call, so that only
                    // those are copied into the cached object's row numbers later.
                    HashSet<string> fieldsWithRowNumber = new HashSet<string>();

                    // Cache path condition. Once metadataObj is set here, every later branch
                    // writes into it instead of calling entry methods.
                    if ((!entry.IsUnderVersionControl) && entry.IsPersistentlyLocked && pLock != null && pLock.Owner == entry.Session.UserIdentity)
                    {
                        // Uses the existing cache XML if there is one; otherwise builds the
                        // metadata object from the document itself.
                        if (MetadataSerializer.MetadataCacheExists(entry, repo))
                        {
                            metadataObj = MetadataSerializer.GetMetadataObjectFromXml(MetadataSerializer.GetDocumentMetadataCache(entry, repo), repo);
                        }
                        else
                        {
                            metadataObj = MetadataSerializer.GetMetadataObjectFromDoc(entry, repo);
                        }
                        oldTemplateName = metadataObj.templateName;
                        // Same rebuild as in Get. If the cached object has no field values, fields
                        // stays null.
                        if (metadataObj.fieldValues != null)
                        {
                            fields = new FieldValueCollection();
                            foreach (KeyValuePair<string, string[]> pair in metadataObj.fieldValues)
                            {
                                FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, pair.Key);
                                fields[pair.Key] = EntryFieldWrapper.GetFieldObjectByName(metadataObj, pair.Key, field);
                            }
                        }
                    }
                    else
                    {
                        oldTemplateName = entry.TemplateName;
                        fields = entry.GetFieldValues();
                    }

                    // Template change, done before field values so that fields the template drops
                    // are already gone when the requested values are merged.
                    if ((metadata.Options & OPMetadataOptions.Template) == OPMetadataOptions.Template)
                    {
                        // Clearing the template removes it from the entry (or nulls it in the
                        // cache) and drops every field of the old template. Supplemental fields
                        // that are not in that template remain.
                        if (metadata.EmptyTemplate == true)
                        {
                            if (string.IsNullOrEmpty(oldTemplateName) == false)
                            {
                                if (metadataObj == null)
                                {
                                    entry.RemoveTemplate();
                                }
                                else
                                {
                                    metadataObj.templateName = null;
                                }

                                foreach (string fieldName in from field in repo.FieldCache.RetrieveTemplate(repo, oldTemplateName).Fields select field.Name)
                                {
                                    fields.Remove(fieldName);
                                }
                            }
                        }
                        else
                        {
                            // Applying a template: on the direct path SetTemplate is called at
                            // once, on the cache path only the name is recorded.
                            if (metadataObj == null)
                            {
                                entry.SetTemplate(metadata.TemplateName);
                            }
                            else
                            {
                                metadataObj.templateName = metadata.TemplateName;
                            }
                            // Only fields of the old template that the new one lacks are removed.
                            // For example, old {A, B} and new {B, C} removes A and keeps B; C is
                            // not added here.
                            if (string.IsNullOrEmpty(oldTemplateName) == false)
                            {
                                TemplateInfo templateInfo = repo.FieldCache.RetrieveTemplate(repo, metadata.TemplateName);

                                Dictionary<string, FieldInfo> oldFields = GetFields(repo.FieldCache.RetrieveTemplate(repo, oldTemplateName));

                                Dictionary<string, FieldInfo> newFields = GetFields(templateInfo);

                                foreach (string fieldName in oldFields.Keys)
                                {
                                    if (newFields.ContainsKey(fieldName) == false)
                                    {
                                        fields.Remove(fieldName);
                                    }
                                }
                            }
                        }
                    }

                    // Field merge. The request is indexed by name, rights are checked, values are
                    // converted by type, and the result is compared with the current values.
                    if (((metadata.Options & OPMetadataOptions.Fields) == OPMetadataOptions.Fields) && metadata.FieldValues != null)
                    {
                        Dictionary<string, Object[]> newValues = new Dictionary<string, object[]>();
                        Dictionary<string, OPFieldType> fieldTypes = new Dictionary<string, OPFieldType>();
                        Dictionary<string, bool> fieldAssignables = new Dictionary<string, bool>();
                        foreach (OPFieldValue opValue in metadata.FieldValues)
                        {
                            // Dictionary.Add throws if the request names the same field twice.
                            newValues.Add(opValue.FieldName, opValue.FieldValue);
                            OPFieldType fieldType = opValue.FieldType;
                            // A List type from the client is replaced by the repository's real
                            // field type, so that date and time parsing below follows the actual
                            // field.
                            if (fieldType == OPFieldType.List)
                            {
                                fieldType = From(repo.FieldCache.RetrieveTemplateField(repo, opValue.FieldName).FieldType);
                            }
                            fieldTypes.Add(opValue.FieldName, fieldType);
                            if (opValue.FieldCanBeAssigned.HasValue)
                            {
                                // FieldCanBeAssigned is optional, and only fields that set it get
                                // an entry here.
                                fieldAssignables.Add(opValue.FieldName, opValue.FieldCanBeAssigned.Value);
                            }
                        }

                        // removeValues holds current fields the request omits; they are removed
                        // only after the loops. assignability caches rights results worked out for
                        // empty-valued fields.
                        List<String> removeValues = new List<string>();
                        List<String> oldFieldNames = new List<string>();
                        Dictionary<string, bool> assignability = new Dictionary<string, bool>();

                        foreach (KeyValuePair<string, object> pair in fields)
                        {
                            string fieldName = pair.Key;
                            oldFieldNames.Add(fieldName);

                            if (newValues.ContainsKey(fieldName) == false)
                            {
                                removeValues.Add(fieldName);
                            }
                            else
                            {
                                object[] newValue = newValues[fieldName];
                                // Only empty requested values get an early rights check: zero
                                // length, or a first element that is null, empty, or not a string.
                                if (newValue.Length == 0 || String.IsNullOrEmpty(newValue[0] as string))
                                {
                                    // if fieldCanBeAssigned is not set, check field's real assignability
                                    bool fieldCanBeAssigned;
                                    // A flag sent by the client takes priority; without one, the
                                    // assignability is worked out from the field definition.
                                    if (fieldAssignables.TryGetValue(fieldName, out fieldCanBeAssigned) == false)
                                    {
                                        FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, fieldName);
                                        // A field of Unknown type is never assignable.
                                        if (field.FieldType == FieldType.Unknown)
                                        {
                                            fieldCanBeAssigned = false;
                                        }
                                        else
                                        {
                                            FieldRights rights = field.GetEffectiveRights();
                                            fieldCanBeAssigned = true;

                                            // A new entry (FromExistEntry false) needs
                                            // AssignPermanent, and an existing entry needs
                                            // AssignTemporary; lacking the matching right makes
                                            // the field unassignable.
                                            if (!metadata.FromExistEntry && (rights & FieldRights.AssignPermanent) != FieldRights.AssignPermanent)
                                            {
                                                fieldCanBeAssigned = false;
                                            }

                                            if (metadata.FromExistEntry && (rights & FieldRights.AssignTemporary) != FieldRights.AssignTemporary)
                                            {
                                                fieldCanBeAssigned = false;
                                            }
                                        }
                                        assignability.Add(fieldName, fieldCanBeAssigned);
                                    }
                                }
                            }
                        }

                        foreach (KeyValuePair<string, object[]> pair in newValues)
                        {
                            bool assignable;
                            bool requestedAssignable = fieldAssignables.TryGetValue(pair.Key, out assignable);
                            // The rights check runs when the client sent a flag or when no cached
                            // result exists. If a flag was sent, the checks can only lower it, so
                            // true with no right becomes false, and false stays false. Without a
                            // flag it starts at true. A cached result from the earlier loop is
                            // used unchanged.
                            if (requestedAssignable
                                || (assignability.TryGetValue(pair.Key, out assignable) == false))
                            {
                                if (!requestedAssignable)
                                {
                                    assignable = true;
                                }
                                FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, pair.Key);
                                if (field.FieldType == FieldType.Unknown)
                                {
                                    assignable = false;
                                }
                                else
                                {
                                    FieldRights rights = field.GetEffectiveRights();
                                    if (!metadata.FromExistEntry && (rights & FieldRights.AssignPermanent) != FieldRights.AssignPermanent)
                                    {
                                        assignable = false;
                                    }
                                    if (metadata.FromExistEntry && (rights & FieldRights.AssignTemporary) != FieldRights.AssignTemporary)
                                    {
                                        assignable = false;
                                    }
                                }
                            }

                            // Unassignable fields keep their current value and get no row numbers.
                            // They are still removed if the request omitted them.
                            if (assignable)
                            {
                                OPFieldType fieldType = fieldTypes[pair.Key];
                                object[] values = pair.Value;
                                // Date and DateTime strings are parsed with the session locale, so
                                // "3/4/2020" is read in that locale's day/month order. Strings
                                // that fail to parse are passed on as they were.
                                if (fieldType == OPFieldType.Date || fieldType == OPFieldType.DateTime)
                                {
                                    values = new object[pair.Value.Length];
                                    int i = 0;
                                    foreach (Object value in pair.Value)
                                    {
                                        DateTime date;
                                        if (DateTime.TryParse(value as String, repo.SessionAdapter.GetSessionLocale().Locale, DateTimeStyles.None, out date))
                                        {
                                            values[i] = date;
                                        }
                                        else
                                        {
                                            values[i] = value;
                                        }
                                        i++;
                                    }
                                }
                                else if (fieldType == OPFieldType.Time)
                                {
                                    values = new object[pair.Value.Length];
                                    int i = 0;
                                    foreach (Object value in pair.Value)
                                    {
                                        if (value != null)
                                        {
                                            DateTime time;
                                            // This will catch time in HH:mm:ss;
                                            // This will catch time in HH:mm:ss (SP) 
                                            if (DateTime.TryParse(@"1/1/1970 " + (value as String).Trim(), out time)
                                                || DateTime.TryParse((value as String).Trim(), out time))
                                            {
                                                values[i] = new TimeOfDay(time.Hour, time.Minute, time.Second, time.Millisecond);
                                            }
                                            else
                                            {
                                                // An unparseable time is passed on unchanged.
                                                values[i] = value;
                                            }
                                        }
                                        else
                                        {
                                            values[i] = value;
                                        }
                                        i++;
                                    }
                                }

                                // For a field that already exists, the stored value is replaced
                                // only when it differs, so unchanged fields are not rewritten.
                                if (oldFieldNames.Contains(pair.Key) == true)
                                {
                                    object oldValue = fields[pair.Key];
                                    if (oldValue is Array)
                                    {
                                        // An array value that is not an object[] casts to null
                                        // here and is replaced outright.
                                        object[] oldValues = oldValue as object[];
                                        if (oldValues == null)
                                        {
                                            fields[pair.Key] = values;
                                        }
                                        else if (oldValues.Length != 1 || oldValues.GetValue(0) != null)
                                        {
                                            if (oldValues.Length != values.Length)
                                            {
                                                fields[pair.Key] = values;
                                            }
                                            else
                                            {
                                                for (int k = 0; k < oldValues.Length; k++)
                                                {
                                                    if (oldValues.GetValue(k).Equals(values[k])
                                                        == false)
                                                    {
                                                        fields[pair.Key] = values;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            fields[pair.Key] = values;
                                        }
                                    }
                                    else if (values.Length == 1)
                                    {
                                        object newValue = values[0];
                                        if (newValue is String)
                                        {
                                            newValue = String.IsNullOrEmpty(newValue as String) ? null : newValue;
                                        }

                                        bool isEqual = false;
                                        if (oldValue == null)
                                        {
                                            isEqual = newValue == null;
                                        }
                                        else
                                        {
                                            isEqual = oldValue.Equals(newValue);
                                        }

                                        if (isEqual == false)
                                        {
                                            fields[pair.Key] = newValue;
                                        }
                                    }
                                    else
                                    {
                                        // Several values for a field that held a scalar replace it
                                        // with the array.
                                        fields[pair.Key] = values;
                                    }
                                }
                                else
                                {
                                    // Fields not yet on the entry are added with the converted
                                    // values.
                                    fields[pair.Key] = values;
                                }

                                if (metadata.RowNumbers != null)
                                {
                                    foreach (OPFieldRowNumber opField in metadata.RowNumbers)
                                    {
                                        // Row numbers match the field name case-insensitively;
                                        // only the first matching entry is used, and an empty or
                                        // null Rows array leaves the field as it is.
                                        if (String.Compare(pair.Key, opField.FieldName, true) == 0)
                                        {
                                            if (opField.Rows == null || opField.Rows.Length == 0)
                                            {
                                                break;
                                            }

                                            object fieldValue = fields[pair.Key];
                                            // A scalar value is wrapped into a one-element array
                                            // before row numbers are attached to it.
                                            if (fieldValue != null && (fieldValue is Array) == false)
                                            {
                                                fields[pair.Key] = new Object[] { fieldValue };
                                            }
                                            fields.SetFieldRowNumbers(pair.Key, opField.Rows.ToList());
                                            fieldsWithRowNumber.Add(pair.Key);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Removal happens after the enumeration of fields above, not during it.
                        foreach (String key in removeValues)
                        {
                            fields.Remove(key);
                        }
                    }

                    // Direct path: the merged collection is written to the entry and saved. This
                    // happens only when the template or fields option was set.
                    if (metadataObj == null)
                    {
                        entry.SetFieldValues(fields);
                        entry.Save();
                    }
                    else
                    {
                        // Cache path: each field is turned back into strings by field type; a null
                        // value becomes an empty string array.
                        metadataObj.fieldValues = fields.Select(p =>
                        {
                            string[] val = null;
                            if (p.Value != null)
                            {
                                FieldInfo field = repo.FieldCache.RetrieveTemplateField(repo, p.Key);
                                if (p.Value is Object[])
                                {
                                    val = (p.Value as Object[]).Select(o =>
                                    {
                                        return MetadataSerializer.GetFieldString(o, field.FieldType);
                                    }).ToArray();
                                }
                                else
                                {
                                    val = new[] { MetadataSerializer.GetFieldString(p.Value, field.FieldType) };
                                }
                            }
                            else
                            {
                                val = new string[] { };
                            }

                            return new KeyValuePair<string, string[]>(p.Key, val);
                        }).ToDictionary(p => p.Key, p => p.Value);

                        // Template and supplemental field lists are rebuilt from scratch from the
                        // merged field names.
                        metadataObj.templateFields = new List<string>();

                        // With no template, every field counts as supplemental.
                        if (string.IsNullOrEmpty(metadataObj.templateName))
                        {
                            metadataObj.supplementalFields = new List<string>(metadataObj.fieldValues.Keys);
                        }
                        else
                        {
                            TemplateInfo template = repo.FieldCache.RetrieveTemplate(repo, metadataObj.templateName);
                            metadataObj.supplementalFields = new List<string>();
                            foreach (string key in metadataObj.fieldValues.Keys)
                            {
                                // Fields the template contains are listed as template fields; only
                                // those that received rows in this call have their row numbers
                                // copied into the cache object.
                                if (template.ContainsField(key) == true)
                                {
                                    metadataObj.templateFields.Add(key);
                                    if (fieldsWithRowNumber.Contains(key))
                                    {
                                        metadataObj.rowNumbers[key] = fields.GetFieldRowNumbers(key);
                                    }
                                }
                                else
                                {
                                    metadataObj.supplementalFields.Add(key);
                                }
                            }
                        }
                    }

                }


                // set tag values
                if (((metadata.Options & OPMetadataOptions.Tags) == OPMetadataOptions.Tags) && metadata.TagValues != null)
                {
                    // The existing tags come from the same source that the field step used: the
                    // live entry or the cached object.
                    IDictionary<string, string> existingTagToComments;
                    if (metadataObj == null)
                    {
                        existingTagToComments = entry.GetAssignedTags().ToDictionary(lfTag => repo.TagCache.GetTagInfo(lfTag.TagId, repo).Name, lfTag => lfTag.Comment);
                    }
                    else
                    {
                        existingTagToComments = metadataObj.tagValues;
                    }

                    // The requested tags are split against the existing ones. For example,
                    // existing {A, B} and requested {B, C} delete A, update B with the requested
                    // comment, and add C. Duplicate tag names in the request make Add throw.
                    IDictionary<string, string> tagsToBeDeleted = new Dictionary<string, string>();
                    IDictionary<string, string> tagsToBeUpdated = new Dictionary<string, string>();
                    Dictionary<string, string> tagsToBeAdded = new Dictionary<string, string>();
                    foreach (OPTagValue passedInTagCommentPair in metadata.TagValues)
                    {
                        tagsToBeAdded.Add(passedInTagCommentPair.TagName, passedInTagCommentPair.Comment);
                    }

                    foreach (KeyValuePair<string, string> existingTagPair in existingTagToComments)
                    {
                        if (tagsToBeAdded.ContainsKey(existingTagPair.Key))
                        {
                            tagsToBeUpdated.Add(existingTagPair.Key, existingTagPair.Value);
                        }
                        else
                        {
                            tagsToBeDeleted.Add(existingTagPair.Key, existingTagPair.Value);
                        }
                    }

                    // Direct path: unassign removed tags, reassign kept tags with their new
                    // comments, then assign the rest. Each updated tag is taken out of
                    // tagsToBeAdded so it is not assigned twice.
                    if (metadataObj == null)
                    {
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeDeleted)
                        {
                            TagInfo tagInfo = repo.TagCache.GetTagInfo(tagPair.Key, repo);
                            entry.UnassignTag(tagInfo.Id);
                        }
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeUpdated)
                        {
                            TagInfo tagInfo = repo.TagCache.GetTagInfo(tagPair.Key, repo);
                            entry.AssignTag(tagInfo, tagsToBeAdded[tagInfo.Name]);
                            tagsToBeAdded.Remove(tagInfo.Name);
                        }
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeAdded)
                        {
                            TagInfo tagInfo = repo.TagCache.GetTagInfo(tagPair.Key, repo);
                            entry.AssignTag(tagInfo, tagPair.Value);
                        }
                    }
                    else
                    {
                        // Cache path: the same three steps are applied to the cached tag
                        // dictionary.
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeDeleted)
                        {
                            metadataObj.tagValues.Remove(tagPair.Key);
                        }
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeUpdated)
                        {
                            metadataObj.tagValues[tagPair.Key] = tagsToBeAdded[tagPair.Key];
                            tagsToBeAdded.Remove(tagPair.Key);
                        }
                        foreach (KeyValuePair<string, string> tagPair in tagsToBeAdded)
                        {
                            metadataObj.tagValues.Add(tagPair.Key, tagPair.Value);
                        }
                    }
                }

                // The cache is serialized only on the cache path, after the tag step, so that both
                // field and tag edits are included.
                if (metadataObj != null)
                {
                    XmlDocument xmlDoc = MetadataSerializer.Serialize(metadataObj);
                    MetadataSerializer.SaveDocumentMetadataCache(entry, repo, xmlDoc);
                }
            }
        }

        /// <summary>
        /// The structure of localized name, including the string in primary language, and its mapping in other languages
        /// </summary>
        public class OPMetadataLocalizedName
        {
            /// <summary>
            /// The name in primary language
            /// </summary>
            public string PrimaryName { get; set; }
            /// <summary>
            /// The mapping names in all the other languages
            /// </summary>
            public OPLocalizedNameMapping[] LocalizedMapping { get; set; }
        }

        /// <summary>
        /// One language and its corresponding name. This is the mapping unit of every PrimaryName (with default language, English) and other localized names.
        /// </summary>
        public class OPLocalizedNameMapping
        {
            /// <summary>
            /// Language of the localized name
            /// </summary>
            public string Language { get; set; }
            /// <summary>
            /// Localized name
            /// </summary>
            public string Value { get; set; }
        }

        /// <summary>
        /// Plain serializable description of a link type: its id, its name, the name of its
        /// counterpart, and which end of the link it is.
        /// </summary>
        public class OPLinkType
        {
            /// <summary>
            /// Link type id, starting at -1 when the parameterless constructor is used.
            /// </summary>
            public int Id { get { return id; } set { id = value; } }
            /// <summary>
            /// Counterpart of type of the link
            /// </summary>
            public string CounterpartName { get { return counterpartName; } set { counterpartName = value; } }
            /// <summary>
            /// Type name of the link
            /// </summary>
            public string Name { get { return name; } set { name = value; } }
            /// <summary>
            /// Indicate whether this type is source or destination.
            /// </summary>
            public bool IsSource { get { return isSource; } set { isSource = value; } }

            /// <summary>
            /// Defaults used when the parameterless constructor is used: id -1, empty names, and
            /// IsSource false.
            /// </summary>
            private int id = -1;
            private string counterpartName = String.Empty;
            private string name = String.Empty;
            private bool isSource;

            /// <summary>
            /// Constructor
            /// </summary>
            public OPLinkType() { }

            /// <summary>
            /// The parameters are taken as id, name, counterpartName, isSource, which is not the
            /// order the properties are declared in, so callers must pass name before
            /// counterpartName.
            /// </summary>
            public OPLinkType(int id, string name, string counterpartName, bool isSource)
            {
                this.id = id;
                this.name = name;
                this.counterpartName = counterpartName;
                this.isSource = isSource;
            }
        }

        public partial class OPEntrySecurity
        {
            private int volRight;
            private int effectiveRight;
        }
    }
}
