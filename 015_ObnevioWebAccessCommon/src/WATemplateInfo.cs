/*
 * Plain data holders for templates, field definitions, language key/value pairs and classification
 * levels, each filled from a repository object or from given values.
 */
using System.Xml.Serialization;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A class that completely defines a template type in one place 
    /// </summary>
    public class WATemplateInfo
    {
        public int id;
        public string name;
        public string color;
        public string displayName;
        public PropertyCollection propertyCollection;

        /// <summary>
        /// Lets subclasses and code in the same assembly create an empty instance and fill it field
        /// by field.
        /// </summary>
        protected internal WATemplateInfo() { }

        /// <summary>
        /// a constructor
        /// </summary>
        public WATemplateInfo(RepositoryAccess.TemplateInfo template)
        {
            id = template.Id;
            name = template.Name;
            // A null template color becomes an empty string here, whereas the three-argument
            // constructor stores color as given.
            color = template.Color ?? "";
        }

        /// <summary>
        /// constructor
        /// </summary>
        public WATemplateInfo(int myId, string myName, string color)
        {
            id = myId;
            name = myName;
            this.color = color;
        }
    }

    public class BasicFieldDefinition
    {
        public string name;
        public int id;
        public int fieldtype;
        public bool multivalued;
        public bool isIndexed;
        public string displayName;
        public bool canRead;

        /// <summary>
        /// This constructor does not set displayName, so it stays null.
        /// </summary>
        public BasicFieldDefinition(FieldInfo field, WARepository repo)
        {
            this.id = field.Id;
            this.name = field.Name;
            this.multivalued = field.IsMultiValue;
            this.fieldtype = (int)field.FieldType;
            this.isIndexed = field.IsIndexed;

            // canRead is true only when the rights from the repository field cache include the
            // Read flag.
            FieldRights rights = repo.FieldCache.GetFieldRights(field);
            canRead = EnumHelper.HasAll(rights, FieldRights.Read);
        }
    }

    public class PropertyCollection
    {
        public PropertyPair[] languages;
    }

    public class PropertyPair
    {
        public string key;
        public string value;
    }

    public class ClassificationLevelDefinition
    {
        public int id;
        public string name;
        public string description;

        /// <summary>
        /// The parameterless constructor leaves all three fields at their defaults; the other one
        /// copies them from a classification level.
        /// </summary>
        public ClassificationLevelDefinition()
        {
        }
        public ClassificationLevelDefinition(ClassificationLevelInfo level)
        {
            id = level.LevelNumber;
            name = level.Name;
            description = level.Description;
        }
    }

}
