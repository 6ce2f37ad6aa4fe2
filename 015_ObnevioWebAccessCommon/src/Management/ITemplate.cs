/*
 * Declares template administration: list, read, create, edit, duplicate and delete, XML export and
 * import, associated field data, template security, and effective rights with their explanations.
 */
using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Resources;

using System.Xml;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ITemplate
    {
        WebTemplate[] GetAllTemplates();

        /// <summary>
        /// DeleteTemplates takes field ids alongside the template ids.
        /// </summary>
        void DeleteTemplates(String[] templIds, String[] fieldIds);

        /// <summary>
        /// Takes the template together with its form logic rules and returns a WebField array.
        /// </summary>
        WebField[] EditTemplate(WebTemplate template, WebFormLogicRule[] rules);

        /// <summary>
        /// Custom properties have their own edit call, separate from EditTemplate.
        /// </summary>
        void EditTemplateCustomProperties(WebTemplate template);

        void CreateTemplate(WebTemplate template);

        void DuplicateTemplates(Int32[] templIds);

        String AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict);

        String BuildTemplateXMLString(String[] ids);

        WebTemplateAssociateField[] GetAssociatedDataForTemplates(String[] ids);

        WebTemplateSecurity[] GetTemplateSecurityById(String id);

        void SetTemplateSecurityById(WebTemplateSecurity[] securities, String id);

        Boolean HasChangeSecurityPermission(String id);

        TemplateEffectiveRights[] GetTemplateEffectiveRightsById(String id, String sid);

        Dictionary<String, WebTemplateRights> GetEffectiveRights(Int32[] ids);

        WebTemplate GetTemplateById(Int32 id);

        WebFieldRight[] GetFieldEffectiveRightsById(String id, String sid);

        TemplateGrantedExplain[] LoadWhyGrantedTemplateRights(String sid, String templateID, Int32 index);
    }
}
