/*
 * Emits an in-page script that answers the client metadata calls without a server round trip.
 * Setting DB snapshots a repository's templates, fields and authorized tags into three fields.
 * Render then serializes those snapshots as JavaScript literals inside functions shaped like
 * asynchronous service calls. DB must therefore be set before the page renders, or the script
 * serves empty metadata, an empty tag list and an empty template map.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using LFSO91Lib;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    internal class MetadataWebserviceStub : Control
    {
        public LFDatabase DB
        {
            set
            {
                ProcessMetadata(value);
                GenerateTagList(value);
            }
        }

        RepositoryMetadata m_metadata = new RepositoryMetadata();
        /// <summary>
        /// These start empty so that Render still produces valid script when DB was never assigned.
        /// </summary>
        TagDefinition[] m_tagList = new TagDefinition[0];
        
        /// <summary>
        /// Keyed by template name, so a later template with the same name replaces the earlier
        /// entry. On the client, looking up an unknown name yields undefined.
        /// </summary>
        Dictionary<string, AllTemplateInfo> m_templateInfo = new Dictionary<string, AllTemplateInfo>();

        private String Javascript
        {
            get 
            {
                System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Each function ignores its repository and option arguments and never calls
                // onFailed. setTimeout defers onSuccess, so callers still get the result
                // asynchronously, as they would from a real service call. Field_Type gives client
                // code named constants for the field-type numbers 0 to 9.
                return @"
Type.registerNamespace(""Obnevio.WebAccess.MetadataService"");

Obnevio.WebAccess.MetadataService.GetRepositoryMetadata = function(repoName, metadataFlags, onSuccess, onFailed)
{
    var metadata = " + jss.Serialize(m_metadata) + @";
    function callback()
    {
        onSuccess(metadata);
    }
    setTimeout(callback);
}

Obnevio.WebAccess.MetadataService.GetTemplateDefinition = function(repoName, templateName,onSuccess,onFailed)
{
    var templateInfo = " + jss.Serialize(m_templateInfo) + @";
    function callback()
    {
        onSuccess(templateInfo[templateName]);
    }
    setTimeout(callback);
}

Obnevio.WebAccess.MetadataService.GetAllTagDefinitions = function(repoName,onSuccess,onFailed)
{
    var tags = " + jss.Serialize(m_tagList) + @";
    function callback()
    {
        onSuccess(tags);
    }
    setTimeout(callback);
}

Type.registerNamespace(""LFSO91Lib"");

LFSO91Lib.Field_Type = {
        FIELD_TYPE_UNKNOWN: 0,
        FIELD_TYPE_STRING: 1,
        FIELD_TYPE_LIST: 2,
        FIELD_TYPE_NUMBER: 3,
        FIELD_TYPE_LONG: 4,
        FIELD_TYPE_SHORT: 5,
        FIELD_TYPE_DATE: 6,
        FIELD_TYPE_DATETIME: 7,
        FIELD_TYPE_TIME: 8,
        FIELD_TYPE_BLOB: 9
};

";
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write( "<script language=javascript>" );
            writer.Write( Javascript );
            writer.Write( "</script>" );
        }

        private AllTemplateInfo GetTemplateInfo(LFTemplate template, LFDatabase db)
        {
            AllTemplateInfo result = new AllTemplateInfo();
            result.template = new TemplateDefinition(template);

            // The template definition carries only field IDs, so each ID is resolved against the
            // database to build full field definitions in the same order.
            result.fields = new FieldDefinition[result.template.fields.Length];
            for (int i = 0; i < result.template.fields.Length; i++)
            {
                LFTemplateField fd = db.GetTemplateFieldByID(result.template.fields[i]);
                result.fields[i] = new FieldDefinition(fd);
            }
            return result;
        }

        private void ProcessMetadata(LFDatabase db)
        {
            m_templateInfo = new Dictionary<string, AllTemplateInfo>();

            RepositoryMetadata metadata = new RepositoryMetadata();
            LFCollection templates = db.GetAllTemplates();
            metadata.templates = new TemplateDefinition[templates.Count];
            // The collection is indexed from 1, so item i is stored at slot i - 1 of the
            // zero-based array.
            for (int i = 1; i <= templates.Count; i++)
            {
                LFTemplate t = (LFTemplate)templates[i];
                m_templateInfo[t.Name] = GetTemplateInfo(t, db);
                metadata.templates[i - 1] = new TemplateDefinition(t);
            }

            LFCollection fields = db.GetAllTemplateFields();
            metadata.fields = new FieldDefinition[fields.Count];
            for (int i = 1; i <= fields.Count; i++)
            {
                LFTemplateField f = (LFTemplateField)fields[i];
                metadata.fields[i - 1] = new FieldDefinition(f);
            }

            // The snapshot is built in a local and assigned only at the end. If a call throws
            // midway, m_metadata keeps its previous value, although m_templateInfo has already
            // been reset.
            m_metadata = metadata;
        }

        private void GenerateTagList(LFDatabase db)
        {
            List<TagDefinition> list = new List<TagDefinition>();
            foreach (LFTag t in db.CurrentConnection.GetAuthorizedTags())
            {
                TagDefinition td = new TagDefinition(t);
                list.Add(td);
            }
            m_tagList = list.ToArray();
        }
    }
}
