using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using System.IO;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Converts document metadata to and from XML. The root is ObnevioMetadata. It holds an
    /// optional template element and an optional SupplementalFields element, each containing field
    /// elements whose value children carry the text in an s attribute. Tag elements with name and
    /// notes attributes follow.
    /// </summary>
    public class MetadataSerializer
    {
        /// <summary>
        /// Directory for the per-document, per-user cache files; when it is not set, the web app's
        /// cache directory is used.
        /// </summary>
        public static string MetadataCacheDir;

        /// <summary>
        /// Serializes document fields into an XML document.
        /// </summary>
        /// <param name="doc">The LFSO document being serialized.</param>
        /// <returns>An <see cref="XmlDocument"/> of the serialized document.</returns>
        public static XmlDocument Serialize(LFSO91Lib.LFDocument doc)
        {
            XmlDocument outputDoc = new XmlDocument();
            XPathNavigator outNav = outputDoc.CreateNavigator();
            
            // Create Obnevio Metadata node
            XPathNodeIterator outIter = outNav.Select("/");
            // The root must exist first, or every later select on /ObnevioMetadata finds nothing
            // and the output stays empty.
            if (outIter.MoveNext())
                outIter.Current.AppendChild(string.Format("<ObnevioMetadata></ObnevioMetadata>"));

            // Create template node
            outIter = outNav.Select("/ObnevioMetadata");
            if (outIter.MoveNext())
            {
                // The template is read from the field data here, while getMetadataObjectFromDoc
                // reads doc.Template.
                LFSO91Lib.ILFFieldData fd = doc.FieldData;
                LFSO91Lib.LFTemplate template = fd.Template;

                // Save the template
                if (template != null)
                    outIter.Current.AppendChild(string.Format("<template templateName=\"{0}\"></template>", HttpUtility.HtmlAttributeEncode(template.Name)));

                // Create node for supplemental fields, if there are any
                if (fd.SupplementalFieldCount > 0)
                    outIter.Current.AppendChild(string.Format("<SupplementalFields></SupplementalFields>"));

                // Add the fields
                for (int j = 1; j <= fd.FieldCount; j++)
                {
                    // Field indices are 1-based and run from 1 to FieldCount inclusive.
                    string fieldName = fd.get_FieldName(j);
                    LFSO91Lib.Field_Type fieldType = fd.get_FieldTypeByIndex(j);

                    // Serialize the field into a string array
                    string[] stringvals = getFieldDataAsStrings(fd, fieldName);
                    string serializedValues = getSerializedValueNodes(stringvals);
                    // A field with no non-null values gets no element at all, so it reads back as
                    // an empty array.
                    if (stringvals.Length > 0)
                    {
                        // Without a template, no template element exists, so a non-supplemental
                        // field finds no node here and is dropped.
                        if (fd.get_IsSupplementalField(fieldName))
                            outIter = outNav.Select("/ObnevioMetadata/SupplementalFields");
                        else
                            outIter = outNav.Select("/ObnevioMetadata/template");
                        if (outIter.MoveNext())
                        {
                            // Names and values are attribute-encoded because the markup is built
                            // as a string that AppendChild parses. A raw quote, ampersand or angle
                            // bracket would break the fragment.
                            outIter.Current.AppendChild(string.Format("<field name=\"{0}\">{1}</field>",
                                HttpUtility.HtmlAttributeEncode(fieldName), serializedValues));
                        }
                    }
                }
            }

            // Save the tags
            LFSO91Lib.LFTagData td = doc.TagData;
            outIter = outNav.Select("/ObnevioMetadata");
            if (outIter.MoveNext())
            {
                // Tags are appended after the field elements, one per tag, in the order the tag
                // data enumerates them.
                foreach (LFSO91Lib.LFTag tag in td)
                {
                    outIter.Current.AppendChild(string.Format("<tag name=\"{0}\" notes=\"{1}\" />",
                        HttpUtility.HtmlAttributeEncode(tag.Name), HttpUtility.HtmlAttributeEncode(td.get_Notes(tag))));
                }
            }

            return outputDoc;
        }

        /// <summary>
        /// Serializes a MetadataObject into an XML document.
        /// </summary>
        public static XmlDocument Serialize(MetadataObject metadataObject)
        {
            XmlDocument outputDoc = new XmlDocument();
            XPathNavigator outNav = outputDoc.CreateNavigator();

            // Create Obnevio Metadata node
            XPathNodeIterator outIter = outNav.Select("/");
            if (outIter.MoveNext())
                outIter.Current.AppendChild(string.Format("<ObnevioMetadata></ObnevioMetadata>"));

            // Create template node
            outIter = outNav.Select("/ObnevioMetadata");
            // Placement here follows which list a name is in, not the repository's view of the
            // field. A name in both lists is written under both elements.
            if (outIter.MoveNext())
            {
                // Save the template
                if (metadataObject.templateName != null)
                    outIter.Current.AppendChild(string.Format("<template templateName=\"{0}\"></template>", HttpUtility.HtmlAttributeEncode(metadataObject.templateName)));

                // Create node for supplemental fields, if there are any
                if (metadataObject.supplementalFields.Count > 0)
                    outIter.Current.AppendChild(string.Format("<SupplementalFields></SupplementalFields>"));

                // Add the fields specified in templateFields
                foreach (string fieldName in metadataObject.templateFields)
                {
                    // Serialize the field into a string array
                    string[] stringvals = metadataObject.fieldValues.ContainsKey(fieldName) ? metadataObject.fieldValues[fieldName] : new string[0];
                    string serializedValues = getSerializedValueNodes(stringvals);
                    // A name missing from fieldValues becomes an empty array and, like a name with
                    // zero values, produces no element.
                    if (stringvals.Length > 0)
                    {
                        // When templateName is null, no template element was created, so these
                        // fields are not written.
                        outIter = outNav.Select("/ObnevioMetadata/template");
                        if (outIter.MoveNext())
                        {
                            outIter.Current.AppendChild(string.Format("<field name=\"{0}\">{1}</field>",
                                HttpUtility.HtmlAttributeEncode(fieldName), serializedValues));
                        }
                    }
                }

                // Add the fields specified in supplementalFields
                foreach (string fieldName in metadataObject.supplementalFields)
                {
                    // Serialize the field into a string array
                    string[] stringvals = metadataObject.fieldValues.ContainsKey(fieldName) ? metadataObject.fieldValues[fieldName] : new string[0];
                    string serializedValues = getSerializedValueNodes(stringvals);
                    if (stringvals.Length > 0)
                    {
                        outIter = outNav.Select("/ObnevioMetadata/SupplementalFields");
                        if (outIter.MoveNext())
                        {
                            outIter.Current.AppendChild(string.Format("<field name=\"{0}\">{1}</field>",
                                HttpUtility.HtmlAttributeEncode(fieldName), serializedValues));
                        }
                    }
                }
            }

            // Save the tags
            outIter = outNav.Select("/ObnevioMetadata");
            if (outIter.MoveNext())
            {
                foreach (string tag in metadataObject.tagValues.Keys)
                {
                    outIter.Current.AppendChild(string.Format("<tag name=\"{0}\" notes=\"{1}\" />",
                        HttpUtility.HtmlAttributeEncode(tag), HttpUtility.HtmlAttributeEncode(metadataObject.tagValues[tag])));
                }
            }

            return outputDoc;
        }

        /// <summary>
        /// Reads serialized metadata from an XML document and applies it to the given LFSO document.
        /// </summary>
        /// <param name="xmlDoc">The XML document containing serialized metadata.</param>
        /// <param name="doc">An open <see cref="LFSO91Lib.LFDocument"/> that will take the metadata from <paramref name="xmlDoc"/>.</param>
        /// <returns>True if the document's metadata was successfully deserialized and applied.</returns>
        public static bool Deserialize(XmlDocument xmlDoc, LFSO91Lib.LFDocument doc)
        {
            LFSO91Lib.LFDatabase db = doc.Database;

            // The XML is turned into a MetadataObject first and then written to the document.
            // Template field names are resolved against the database during that first step.
            MetadataObject metadata = getMetadataObjectFromXml(xmlDoc, db);
            updateDocumentMetadata(metadata, doc);
            // Failures surface as exceptions, so this returns true whenever it returns.
            return true;
        }

        /// <summary>
        /// Checks if the metadata cache exists for the given document.
        /// </summary>
        /// <param name="doc">The document to check the cache for.</param>
        /// <returns>True if the metadata cache exists.</returns>
        public static bool MetadataCacheExists(LFSO91Lib.LFDocument doc)
        {
            string filePath = GetCacheFilePath(doc);
            return File.Exists(filePath);
        }

        /// <summary>
        /// Returns the path to the cache file for the given document.
        /// </summary>
        /// <param name="doc">The document to check the cache for.</param>
        /// <returns>The path to the cache file.</returns>
        public static string GetCacheFilePath(LFSO91Lib.LFDocument doc)
        {
            LFSO91Lib.LFDatabase db = doc.Database;
            LFSO91Lib.LFConnection conn = db.CurrentConnection;
            // The user comes from the document's current connection, so the path depends on who
            // opened the document.
            int userID = conn.UserID;

            // One file per document and user. For example, document 42 for user 7 gives
            // d42_u7_metadata.xml, so users editing the same document keep separate caches.
            string fileName = string.Format("d{0}_u{1}_metadata.xml", doc.ID, userID);
            // Nothing sets the directory beforehand; the web app's cache directory is the default.
            string filePath = Path.Combine(MetadataCacheDir ?? Configuration.GetCacheDirectoryPath(), fileName);

            return filePath;
        }

        /// <summary>
        /// Returns a standard MetadataObject initialized with the metadata of the given LFSO document.
        /// </summary>
        public static MetadataObject getMetadataObjectFromDoc(LFSO91Lib.LFDocument doc)
        {
            MetadataObject meta = new MetadataObject();

            LFSO91Lib.ILFFieldData fd = doc.FieldData;
            LFSO91Lib.LFTemplate template = doc.Template;

            // Save the template
            if (template != null)
            {
                meta.templateName = template.Name;
                // Every template field is listed, even one with no value. Serialize, by contrast,
                // skips empty fields.
                foreach (LFSO91Lib.LFTemplateField field in template)
                {
                    meta.templateFields.Add(field.Name);
                }
            }

            // Save the supplemental fields
            for (int j = 1; j <= fd.FieldCount; j++)
            {
                string fieldName = fd.get_FieldName(j);

                if (fd.get_IsSupplementalField(fieldName))
                    meta.supplementalFields.Add(fieldName);
            }
            
            // Save the fields
            for (int j = 1; j <= fd.FieldCount; j++)
            {
                string fieldName = fd.get_FieldName(j);
                LFSO91Lib.Field_Type fieldType = fd.get_FieldTypeByIndex(j);

                // Serialize the field into a string array
                string[] stringvals = getFieldDataAsStrings(fd, fieldName);
                // Every field gets an entry, possibly an empty array. That gives fieldValues a key
                // for each name that updateDocumentMetadata indexes.
                meta.fieldValues[fieldName] = stringvals;
            }

            // Save the tags
            LFSO91Lib.LFTagData td = doc.TagData;
            foreach (LFSO91Lib.LFTag tag in td)
            {
                // Tag names are dictionary keys, so a repeated name keeps the last notes.
                meta.tagValues[tag.Name] = td.get_Notes(tag);
            }

            return meta;
        }

        /// <summary>
        /// Returns a standard MetadataObject initialized with the metadata stored in the given XML document.
        /// </summary>
        public static MetadataObject getMetadataObjectFromXml(XmlDocument xmlDoc, LFSO91Lib.LFDatabase db)
        {
            MetadataObject outMeta = new MetadataObject();
            XPathNavigator outNav = xmlDoc.CreateNavigator();

            // Load the template name and fields
            XPathNodeIterator outIter = outNav.Select("/ObnevioMetadata/template");
            if (outIter.MoveNext())
                outMeta.templateName = HttpUtility.HtmlDecode(outIter.Current.GetAttribute("templateName", ""));
            // Template field names come from the repository's current template, not from the XML.
            // Fields added to the template since serialization get empty values, and fields no
            // longer in it are ignored.
            if (!string.IsNullOrEmpty(outMeta.templateName))
            {
                foreach (LFSO91Lib.LFTemplateField field in db.GetTemplateByName(outMeta.templateName))
                {
                    outMeta.templateFields.Add(field.Name);
                }
            }

            // Load the supplemental field names
            outIter = outNav.Select("/ObnevioMetadata/SupplementalFields/field");
            while (outIter.MoveNext())
            {
                // Supplemental names come from the field elements in the XML itself.
                outMeta.supplementalFields.Add(HttpUtility.HtmlDecode(outIter.Current.GetAttribute("name", "")));
            }

            // Get the template field values
            foreach (string fieldName in outMeta.templateFields)
            {
                string valueXpath = string.Format("/ObnevioMetadata/template/field[@name={0}]/value", getXPathLiteral(fieldName));
                List<string> metaValueStrings = new List<string>();
                // Value elements are taken in document order, so the order of a multi-value field
                // is kept.
                outIter = outNav.Select(valueXpath);
                while (outIter.MoveNext())
                    metaValueStrings.Add(HttpUtility.HtmlDecode(outIter.Current.GetAttribute("s", "")));

                // Add throws ArgumentException if a name appears twice, for instance in both lists
                // or as two supplemental field elements.
                outMeta.fieldValues.Add(fieldName, metaValueStrings.ToArray());
            }

            // Get the supplemental field values
            foreach (string fieldName in outMeta.supplementalFields)
            {
                string valueXpath = string.Format("/ObnevioMetadata/SupplementalFields/field[@name={0}]/value", getXPathLiteral(fieldName));
                List<string> metaValueStrings = new List<string>();
                outIter = outNav.Select(valueXpath);
                while (outIter.MoveNext())
                    metaValueStrings.Add(HttpUtility.HtmlDecode(outIter.Current.GetAttribute("s", "")));

                outMeta.fieldValues.Add(fieldName, metaValueStrings.ToArray());
            }

            // Load the tags
            outIter = outNav.Select("/ObnevioMetadata/tag");
            while (outIter.MoveNext())
            {
                string tagName = HttpUtility.HtmlDecode(outIter.Current.GetAttribute("name", ""));
                string tagNotes = HttpUtility.HtmlDecode(outIter.Current.GetAttribute("notes", ""));
                // A repeated tag name in the XML makes Add throw.
                outMeta.tagValues.Add(tagName, tagNotes);
            }

            return outMeta;
        }

        /// <summary>
        /// Returns display-formatted values from fields.
        /// <para>We can't trust LFSO to do the conversion for us because it doesn't
        /// correctly account for the Gregorian calendar on some foreign operating systems.</para>
        /// </summary>
        /// <param name="o">The value retrieved from the LFSO API.</param>
        /// <param name="fieldType">The displayed type of the field.</param>
        /// <returns>A display-formatted string of the field value, or <see cref="String.Empty"/> to indicate a null field.</returns>
        public static string getFieldString(Object o, LFSO91Lib.Field_Type fieldType)
        {
            DateTime tempDate = DateTime.MinValue;

            switch (fieldType)
            {
                case LFSO91Lib.Field_Type.FIELDTYPE_DATE:
                case LFSO91Lib.Field_Type.FIELDTYPE_TIME:
                case LFSO91Lib.Field_Type.FIELDTYPE_TIMESTAMP:

                    // Strings are parsed with DateTime.Parse in the current culture and throw
                    // FormatException when unreadable. Values that are neither string nor
                    // DateTime, including null, yield an empty string.
                    if (o is string)
                    {
                        // Tokens are kept as written instead of being parsed as dates.
                        if (EntryFieldUpdater.IsToken(o as string))
                        {
                            return o as string;
                        }
                        //Convert a user-friendly date string to a DateTime
                        tempDate = DateTime.Parse(o as string);
                    }
                    else if (o is DateTime)
                        tempDate = (DateTime)o;
                    else
                        return "";

                    tempDate.ToUniversalTime();
                    // With the kind cleared, the sortable "s" pattern gives a culture-independent
                    // yyyy-MM-ddTHH:mm:ss string with no zone, which getFieldObject parses back.
                    tempDate = DateTime.SpecifyKind(tempDate, DateTimeKind.Unspecified);
                    return tempDate.ToString("s");

                case LFSO91Lib.Field_Type.FIELDTYPE_ALPHA:
                case LFSO91Lib.Field_Type.FIELDTYPE_NUMBER:
                case LFSO91Lib.Field_Type.FIELDTYPE_DOUBLE:
                case LFSO91Lib.Field_Type.FIELDTYPE_LONG:
                case LFSO91Lib.Field_Type.FIELDTYPE_SHORT:
                    // A null scalar value is written as an empty string rather than being left
                    // out.
                    if (o == null)
                        return String.Empty;

                    return o.ToString();

                case LFSO91Lib.Field_Type.FIELDTYPE_DOUBLE_INDIVIDUAL_MATRIX:
                case LFSO91Lib.Field_Type.FIELDTYPE_LONG_INDIVIDUAL_MATRIX:
                default:
                    // Matrix and unrecognised types give null, so callers must accept a null
                    // entry.
                    return null;
            }
        }

        /// <summary>
        /// Converts a stored string back to the object that set_Field takes for the field type.
        /// Tokens are returned as-is.
        /// </summary>
        public static object getFieldObject(string stringVal, LFSO91Lib.Field_Type fieldType)
        {
            // If the string value is a token, return it without parsing it into the object
            if (EntryFieldUpdater.IsToken(stringVal))
            {
                return stringVal;
            }

            DateTime tempDate;
            switch (fieldType)
            {
                case LFSO91Lib.Field_Type.FIELDTYPE_ALPHA:
                case LFSO91Lib.Field_Type.FIELDTYPE_NUMBER:
                    return stringVal;
                case LFSO91Lib.Field_Type.FIELDTYPE_SHORT:
                    // SHORT parses as ushort (0 to 65535) and LONG as uint. For example, "-1" or
                    // "70000" for SHORT throws OverflowException.
                    return ushort.Parse(stringVal);
                case LFSO91Lib.Field_Type.FIELDTYPE_LONG:
                    return uint.Parse(stringVal);
                case LFSO91Lib.Field_Type.FIELDTYPE_DOUBLE:
                    // DOUBLE is parsed as decimal using the current culture's separators.
                    return decimal.Parse(stringVal);
                case LFSO91Lib.Field_Type.FIELDTYPE_DATE:
                case LFSO91Lib.Field_Type.FIELDTYPE_TIME:
                case LFSO91Lib.Field_Type.FIELDTYPE_TIMESTAMP:
                    // If the string value is a token, return it without parsing it into the object
                    if (EntryFieldUpdater.IsToken(stringVal))
                    {
                        return stringVal;
                    }

                    tempDate = DateTime.Parse(stringVal);
                    // The kind is cleared to match the unspecified-kind string that getFieldString
                    // writes.
                    tempDate = DateTime.SpecifyKind(tempDate, DateTimeKind.Unspecified);
                    return tempDate;
                case LFSO91Lib.Field_Type.FIELDTYPE_DOUBLE_INDIVIDUAL_MATRIX:
                case LFSO91Lib.Field_Type.FIELDTYPE_LONG_INDIVIDUAL_MATRIX:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Updates the metadata of the given document with the given values.
        /// </summary>
        private static bool updateDocumentMetadata(MetadataObject metadataObject, LFSO91Lib.LFDocument doc)
        {
            LFSO91Lib.LFDatabase db = doc.Database;
            LFSO91Lib.ILFFieldData fieldData = doc.FieldData;

            // Save the template
            fieldData.Template = string.IsNullOrEmpty(metadataObject.templateName) ? null : db.GetTemplateByName(metadataObject.templateName);

            // Remove supplemental fields
            for (int j = fieldData.SupplementalFieldCount; j >= 1; j--)
            {
                // Removal runs from the last index down so each RemoveField does not shift indices
                // still to be visited.
                LFSO91Lib.LFTemplateField field = fieldData.get_SupplementalField(j);
                fieldData.RemoveField(field.Name);
            }

            // Save the fields into template
            foreach (string fieldName in metadataObject.templateFields)
            {
                LFSO91Lib.Field_Type fieldType = fieldData.get_FieldType(fieldName);
                // fieldValues must hold every name in both lists, or the indexer throws
                // KeyNotFoundException. Both getMetadataObjectFromXml and getMetadataObjectFromDoc
                // add one for each.
                for (int j = 0; j < metadataObject.fieldValues[fieldName].Length; j++)
                {
                    string stringVal = metadataObject.fieldValues[fieldName][j];

                    // Only the first value is converted and set, replacing what was there. Later
                    // values are appended as raw strings. An empty array makes no call, so the
                    // field keeps its current value.
                    if (j == 0)
                        fieldData.set_Field(fieldName, getFieldObject(stringVal, fieldType));
                    else
                        fieldData.AppendValue(fieldName, stringVal);
                }
            }

            // Save the fields into supplemental fields
            foreach (string fieldName in metadataObject.supplementalFields)
            {
                LFSO91Lib.Field_Type fieldType = fieldData.get_FieldType(fieldName);
                for (int j = 0; j < metadataObject.fieldValues[fieldName].Length; j++)
                {
                    string stringVal = metadataObject.fieldValues[fieldName][j];

                    if (j == 0)
                        fieldData.set_Field(fieldName, getFieldObject(stringVal, fieldType));
                    else
                        fieldData.AppendValue(fieldName, stringVal);
                }
            }

            // Fields are committed before tags are touched, so a failure while applying tags
            // leaves the field changes saved.
            fieldData.Update();

            // Apply tags
            LFSO91Lib.LFTagData td = doc.TagData;

            List<string> tagsToKeep = new List<string>();
            // First, update the notes of the tags that are kept and remove the others
            for (int j = td.Count; j >= 1; j--)
            {
                // Tags are walked from the end so RemoveTag does not shift the 1-based indices
                // still ahead. Matching is by exact name.
                LFSO91Lib.LFTag tag = td[j];
                if (metadataObject.tagValues.Keys.Contains(tag.Name))
                {
                    td.set_Notes(tag, metadataObject.tagValues[tag.Name]);
                    tagsToKeep.Add(tag.Name);
                }
                else td.RemoveTag(tag);
            }
            // Then apply tags
            foreach (string tagName in metadataObject.tagValues.Keys)
            {
                // Kept tags only had their notes updated above, so only names not yet on the
                // document are added here.
                if (!tagsToKeep.Contains(tagName))
                {
                    LFSO91Lib.LFTag tag = db.GetTagByName(tagName);
                    td.AddTag(tag, metadataObject.tagValues[tagName]);
                }
            }
            td.Update();
            return true;
        }

        /// <summary>
        /// Returns an XPath string literal that matches the given text exactly.
        /// </summary>
        private static string getXPathLiteral(string s)
        {
            if (!s.Contains("\""))
                return "\"" + s + "\"";
            if (!s.Contains("'"))
                return "'" + s + "'";
            return "concat(\"" + s.Replace("\"", "\", '\"', \"") + "\")";
        }

        /// <summary>
        /// Returns one value element per string, in order. An empty array yields an empty string.
        /// </summary>
        private static string getSerializedValueNodes(string[] inVal)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string val in inVal)
            {
                builder.AppendFormat("<value s=\"{0}\" />", HttpUtility.HtmlAttributeEncode(val));
            }
            return builder.ToString();
        }

        /// <summary>
        /// A multi-value field arrives as an Array, and its null elements are skipped. A null field
        /// gives an empty array.
        /// </summary>
        private static string[] getFieldDataAsStrings(LFSO91Lib.ILFFieldData fieldData, string fieldName)
        {
            LFSO91Lib.Field_Type fieldType = fieldData.get_FieldType(fieldName);

            List<string> values = new List<string>();
            object obj = fieldData.get_Field(fieldName);
            if (obj != null)
            {
                if (obj is Array)
                {
                    foreach (object value in obj as Array)
                    {
                        if (value != null)
                            values.Add(getFieldString(value, fieldType));
                    }
                }
                else
                {
                    values.Add(getFieldString(obj, fieldType));
                }
            }
            return values.ToArray();
        }

        #region Documents of the newer API

        /// <summary>The document as the older API (whose cache and field code this class uses) opens it.</summary>
        private static LFSO91Lib.LFDocument OldApiDocument(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            return (LFSO91Lib.LFDocument)repo.Database.GetEntryByID(doc.Id);
        }

        public static bool MetadataCacheExists(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            return MetadataCacheExists(OldApiDocument(doc, repo));
        }

        /// <summary>The metadata kept for the document while it is checked out, or null when none is kept.</summary>
        public static XmlDocument GetDocumentMetadataCache(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            string filePath = GetCacheFilePath(OldApiDocument(doc, repo));
            if (!File.Exists(filePath))
            {
                return null;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(filePath);
            return xmlDoc;
        }

        public static void SaveDocumentMetadataCache(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo, XmlDocument xmlDoc)
        {
            string filePath = GetCacheFilePath(OldApiDocument(doc, repo));
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            xmlDoc.Save(filePath);
        }

        public static void DeleteDocumentMetadataCache(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            string filePath = GetCacheFilePath(OldApiDocument(doc, repo));
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public static bool Deserialize(XmlDocument xmlDoc, Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            return Deserialize(xmlDoc, OldApiDocument(doc, repo));
        }

        public static MetadataObject GetMetadataObjectFromXml(XmlDocument xmlDoc, WARepository repo)
        {
            return getMetadataObjectFromXml(xmlDoc, repo.Database);
        }

        public static MetadataObject GetMetadataObjectFromDoc(Obnevio.RepositoryAccess.EntryInfo doc, WARepository repo)
        {
            return getMetadataObjectFromDoc(OldApiDocument(doc, repo));
        }

        /// <summary>A field value as the metadata cache keeps it (dates in the sortable pattern; null for types it does not keep).</summary>
        public static string GetFieldString(object o, Obnevio.RepositoryAccess.FieldType fieldType)
        {
            return getFieldString(o, OldFieldType(fieldType));
        }

        /// <summary>Reads back a value GetFieldString wrote.</summary>
        public static object GetFieldObject(string stringVal, Obnevio.RepositoryAccess.FieldType fieldType)
        {
            return getFieldObject(stringVal, OldFieldType(fieldType));
        }

        private static LFSO91Lib.Field_Type OldFieldType(Obnevio.RepositoryAccess.FieldType fieldType)
        {
            switch (fieldType)
            {
                case Obnevio.RepositoryAccess.FieldType.Date:
                    return LFSO91Lib.Field_Type.FIELDTYPE_DATE;
                case Obnevio.RepositoryAccess.FieldType.Time:
                case Obnevio.RepositoryAccess.FieldType.TimeOfDay:
                    return LFSO91Lib.Field_Type.FIELDTYPE_TIME;
                case Obnevio.RepositoryAccess.FieldType.DateTime:
                    return LFSO91Lib.Field_Type.FIELDTYPE_TIMESTAMP;
                case Obnevio.RepositoryAccess.FieldType.Number:
                    return LFSO91Lib.Field_Type.FIELDTYPE_DOUBLE;
                case Obnevio.RepositoryAccess.FieldType.LongInteger:
                    return LFSO91Lib.Field_Type.FIELDTYPE_LONG;
                case Obnevio.RepositoryAccess.FieldType.ShortInteger:
                    return LFSO91Lib.Field_Type.FIELDTYPE_SHORT;
                default:
                    return LFSO91Lib.Field_Type.FIELDTYPE_ALPHA;
            }
        }

        #endregion
    }
}
