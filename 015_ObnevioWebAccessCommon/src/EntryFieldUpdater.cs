using System;
using System.Collections;
using System.Collections.Generic;

using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;
using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Collects a user's template and field edits once at construction, then applies them either to
    /// the entry's field data or, for a document checked out by the current user and not under
    /// version control, to the cached metadata copy.
    /// </summary>
    public class EntryFieldUpdater
    {
        LFDatabase _database;
        LFTemplate _newTemplate;
        LFLocale _locale;

        bool _removeTemplate;
        SessionCountObj _sessionCountObj;

        // Key: Field ID
        // Value: Field value
        Dictionary<int, object> _singleValueFieldChanges;
        // Fields that must be removed so that the caching doesn't include the field
        List<string> _singleValueFieldsToRemove;

        // Key: Field ID
        // Value: Changes for the field
        //          Key: Index of change
        //          Value: Value of change
        Dictionary<int, MultiValueFieldInfo> _multiValueFieldChanges;

        public EntryFieldUpdater(LFDatabase database, int newTemplateId, bool removeTemplate, FieldChangeInfo[] newFieldValues, SessionCountObj sessionCountObj) 
        {
            _sessionCountObj = sessionCountObj;
            _database = database;
            _locale = _database.CurrentConnection.Locale;
            _removeTemplate = removeTemplate;
            if (newTemplateId != 0)
            {
                _newTemplate = _database.GetTemplateByID(newTemplateId);
            }

            // Parse the fields
            _singleValueFieldChanges = new Dictionary<int, object>();
            _multiValueFieldChanges = new Dictionary<int, MultiValueFieldInfo>();
            _singleValueFieldsToRemove = new List<string>();

            TokenReplacer tokenReplacer = new TokenReplacer(_database, (sessionCountObj.GetSession()["WebAccessSession"] as Util.WebAccessSession));

            foreach (FieldChangeInfo fieldChange in newFieldValues)
            {
                object newFieldValue = tokenReplacer.ReplaceTokens(fieldChange.value);

                // Determine whether this should be added to the single or multi valued 
                LFTemplateField field = _database.GetTemplateFieldByID(fieldChange.fieldId);
                if (field.MultiValued == false)
                {
                    // Single valued field
                    if (fieldChange.remove)
                    {
                        // A removal is ignored when the same field already has a pending set
                        // earlier in this batch, so the set wins over a later remove.
                        if (!_singleValueFieldChanges.ContainsKey(fieldChange.fieldId))
                        {
                            _singleValueFieldsToRemove.Add(_database.GetTemplateFieldByID(fieldChange.fieldId).Name);

                            Logger.LogMessage(Logger.LogLevel.Debug, "Removed single value for field with ID: {0}", fieldChange.fieldId);
                        }
                    }
                    else
                    {
                        // A later set for the same field cancels an earlier pending removal, so
                        // the last action in the batch decides whether the field is removed or
                        // written.
                        _singleValueFieldsToRemove.Remove(_database.GetTemplateFieldByID(fieldChange.fieldId).Name);

                        _singleValueFieldChanges[fieldChange.fieldId] = newFieldValue;
                        Logger.LogMessage(Logger.LogLevel.Debug, "Added single value for field with ID: {0}", fieldChange.fieldId);
                    }
                }
                else
                {
                    // The field is multivalued
                    MultiValueFieldInfo mvfi = GetMultiValueFieldInfo(fieldChange.fieldId);

                    // Set new value
                    fieldChange.value = (newFieldValue == null || newFieldValue.Equals(System.DBNull.Value)) ? String.Empty : newFieldValue.ToString();
                    if (fieldChange.remove)
                    {
                        // Remove it
                        mvfi._itemsToRemove[fieldChange.fieldIndex] = fieldChange;
                        Logger.LogMessage(Logger.LogLevel.Debug, "Removing multi value for field with ID: {0}", fieldChange.fieldId);
                    }
                    else
                    {
                        // Set it
                        mvfi._itemsToAdd[fieldChange.fieldIndex] = fieldChange;
                        Logger.LogMessage(Logger.LogLevel.Debug, "Adding multi value for field with ID: {0}", fieldChange.fieldId);
                    }
                }
            }

            // Called once after all values are token-replaced, not per field.
            tokenReplacer.UpdateCount();
        }

        /// <summary>
        /// Returns the change set for the field, creating and registering an empty one the first
        /// time the field is seen.
        /// </summary>
        private MultiValueFieldInfo GetMultiValueFieldInfo(int fieldId)
        {
            try
            {
                return _multiValueFieldChanges[fieldId];
            }
            catch (KeyNotFoundException)
            {
                MultiValueFieldInfo mvfi = new MultiValueFieldInfo();
                _multiValueFieldChanges[fieldId] = mvfi;
                return mvfi;
            }
        }

        /// <summary>
        /// Builds a set of the template's field names; values are always null and only the keys are
        /// used. A duplicate name would make Hashtable.Add throw.
        /// </summary>
        private static Hashtable GetFields(LFTemplate template)
        {
            Hashtable ht = new Hashtable();
            foreach (LFTemplateField field in template)
            {
                ht.Add(field.Name, null);
            }
            return ht;
        }
        /// <summary>
        /// Assign one template to a new one.
        /// </summary>
        /// <param name="currentFieldData"></param>
        /// <param name="newTemplate"></param>
        private void AssignTemplate(ILFFieldData currentFieldData, LFTemplate newTemplate)
        {
            LFTemplate currentTemplate = currentFieldData.Template;
            // An entry without a template just receives the new one; there are no old fields to
            // drop.
            if (currentTemplate == null)
            {
                currentFieldData.Template = _newTemplate;
                // When a template is assigned, the multi-valued fields must be set tp nonnull defalut value. 
                // WI 12 addresses this requirements. Set default values for the multi-valued fields to avoid run-time JScript exceptions.
                SetFieldDataDefaults(currentFieldData);
                
            }
            else
            {
                if (currentTemplate.ID != _newTemplate.ID)
                {
                    Hashtable currentFields = GetFields(currentTemplate);
                    Hashtable newFields = GetFields(newTemplate);
                    // Fields of the old template that the new one lacks are removed so they do not
                    // stay on the entry after the switch; fields shared by both keep their values.
                    currentFieldData.Template = _newTemplate;
                    foreach (string key in currentFields.Keys)
                    {
                        if ((newFields.ContainsKey(key) != true))
                        {
                            currentFieldData.RemoveField(key);
                        }
                    }

                }
            }

        }
        /// <summary>
        /// Some templates have fields whose default values are not well-defined. Here, such a field is set to its template default value.
        /// WI 12 - At the time used JavaScript such a field cannot be used without causing JavaScrip exception. 
        /// </summary>
        /// <param name="currentFieldData"></param>
        private static void SetFieldDataDefaults(ILFFieldData currentFieldData)
        {
            // Only Date, Time and Timestamp fields are set to their template defaults; other types
            // keep whatever the field data holds.
            foreach (LFTemplateField currentTemplateField in currentFieldData.Template)
            {
                switch (currentTemplateField.Type)
                {
                    case Field_Type.Date:
                    case Field_Type.Time:
                    case Field_Type.Timestamp:
                        object defaultValue = currentTemplateField.Default;
                        currentFieldData.set_FieldByObject(currentTemplateField, defaultValue);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Given a metadata object and the template/field changes, apply those 
        /// changes to the metdata object.
        /// </summary>
        /// <param name="metadataObject"></param>
        private void UpdateFieldsObject(ref MetadataObject metadataObject)
        {
            if (_removeTemplate)
            {
                // Templates were being removed and the entry had a template associated with it
                if (!String.IsNullOrEmpty(metadataObject.templateName))
                {
                    // Clearing the template also drops the values of all its fields, then the
                    // template field list itself; supplemental fields are left in place.
                    metadataObject.templateName = String.Empty;
                    // WebClient treats 'supplemental' fields for documents only, so we can safely remove all the 'supplemental' fields if they are in the field value list
                    foreach (string fieldName in metadataObject.templateFields)
                    {
                        metadataObject.fieldValues.Remove(fieldName);
                    }
                    metadataObject.templateFields.Clear();
                }
            }
            else if (_newTemplate != null)
            {
                // A template was specified
                if (String.IsNullOrEmpty(metadataObject.templateName))
                {
                    // Template previously didn't exist
                    metadataObject.templateName = _newTemplate.Name;
                    metadataObject.templateFields.Clear();
                    foreach (LFTemplateField field in _newTemplate)
                    {
                        metadataObject.templateFields.Add(field.Name);
                    }
                }
                else if (!metadataObject.templateName.Equals(_newTemplate.Name))
                {
                    // Assigning a new template
                    // Determine fields that aren't in the new template
                    Hashtable ht = GetFields(_newTemplate);
                    metadataObject.templateName = _newTemplate.Name;
                    foreach (string fieldName in metadataObject.templateFields)
                    {
                        if (!ht.ContainsKey(fieldName))
                        {
                            metadataObject.fieldValues.Remove(fieldName);
                        }
                    }
                    metadataObject.templateFields.Clear();
                    foreach (LFTemplateField field in _newTemplate)
                    {
                        metadataObject.templateFields.Add(field.Name);
                    }
                }
            }

            // Update fields in the object
            foreach (KeyValuePair<int, object> fieldChange in _singleValueFieldChanges)
            {
                LFTemplateField field = _database.GetTemplateFieldByID(fieldChange.Key);
                string fieldName = field.Name;
                metadataObject.fieldValues[fieldName] = new string[] { MetadataSerializer.getFieldString(fieldChange.Value, field.Type) };

                // Necessary so that it uses the custom value in the cache instead of
                // the default value
                if ((metadataObject.templateFields.IndexOf(fieldName) == -1) && (metadataObject.supplementalFields.IndexOf(fieldName) == -1))
                {
                    metadataObject.supplementalFields.Add(fieldName);
                }
            }

            foreach (KeyValuePair<int, MultiValueFieldInfo> fieldChange in _multiValueFieldChanges)
            {
                // Determine starting array of fields
                LFTemplateField field = _database.GetTemplateFieldByID(fieldChange.Key);
                string fieldName = field.Name;
                // A field with no cached values starts from an empty list, so only additions take
                // effect.
                string[] stringFieldValues = (metadataObject.fieldValues.ContainsKey(fieldName) ? metadataObject.fieldValues[fieldName] : new string[0]);
                object[] objectFieldValues = new object[stringFieldValues.Length];
                for (int i = 0; i < objectFieldValues.Length; i++)
                {
                    objectFieldValues[i] = MetadataSerializer.getFieldObject(stringFieldValues[i], field.Type);
                }

                object[] updatedValues = ApplyMultiValue(objectFieldValues, fieldChange.Value, field.Type);

                string[] updatedStringValues = new string[updatedValues.Length];
                for (int i = 0; i < updatedStringValues.Length; i++)
                {
                    updatedStringValues[i] = MetadataSerializer.getFieldString(updatedValues[i], field.Type);
                }

                metadataObject.fieldValues[fieldName] = updatedStringValues;

                if ((metadataObject.templateFields.IndexOf(fieldName) == -1) && (metadataObject.supplementalFields.IndexOf(fieldName) == -1))
                {
                    metadataObject.supplementalFields.Add(fieldName);
                }
            }

            // Purge removed fields
            foreach (string fieldName in _singleValueFieldsToRemove)
            {
                metadataObject.templateFields.Remove(fieldName);
                metadataObject.supplementalFields.Remove(fieldName);
                metadataObject.fieldValues.Remove(fieldName);
            }
        }

        private bool UpdateFieldCache(LFDocument doc)
        {
            MetadataObject metadataObject = null;
            // An existing cache is used as the base so earlier unsaved edits survive; otherwise
            // the document's metadata, including defaults, is the base.
            if (MetadataSerializer.MetadataCacheExists(doc))
            {
                // Document metadata is cached
                XmlDocument cacheMetadataXmlDocument = new XmlDocument();
                // Stops the XML loader from resolving external resources while reading the cache
                // file.
                cacheMetadataXmlDocument.XmlResolver = null;
                cacheMetadataXmlDocument.Load(MetadataSerializer.GetCacheFilePath(doc));
                metadataObject = MetadataSerializer.getMetadataObjectFromXml(cacheMetadataXmlDocument, doc.Database);
            }
            else
            {
                // Load doc metadata this way will include default values
                metadataObject = MetadataSerializer.getMetadataObjectFromDoc(doc);
            }

            UpdateFieldsObject(ref metadataObject);

            // Serialize the metadata object to an XML document
            XmlDocument docMetadata = MetadataSerializer.Serialize(metadataObject);

            // Save the cache to disk
            docMetadata.Save(MetadataSerializer.GetCacheFilePath(doc));

            return true;
        }

        /// <summary>
        /// Apply _newTemplate, _singleValueFieldChanges, and 
        /// _multiValueFieldChanges to the provided entry.
        /// </summary>
        /// <param name="curEntry"></param>
        public void UpdateFields(ILFHasTemplate curEntry)
        {
            if (curEntry.EntryType == EntryType.ENTRY_TYPE_DOCUMENT)
            {
                LFDocument curDoc = (LFDocument)curEntry;
                LFPLockData plockData = curDoc.PLockData;
                ILFVersionControlInfo verInfo = curDoc.VersionControlInfo;
                // Only a document not under version control and locked by the current user takes
                // the cache path; every other entry is updated directly.
                if ((verInfo.IsVersionControlled == false) && (plockData.IsLocked && plockData.IsOwnedByMe))
                {
                    UpdateFieldCache(curDoc);
                    return;
                }
            }

            Logger.LogMessage(Logger.LogLevel.Informational, "Updating fields for entry with ID: {0}", curEntry.ID);

            ILFFieldData fd = curEntry.FieldData;

            if (_removeTemplate)
            {
                if (fd.Template != null)
                {
                    LFTemplate oldTemplate = fd.Template;
                    fd.Template = null;
                    fd.Update();

                    // The old template's field names are gathered before removing fields so the
                    // loop does not touch the template while field data changes.
                    string[] fieldNames = new string[GetFields(oldTemplate).Count];
                    GetFields(oldTemplate).Keys.CopyTo(fieldNames, 0);
                    foreach (string fieldName in fieldNames)
                    {
                        fd.RemoveField(fieldName);
                    }

                }
            }
            else if (_newTemplate != null)
            {
                AssignTemplate(fd, _newTemplate);
            }

            // Parse all of the single-value shared fields into the fd
            foreach (KeyValuePair<int, object> fieldChange in _singleValueFieldChanges)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Setting single value for field with ID: {0}", fieldChange.Key);
                LFTemplateField field = _database.GetTemplateFieldByID(fieldChange.Key);
                if (field.EffectiveRights.HasRight(Access_Right.Write))
                {
                    string fieldName = field.Name;
                    object newValue = fieldChange.Value;
                    object oldValue = fd.get_Field(fieldName);

                    //update the nonnul but default field value with its old value 
                    try
                    {
                        LFTemplateField nonnulField = (LFTemplateField)_newTemplate.get_ItemByName(fieldName);
                        if (MetadataUtility.AreValuesEqual(newValue, nonnulField.Default))
                        {
                            newValue = oldValue == null ? newValue : oldValue;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    bool isNiceDateTimeString = false;
                    // Date and Time strings are parsed with the connection locale unless they
                    // still contain a token marker; Timestamp strings are never parsed.
                    if (newValue != null && newValue is string)
                    {
                        switch (field.Type)
                        {
                            case Field_Type.Date:
                                isNiceDateTimeString = !IsToken((string)newValue);
                                break;
                            case Field_Type.Time:
                                isNiceDateTimeString = !IsToken((string)newValue);
                                break;
                            case Field_Type.Timestamp:
                                // Immutable, don't update
                                break;
                            default:
                                break;
                        }
                    }

                    if (isNiceDateTimeString)
                    {
                        newValue = DateTimeUtil.NiceStringToDateTime((string)newValue, _locale);
                    }

                    // An unchanged value is still written when a template is being assigned, since
                    // setting the field is what places it on the entry under the new template.
                    if ((!MetadataUtility.AreValuesEqual(newValue, oldValue)) || (_newTemplate != null))
                    {
                        // The value was changed or a new template is being added to the entry so must set the field to add it to the template
                        fd.set_Field(fieldName, newValue);
                    }
                }
            }

            // Determine the final values of the multi-value fields
            foreach (KeyValuePair<int, MultiValueFieldInfo> fieldChange in _multiValueFieldChanges)
            {
                Logger.LogMessage(Logger.LogLevel.Debug, "Setting multi value for field with ID: {0}", fieldChange.Key);
                LFTemplateField field = _database.GetTemplateFieldByID(fieldChange.Key);
                if (field.EffectiveRights.HasRight(Access_Right.Write))
                {
                    string fieldName = field.Name;
                    object currentValue = fd.get_Field(fieldName);
                    object[] updatedValues = ApplyMultiValue(currentValue, fieldChange.Value, field.Type);

                    // An empty result is written as null rather than an empty array.
                    if (updatedValues == null || updatedValues.Length == 0)
                    {
                        fd.set_Field(fieldName, null);
                    }
                    else
                    {
                        fd.set_Field(fieldName, updatedValues);
                    }
                }
            }

            // Field removals run after all sets so a removed field stays removed for this update.
            foreach (string fieldName in this._singleValueFieldsToRemove)
            {
                fd.RemoveField(fieldName);
            }

            // Do the actual update
            fd.Update();
        }
        /// <summary>
        /// A string holding either '%' or '$' anywhere counts as a token; for example "100%"
        /// returns true.
        /// </summary>
        public static bool IsToken(string testString)
        {
            if (testString.Contains("%") || testString.Contains("$"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Convert the given string to the value used for the given field type.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ft"></param>
        /// <returns></returns>
        private object GetObjectValue(string str, Field_Type ft)
        {
            // Date and Time strings that fail to parse are returned unchanged as strings; other
            // types always return the input string.
            try
            {
                if (ft == Field_Type.Date ||
                    ft == Field_Type.Time)
                {
                    return DateTimeUtil.NiceStringToDateTime(str);
                }
            }
            catch (System.Exception)
            { }
            return str;
        }

        /// <summary>
        /// Apply multi value changes to the given value
        /// </summary>
        /// <param name="startingValue"></param>
        /// <param name="multiValueFieldInfo"></param>
        /// <returns></returns>
        private object[] ApplyMultiValue(object startingValue, MultiValueFieldInfo mvfi, Field_Type ft)
        {
            List<object> lstUpdatedFields;
            // An empty starting value (null or empty string) means there are no rows to remove
            // from, so the result is only the added values in the add map's enumeration order and
            // removals are ignored.
            if (startingValue != null && (!MetadataUtility.AreValuesEqual(startingValue, String.Empty)))
            {
                // A non-empty starting value must be an object array; any other type makes this
                // cast throw.
                object[] currentValues = (object[])startingValue;
                // Field isn't empty so copy it to an ArrayList
                lstUpdatedFields = new List<object>(currentValues);
            }
            else
            {
                // Field is empty so directly assign the contents of the _itemsToAdd
                List<object> fields = new List<object>(mvfi._itemsToAdd.Values.Count);
                foreach (FieldChangeInfo fieldChange in mvfi._itemsToAdd.Values)
                {
                    fields.Add(GetObjectValue(fieldChange.value, ft));
                }
                return fields.ToArray();
            }

            // If we're removing items
            if ((mvfi._itemsToRemove.Count == 1) && (mvfi._itemsToRemove.ContainsKey(0)) && (mvfi._itemsToRemove[0].remove) && (mvfi._itemsToRemove[0].removeAll))
            {
                // Removing all items
                return new Object[0];
            }

            // With nothing to add and as many removals as existing rows, every row is being
            // removed, so the list is cleared without matching indices.
            if (mvfi._itemsToAdd.Count == 0 && mvfi._itemsToRemove.Count == lstUpdatedFields.Count)
            {
                // Removing all items
                return new Object[0];
            }


            {
                // Items need to be removed from the multi-valued list
                // First, sort the items to remove
                List<int> indicesToRemove = new List<int>();

                // An index present in both the remove and add maps is treated as an in-place
                // change of that row rather than a delete followed by an insert.
                foreach (int index in mvfi._itemsToRemove.Keys)
                {
                    // If the item is also being added at the same time (such as when changing the value), then actually change the old value to the new value
                    if (mvfi._itemsToAdd.ContainsKey(index))
                    {
                        // LF bug: Changing an existing row doesn't do anything if there is only 1 row.
                        // So, if there is only 1 row, save the change here but change the existing value instead of add/removing
                        if (index < lstUpdatedFields.Count)
                        {
                            // Change the value of the existing element
                            lstUpdatedFields[index] = GetObjectValue(mvfi._itemsToAdd[index].value, ft);
                        }
                        else
                        {
                            // Add the new item to the end
                            lstUpdatedFields.Add(GetObjectValue(mvfi._itemsToAdd[index].value, ft));
                        }
                    }
                    else
                    {
                        indicesToRemove.Add(index);
                    }
                }
                // Sort the indices in descending order
                indicesToRemove.Sort();
                indicesToRemove.Reverse();

                // Remove the items
                foreach (int index in indicesToRemove)
                {
                    lstUpdatedFields.RemoveAt(index);
                }

                // Now add all of the items that are new
                foreach (int index in mvfi._itemsToAdd.Keys)
                {
                    // Don't add if the action is remove AND add because the item was already
                    // updated when going through the remove loop above
                    if (!mvfi._itemsToRemove.ContainsKey(index))
                    {
                        lstUpdatedFields.Add(GetObjectValue(mvfi._itemsToAdd[index].value, ft));
                    }
                }

                // Assign the fields
                if (lstUpdatedFields.Count == 0)
                {
                    return new object[0];
                }
                else
                {
                    return lstUpdatedFields.ToArray();
                }
            }
        }

        /// <summary>
        /// Stores the changes for a single multi-value field
        /// </summary>
        private class MultiValueFieldInfo
        {
            // Index: FieldInfo
            public Dictionary<int, FieldChangeInfo> _itemsToAdd;
            public Dictionary<int, FieldChangeInfo> _itemsToRemove;
            public MultiValueFieldInfo()
            {
                _itemsToAdd = new Dictionary<int, FieldChangeInfo>();
                _itemsToRemove = new Dictionary<int, FieldChangeInfo>();
            }
        }
    }
}
