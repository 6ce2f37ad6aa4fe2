/*
 * Defines the XML shapes that store grid column settings as compact strings. They cover per-column
 * attributes, named column layouts and profiles, and which layout applies to folders, all folders,
 * search and the recycle bin. InternalColumnProfilesXML and InternalColumnDisplayXML are the two
 * root classes; each turns a whole tree into one unindented string and parses it back through
 * XmlSerializer. The *Specified properties let the serializer drop attributes and elements that
 * hold only default or empty values, so a column with no sort settings writes no sort attributes.
 * Nothing here checks a layoutid against the id of any layout; callers keep that pairing.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Obnevio.WebAccess.Common.Util.ColumnDisplaySerialization
{
    /// <summary>
    /// Helper class that deals only deals with attribute's serialization good for minimizing
    /// data size: <column field="A" /> 
    /// </summary>
    public class InternalColumnState
    {
        /// <summary>
        /// Type and Width have no matching Specified property, so both are written for every
        /// column, even when Width is 0.
        /// </summary>
        [XmlAttribute("Type")]
        public ColumnDisplayStateTypeEnum ColumnDisplayStateType;

        [XmlAttribute("Field")]
        public string FieldName;

        [XmlAttribute("ColCode")]
        public string SystemColumnCode;

        [XmlAttribute("Width")]
        public int Width;

        [XmlAttribute("SortPriority")]
        public int SortPriority;

        [XmlAttribute("SortOrder")]
        public ColumnDisplaySortOrderEnum SortOrder; 

        /// <summary>
        /// Constructor for serialization/deserialization
        /// </summary>
        public InternalColumnState()
        { }

        /// <summary>
        /// Constructor using XmlSingleColumnInfo
        /// </summary>
        public InternalColumnState(XmlSingleColumnInfo input)
        {
            this.ColumnDisplayStateType = input.ColumnDisplayStateType;
            this.FieldName = input.FieldName;
            this.SystemColumnCode = input.SystemColumnCode;
            this.Width = input.Width;
            // A missing sort order or priority becomes Unspecified or 0. SortOrderSpecified and
            // SortPrioritySpecified treat exactly these values as absent, so a column built from
            // input with no sort data serializes with neither sort attribute.
            this.SortOrder = input.SortOrder ?? ColumnDisplaySortOrderEnum.Unspecified;
            this.SortPriority = input.SortPriority ?? 0;
        }

        /// <summary>
        /// Override for comparison
        /// </summary>
        public override bool Equals(object otherObj)
        {
            if (otherObj == null)
            {
                return false;
            }
            // Any InternalColumnState, including a derived type, passes this check, so the as-cast
            // below cannot yield null.
            if (!(otherObj is InternalColumnState))
            {
                return false;
            }
            InternalColumnState other = otherObj as InternalColumnState;
            // Equality is by value across all six serialized fields. string.Equals is ordinal and
            // treats two null strings as equal, so a column and its copy read back from the same
            // attributes compare equal.
            return (this.ColumnDisplayStateType == other.ColumnDisplayStateType
                    && string.Equals(this.FieldName, other.FieldName)
                    && string.Equals(this.SystemColumnCode, other.SystemColumnCode)
                    && this.Width == other.Width
                    && this.SortPriority == other.SortPriority
                    && this.SortOrder == other.SortOrder);
        }

        /// <summary>
        /// Override for comparison
        /// </summary>
        public override int GetHashCode()
        {
 	         return base.GetHashCode();
        }
        
        /// <summary>
        /// XmlSerializer checks a public bool named after a member plus "Specified" before writing
        /// that member; when this returns false the Field attribute is left out. Null and empty
        /// names are both dropped, so an empty name reads back as null.
        /// </summary>
        public bool FieldNameSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.FieldName);
            }
        }

        public bool SystemColumnCodeSpecified
        {
            get
            {
                return !string.IsNullOrEmpty(this.SystemColumnCode);
            }
        }

        /// <summary>
        /// Only priorities above 0 are written, and a missing attribute reads back as 0. For
        /// example, a priority of -2 is written as nothing and comes back as 0.
        /// </summary>
        public bool SortPrioritySpecified
        {
            get
            {
                return (SortPriority > 0);
            }
        }

        /// <summary>
        /// The sort order is left out only when it equals Unspecified; any other value is written
        /// as its enum's XML name.
        /// </summary>
        public bool SortOrderSpecified
        {
            get
            {
                return (SortOrder != ColumnDisplaySortOrderEnum.Unspecified);
            }
        }
    }

    
    /// <summary>
    /// helper class that deals only with columns
    /// </summary>
    public class InternalColumnLayoutState
    {
        [XmlAttribute("id")]
        public int id;

        /// <summary>
        /// XmlArray and XmlArrayItem put the columns inside one &lt;columns&gt; wrapper, with one
        /// &lt;column&gt; element per entry.
        /// </summary>
        [XmlArray("columns")]
        [XmlArrayItem("column")]
        public InternalColumnState[] ColumnDisplay;
    }

    /// <summary>
    /// helper class that deals only with columns
    /// </summary>
    public class InternalColumnProfileState
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlArray("columns")]
        [XmlArrayItem("column")]
        public InternalColumnState[] ColumnDisplay;

        /// <summary>
        /// Constructor for serialization/deserialization
        /// </summary>
        public InternalColumnProfileState()
        { }

        /// <summary>
        /// Constructor using a profile name and its columns.
        /// </summary>
        public InternalColumnProfileState(string name, InternalColumnState[] columnDisplay)
        {
            // The array reference is stored as given, so later changes the caller makes to its
            // elements show up in this profile.
            this.Name = name;
            this.ColumnDisplay = columnDisplay;
        }
    }

    /// <summary>
    /// Pairs one folder id with a layoutid; each instance becomes a &lt;folder id=".."
    /// layoutid=".."/&gt; item inside the display root's folders array.
    /// </summary>
    public class InternalFolderState
    {
        [XmlAttribute("id")]
        public int id;
        [XmlAttribute("layoutid")]
        public int layoutid;

        /// <summary>
        /// empty constructor for serialization
        /// </summary>
        public InternalFolderState()
        {    
        }

        /// <summary>
        /// constructor
        /// </summary>
        public InternalFolderState(int inId, int inLayoutId)
        {
            id = inId;
            layoutid = inLayoutId;
        }

    }

    /// <summary>
    /// Holds a single layoutid for the &lt;allfolders&gt; element; the search and recycle bin
    /// states below use the same one-attribute shape.
    /// </summary>
    public class InternalAllFolderState
    {
        [XmlAttribute("layoutid")]
        public int layoutid;

        /// <summary>
        /// empty constructor for serialization
        /// </summary>
        public InternalAllFolderState()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public InternalAllFolderState(int inLayoutid)
        {
            layoutid = inLayoutid;
        }

    }

    public class InternalSearchState
    {
        [XmlAttribute("layoutid")]
        public int layoutid;

        /// <summary>
        /// empty constructor for serialization
        /// </summary>
        public InternalSearchState()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public InternalSearchState(int inLayoutid)
        {
            layoutid = inLayoutid;
        }

    }

    public class InternalRecycleBinState
    {
        [XmlAttribute("layoutid")]
        public int layoutid;

        /// <summary>
        /// empty constructor for serialization
        /// </summary>
        public InternalRecycleBinState()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public InternalRecycleBinState(int inLayoutid)
        {
            layoutid = inLayoutid;
        }

    }

    /// <summary>
    /// contains all the columns profiles for a database.
    /// </summary>
    [XmlRoot("columnprofiles", Namespace = "")]
    public class InternalColumnProfilesXML
    {
        /// <summary>
        /// Without XmlArray the wrapper element takes the field's own name, so the output is
        /// &lt;profiles&gt;&lt;profile .../&gt;&lt;/profiles&gt; under &lt;columnprofiles&gt;.
        /// </summary>
        [XmlArrayItem("profile")]
        public InternalColumnProfileState[] profiles;

        /// <summary>
        /// Creates a serializer on each call and writes to an in-memory string with no indentation
        /// or newlines, which keeps the stored text short.
        /// </summary>
        public string Serialize()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(InternalColumnProfilesXML));
            using (StringWriter sw = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = false;
                settings.NewLineHandling = System.Xml.NewLineHandling.None;
                settings.Encoding = System.Text.Encoding.UTF8;

                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("", ""); // remove namespace references
                    serializer.Serialize(xw, this, ns);
                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// deserialize an xml string to a column profiles root element.
        /// </summary>
        public static InternalColumnProfilesXML DeserializeFromString(string serializedValue)
        {
            // Malformed XML or a different root element makes Deserialize throw
            // InvalidOperationException instead of returning null, and a null input makes the
            // StringReader constructor throw.
            XmlSerializer serializer = new XmlSerializer(typeof(InternalColumnProfilesXML));
            using (TextReader sr = new StringReader(serializedValue))
            {
                object deserializedObj = serializer.Deserialize(sr);
                return deserializedObj as InternalColumnProfilesXML;
            }
        }
    }




    /// <summary>
    /// Serializer class to have XML serialization implemented in column information
    /// </summary>
    [XmlRoot("columndisplay", Namespace="")]
    public class InternalColumnDisplayXML
    {
        /// <summary>
        /// Written as &lt;layouts&gt;&lt;layout/&gt;&lt;/layouts&gt; and
        /// &lt;folders&gt;&lt;folder/&gt;&lt;/folders&gt;; the Specified properties below drop each
        /// wrapper when its array is null or empty.
        /// </summary>
        [XmlArrayItem("layout")]
        public InternalColumnLayoutState[] layouts;

        [XmlArrayItem("folder")]
        public InternalFolderState[] folders;

        [XmlElement("allfolders")]
        public InternalAllFolderState allFoldersState;

        [XmlElement("search")]
        public InternalSearchState searchState;

        [XmlElement("recyclebin")]
        public InternalRecycleBinState rbState;

        /// <summary>
        /// Null and zero-length arrays both count as unspecified, so an empty layouts array is not
        /// written and reads back as null rather than as an empty array.
        /// </summary>
        public bool layoutsSpecified
        {
            get
            {
                if (layouts == null)
                    return false;

                return (layouts.Length > 0);
            }
        }

        public bool foldersSpecified
        {
            get
            {
                if (folders == null)
                    return false;

                return (folders.Length > 0);
            }
        }

        /// <summary>
        /// The three single-element states are written only when set, and a missing element reads
        /// back as null, so callers must check for null before reading layoutid.
        /// </summary>
        public bool allFoldersStateSpecified
        {
            get
            {
                return !(allFoldersState == null);
            }
        }

        public bool searchStateSpecified
        {
            get
            {
                return !(searchState == null);
            }
        }

        public bool rbStateSpecified
        {
            get
            {
                return !(rbState == null);
            }
        }

        /// <summary>
        /// Uses the same writer settings as the profiles serializer: no indentation, no newlines
        /// and no xmlns declarations on the root.
        /// </summary>
        public string Serialize()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(InternalColumnDisplayXML));
            using (StringWriter sw = new StringWriter())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = false;
                settings.NewLineHandling = System.Xml.NewLineHandling.None;
                settings.Encoding = System.Text.Encoding.UTF8;

                using (XmlWriter xw = XmlWriter.Create(sw, settings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("", ""); // remove namespace references
                    serializer.Serialize(xw, this, ns);
                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// deserialize an xml string to a column display root element.
        /// </summary>
        public static InternalColumnDisplayXML DeserializeFromString(string serializedValue)
        {
            // Fails the same way as the profiles parser: bad XML or another root throws, and a
            // null string throws.
            XmlSerializer serializer = new XmlSerializer(typeof(InternalColumnDisplayXML));
            using (TextReader sr = new StringReader(serializedValue))
            {
                object deserializedObj = serializer.Deserialize(sr);
                return deserializedObj as InternalColumnDisplayXML;
            }
        }
    }

  
}
