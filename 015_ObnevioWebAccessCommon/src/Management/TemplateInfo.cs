namespace Obnevio.WebAccess.Common.Management
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Template information.
    /// </summary>
    [Serializable]
    public class WebTemplate
    {
        /// <summary>
        /// Template Id.
        /// </summary>
        public string ID;

        /// <summary>
        /// Template name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Template description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets a value indicating whether current user can change the template.
        /// </summary>
        public bool CanChange;

        /// <summary>
        /// Field information in this template.
        /// The order of this field collection will match the display order of the entry client template.
        /// </summary>
        public WebField[] Fields;

        /// <summary>
        /// Changed fields between this template and UpperTemplate.
        /// </summary>
        public WebField[] ChangedFields;

        /// <summary>
        /// Field names to copy value from parent entry.
        /// </summary>
        public string[] FieldNames;

        /// <summary>
        /// Gets or sets a value indicating whether this template has pour rules or not.
        /// </summary>
        public bool HasFormLogicRules;

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets short date pattern.
        /// </summary>
        public string ShortDatePattern;

        /// <summary>
        /// Gets or sets long time pattern.
        /// </summary>
        public string LongTimePattern;

        /// <summary>
        /// Gets or sets template property.
        /// </summary>
        public WebFieldProperty property;

        /// <summary>
        /// Gets or sets property to delete.
        /// </summary>
        public string[] propertyToDelete;

        /// <summary>
        /// Gets or sets group names.
        /// </summary>
        public Dictionary<string, string> groupNames;
    }

    /// <summary>
    /// Template dynamic field definitions.
    /// </summary>
    [Serializable]
    public class TemplateDynamicFields
    {
        /// <summary>
        /// Template Id.
        /// </summary>
        public int TemplateId;

        /// <summary>
        /// Dynamic field definitions.
        /// </summary>
        public WebField[] Fields;

        /// <summary>
        /// Pour rules.
        /// </summary>
        public WebFormLogicRule[] Rules;

        /// <summary>
        /// External table info.
        /// </summary>
        public WebExtTable[] Tables;
    }

    /// <summary>
    /// Template field information.
    /// </summary>
    [Serializable]
    public class WebTemplateAssociateField
    {
        /// <summary>
        /// Field Id.
        /// </summary>
        public string ID;

        /// <summary>
        /// Field name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Count of assigned templates.
        /// </summary>
        public int AssignedTemplateCount;

        /// <summary>
        /// Gets or sets a value indicating whether the field has data across all entries.
        /// </summary>
        public bool HasFieldData;

        /// <summary>
        /// Gets or sets a value indicating whether current user can delete the field.
        /// </summary>
        public bool CanDelete;
    }

    /// <summary>
    /// Repository pour rule info.
    /// </summary>
    [Serializable]
    public class WebFormLogicRule
    {
        /// <summary>
        /// Bounded column name.
        /// </summary>
        public string BoundColumn;

        /// <summary>
        /// Bounded table.
        /// </summary>
        public string BoundTable;

        /// <summary>
        /// Bounded table Id.
        /// </summary>
        public int BoundTableId;

        /// <summary>
        /// Field Id.
        /// </summary>
        public int FieldId;

        /// <summary>
        /// Rule name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a value indicating whether it is simple or not.
        /// </summary>
        public bool IsSimple;

        /// <summary>
        /// Gets or sets a value indicating whether value is required or not.
        /// </summary>
        public bool IsValueRequired;

        /// <summary>
        /// Gets or sets parent field Id list.
        /// </summary>
        public int[] ParentFields;

        /// <summary>
        /// Gets or sets parent field name list.
        /// </summary>
        public string[] ParentFieldNames;

        /// <summary>
        /// Gets or sets sort column name.
        /// </summary>
        public string SortColumn;

        /// <summary>
        /// Gets or sets sort direction.
        /// </summary>
        public WebSortDirection SortDirection;

        /// <summary>
        /// Template Id.
        /// </summary>
        public int TemplateId;

        /// <summary>
        /// Gets or sets a value indicating whether it validates the value or not.
        /// </summary>
        public bool Validate;
    }

    /// <summary>
    /// Repository external table info.
    /// </summary>
    [Serializable]
    public class WebExtTable
    {
        /// <summary>
        /// Table id.
        /// </summary>
        public int ID;

        /// <summary>
        /// Table name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Database name.
        /// </summary>
        public string DatabaseName;

        /// <summary>
        /// Schema name.
        /// </summary>
        public string Schema;

        /// <summary>
        /// Table name.
        /// </summary>
        public string TableName;

        /// <summary>
        /// Gets or sets a value indicating whether it is Oracle or not.
        /// </summary>
        public bool IsOracle;

        /// <summary>
        /// Column list.
        /// </summary>
        public string[] Columns;
    }

    /// <summary>
    /// Template security information.
    /// </summary>
    [Serializable]
    public class WebTemplateSecurity
    {
        /// <summary>
        /// User information.
        /// </summary>
        public AccessControlTrusee Trustee;

        /// <summary>
        /// Template allow rights.
        /// </summary>
        public WebTemplateRights TemplateAllowRights;

        /// <summary>
        /// Tempalte deny rights.
        /// </summary>
        public WebTemplateRights TemplateDenyRights;

        /// <summary>
        /// List of template rights.
        /// </summary>
        public WebTemplateRightPair[] TemplateRights;

        /// <summary>
        /// Field security information.
        /// </summary>
        public WebFieldSecurity[] FieldsSecurity;

        /// <summary>
        /// Gets or sets a value indicating whether user has permission to change the item.
        /// </summary>
        public bool CanChange;

        /// <summary>
        /// Gets or sets state of the item.
        /// </summary>
        public WebSecurityState State;
    }

    /// <summary>
    /// Template right pair.
    /// </summary>
    [Serializable]
    public class WebTemplateRightPair
    {
        /// <summary>
        /// Template right type.
        /// </summary>
        public WebTemplateRights right;

        /// <summary>
        /// Access right type.
        /// </summary>
        public AccessRightType value;
    }

    /// <summary>
    /// Effective rights.
    /// </summary>
    [Serializable]
    public class TemplateEffectiveRights
    {
        /// <summary>
        /// Right Id.
        /// </summary>
        public WebTemplateRights ID;

        /// <summary>
        /// Gets or sets a value indicating whether it is granted or not.
        /// </summary>
        public bool Granted;
    }

    /// <summary>
    /// Rights granted information.
    /// </summary>
    [Serializable]
    public class TemplateGrantedExplain
    {
        /// <summary>
        /// Gets or sets the access right type.
        /// </summary>
        public AccessRightType Type;

        /// <summary>
        /// Truetee name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Template right.
        /// </summary>
        public WebTemplateRights Right;
    }
}
