/*
 * Declares field administration: lookup by name or id, create, edit, delete, duplicate, index and
 * merge. It also covers XML export and import, format examples, field security, effective rights
 * with their explanations, assigned templates, and privilege checks.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IField
    {
        WebField GetFieldByName(String name);

        WebField[] GetAllFields(Boolean loadFullinfo);

        WebField[] GetFieldsById(Int32[] ids, Boolean useSessionLocale);

        WebField[] GetTemplateFields(Int32 id);

        WebField EditField(WebField field, Boolean skipProperty);

        WebField CreateField(WebField field);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputFields);

        /// <summary>
        /// DeleteFields takes ids as strings, while DuplicateFields takes integer ids.
        /// </summary>
        void DeleteFields(String[] ids);

        String GetFormatExample(WebFieldType type, String strSample, WebFieldFormat format, String customValue, String currency);

        WebFieldSecurity[] GetFieldSecurityById(String id);

        void SetFieldSecurity(WebFieldSecurity[] fieldSecurities);

        Boolean HasChangeSecurityPermission(String id);

        void IndexFields(String[] ids, Boolean indexed);

        void DuplicateFields(Int32[] fieldIds);

        SingleFieldEffectiveRights[] GetSingleFieldEffectiveRightsById(String id, String sid);

        /// <summary>
        /// The single-field explain call adds an Int32 index to the sid and field id that the
        /// general explain call takes.
        /// </summary>
        FieldGrantedExplain[] LoadWhyGrantedSingleFieldRights(String sid, String fieldID, Int32 index);

        FieldGrantedExplain[] LoadWhyGrantedFieldRights(String sid, String fieldID);

        String BuildFieldXMLString(String[] ids);

        List<AssignedTemplate> GetAssignedTemplates(String id);

        Boolean HasPrivilege(String sid);

        /// <summary>
        /// GetEffectiveRights is overloaded: integer ids return a dictionary keyed by string, and
        /// names return an array.
        /// </summary>
        Dictionary<String, WebFieldRights> GetEffectiveRights(Int32[] ids);

        WebFieldRights[] GetEffectiveRights(String[] names);

        AssignedTemplate[] GetAssignedTemplatesForMultipleFields(String[] ids);

        String MergeFields(WebFieldMergedField mergedField);
    }
}
