using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Per-language values of a tag property, as key and value pairs.
    /// </summary>
    [Serializable()]
    public class WebFieldProperty
    {
        public WebFieldPropertyPair[] languages;
    }

    [Serializable()]
    public class WebFieldPropertyPair
    {
        public string key;
        public string value;
    }
    /// <summary>
    /// A template field definition as the management pages show and edit it.
    /// </summary>
    [Serializable()]
    public class WebField
    {
        public int ID;
        public string Name;
        public FieldType Type;
        public int Length;
        public WebFieldFormat Format;
        public string FormatPattern;
        public string Currency;
        public bool IsMultiValue;
        public bool IsRequired;
        public string DefaultValue;
        public string Description;
        public string[] ListItems;
        public bool Indexed;
        public bool CanChange;
        public bool CanDelete;
        public int AssignedTemplateCount;
        public WebFieldProperty property;
        public string[] propertyToDelete;
    }

    /// <summary>
    /// The rights one trustee has on a field.
    /// </summary>
    [Serializable()]
    public class WebFieldSecurity
    {
        public int FieldID;
        public string FieldName;
        public AccessControlTrusee Trustee;
        public WebFieldRights FieldAllowRights;
        public WebFieldRights FieldDenyRights;
        public bool CanChange;
        public WebSecurityState State;
    }

    /// <summary>
    /// The effective rights of a trustee on one field of a template.
    /// </summary>
    [Serializable()]
    public class WebFieldRight
    {
        public int FieldID;
        public string FieldName;
        public WebFieldRights Rights;
    }

    /// <summary>
    /// One field right, granted or not.
    /// </summary>
    [Serializable()]
    public class SingleFieldEffectiveRights
    {
        public WebFieldRights ID;
        public bool Granted;
    }

    /// <summary>
    /// Who grants or denies a field right.
    /// </summary>
    [Serializable()]
    public class FieldGrantedExplain
    {
        public AccessRightType Type;
        public string Name;
        public WebFieldRights Right;
    }

    /// <summary>
    /// A template that a field is assigned to.
    /// </summary>
    [Serializable()]
    public class AssignedTemplate
    {
        public string ID;
        public string Name;
        public string FieldID;
    }

    /// <summary>
    /// Fields to merge into one, and how conflicting values are resolved.
    /// </summary>
    [Serializable()]
    public class WebFieldMergedField
    {
        public int[] FieldIDs;
        public WebField Field;
        public WebFieldMergeResolutionStrategy Strategy;
    }
}
